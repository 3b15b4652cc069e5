/*
 * This sealed configuration decodes a fixed Base64 string and gives it to the
 * SearchingConfiguration base constructor.
 */
using Dranefen.PluginsInterface.Searching;

namespace Dranefen.Plugins.Searching {
    sealed class DefaultSearchConfiguration : SearchingConfiguration {
        public DefaultSearchConfiguration()
            : base(StringDecoder.DecodeBase64("SQBtAGEAZwBlAA=="))
        {
        }
    }
}
