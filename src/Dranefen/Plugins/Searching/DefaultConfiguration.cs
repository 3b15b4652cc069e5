/*
 * This sealed configuration hands the SearchingConfiguration base constructor one fixed string,
 * decoded from Base64.
 */
using Dranefen.PluginsInterface.Searching;

namespace Dranefen.Plugins.Searching {
    sealed class DefaultConfiguration : SearchingConfiguration {
        public DefaultConfiguration()
            : base(StringDecoder.DecodeBase64("QwBhAG0AZQByAGEAIABNAGEAZABlAA=="))
        {
        }
    }
}
