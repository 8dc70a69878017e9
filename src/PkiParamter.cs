/*
 * Holds one provider/parameter pair and its config type for the lookup table.
 */
namespace PolicyManager
{
    public class PkiParamter
    {
        public string ProviderName { get; set; }
        public string ParameterName { get; set; }
        public PkiParamConfigType ParameterConfigType { get; set; }
    }
}
