// Stand-in for the provider message of the HP.HPCM service, which can't be had here.
using System.Collections.Generic;
using HP.HPCM.Contract;

namespace HP.HPCM.Message
{
    /// <summary>
    /// A PKI provider as the service reports it.
    /// </summary>
    public class PkiProviderInfo : IPkiProviderInfo
    {
        /// <summary>
        /// Gets or sets the provider name.
        /// </summary>
        public string PkiProviderName { get; set; }

        /// <summary>
        /// Gets or sets the provider's extended parameters.
        /// </summary>
        public List<PkiExtendedParamters> ExtendedParameters { get; set; }
    }
}
