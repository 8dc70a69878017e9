using System;
using System.Collections.Generic;
using HP.HPCM;
using HP.HPCM.Contract;
using HP.HPCM.Message;
using PolicyManager;

namespace PolicyManager.Example
{
    /// <summary>
    /// Prints the metadata of one policy set, with the stand-in service holding the given providers.
    /// Usage: &lt;policy set id&gt; [Provider:Param[=Type],Param[=Type]...]...
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Configures the providers, then prints the set's metadata.
        /// </summary>
        /// <param name="args">The policy set id, then one argument per provider.</param>
        /// <returns>0, or 1 for an unknown policy set id.</returns>
        public static int Main(string[] args)
        {
            for (int i = 1; i < args.Length; i++)
            {
                string[] provider = args[i].Split(new char[] { ':' }, 2);
                List<PkiExtendedParamters> parameters = new List<PkiExtendedParamters>();
                if (provider.Length > 1)
                {
                    foreach (string param in provider[1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] nameType = param.Split('=');
                        parameters.Add(new PkiExtendedParamters()
                        {
                            Name = nameType[0],
                            PkiParamterDataType = (nameType.Length > 1) ? Enum.Parse<PkiParamDataType>(nameType[1]) : PkiParamDataType.String
                        });
                    }
                }

                HPCMService.Instance.Providers.Add(new PkiProviderInfo() { PkiProviderName = provider[0], ExtendedParameters = parameters });
            }

            string policySetId = (args.Length > 0) ? args[0] : PolicyMgr.PolicySetIdBlank;
            Console.WriteLine("Root policy sets: " + String.Join(", ", PolicyMgr.RootPolicySetIds));
            try
            {
                Console.WriteLine(String.Format("Policy types data of {0}:\n{1}", policySetId, PolicyMgr.GetPolicyTypesData(policySetId)));
                Console.WriteLine(String.Format("Display data of {0}:\n{1}", policySetId, PolicyMgr.GetDisplayData(policySetId)));
                Console.WriteLine(String.Format("Constraint data of {0}:\n{1}", policySetId, PolicyMgr.GetConstraintData(policySetId)));
            }
            catch (LocksmithPolicyManagerException e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }

            Console.WriteLine("Choice values:\n" + PolicyMetadata.ChoiceValues);
            return 0;
        }
    }
}
