using Dranefen.PluginsInterface.Searching;

namespace Configurations {
    sealed class DefaultSearchConfiguration : SearchingConfiguration {
        public DefaultSearchConfiguration()
            : base(StringDecoder.DecodeBase64("SQBtAGEAZwBlAA=="))
        {
        }
    }
}
