// Stand-in for the HP.HPCM service, which can't be had here. It reports the PKI providers that a
// caller has put into Providers, as an administrator would configure them in the service.
using System.Collections.Generic;
using HP.HPCM.Contract;

namespace HP.HPCM
{
    /// <summary>
    /// The service that reports the configured PKI providers.
    /// </summary>
    public sealed class HPCMService
    {
        private static readonly HPCMService instance = new HPCMService();

        private HPCMService()
        {
            this.Providers = new List<IPkiProviderInfo>();
        }

        /// <summary>
        /// Gets the service instance.
        /// </summary>
        public static HPCMService Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Gets the configured PKI providers.
        /// </summary>
        public List<IPkiProviderInfo> Providers { get; private set; }

        /// <summary>
        /// Gets the PKI providers configured in the service.
        /// </summary>
        /// <returns>The configured providers.</returns>
        public List<IPkiProviderInfo> GetProviders()
        {
            return this.Providers;
        }
    }
}
