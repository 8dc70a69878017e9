// Stand-in for the contract types of the HP.HPCM service, which can't be had here.
namespace HP.HPCM.Contract
{
    /// <summary>
    /// What the service reports for one PKI provider.
    /// </summary>
    public interface IPkiProviderInfo
    {
    }

    /// <summary>
    /// The data types of a provider's extended parameters.
    /// </summary>
    public enum PkiParamDataType
    {
        String,
        Bool,
        Int,
        EmailAddress,
        Uri,
        Password,
        Binary
    }

    /// <summary>
    /// One extended parameter of a PKI provider.
    /// </summary>
    public class PkiExtendedParamters
    {
        /// <summary>
        /// Gets or sets the parameter name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the parameter data type.
        /// </summary>
        public PkiParamDataType PkiParamterDataType { get; set; }
    }
}
