/*
 * Fills the service's provider list once, in a module initializer that runs when the test assembly
 * loads, before any test reaches PolicyMgr or CaManagerAssetHelper. The order of the Add calls
 * sets the order of the labels, display items, constraints and choices the tests expect.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using HP.HPCM;
using HP.HPCM.Contract;
using HP.HPCM.Message;

namespace PolicyManager.Tests
{
    /// <summary>
    /// Configures the stand-in service once, before CaManagerAssetHelper and PolicyMgr read it.
    /// </summary>
    internal static class Providers
    {
        [ModuleInitializer]
        internal static void Configure()
        {
            Add("MSEnterprise", new PkiExtendedParamters() { Name = "TemplateName" });
            Add("MSStandalone");
            Add("OpenTrust", new PkiExtendedParamters() { Name = "Zone" }, new PkiExtendedParamters() { Name = "ContactEmail", PkiParamterDataType = PkiParamDataType.EmailAddress });
            // 99 matches no PkiParamDataType member; the tests expect its label with an empty
            // ValueType.
            Add("AcmeCA", new PkiExtendedParamters() { Name = "ApiKey", PkiParamterDataType = PkiParamDataType.Password }, new PkiExtendedParamters() { Name = "Token", PkiParamterDataType = (PkiParamDataType)99 });
            // ExtendedParameters is left null here, and no certificate creator choice is expected
            // for this provider.
            HPCMService.Instance.Providers.Add(new PkiProviderInfo() { PkiProviderName = "Unconfigured" });
        }

        private static void Add(string name, params PkiExtendedParamters[] parameters)
        {
            HPCMService.Instance.Providers.Add(new PkiProviderInfo() { PkiProviderName = name, ExtendedParameters = new List<PkiExtendedParamters>(parameters) });
        }
    }
}
