using Dranefen.PluginsInterface.Searching;

namespace Defaults {
    sealed class DefaultConfiguration : SearchingConfiguration {
        public DefaultConfiguration()
            : base(StringDecoder.DecodeBase64("QwBhAG0AZQByAGEAIABNAGEAZABlAA=="))
        {
        }
    }
}
