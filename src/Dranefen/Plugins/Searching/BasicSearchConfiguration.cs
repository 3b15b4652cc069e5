/*
 * Passes one fixed string, decoded from UTF-16 Base64, to the SearchingConfiguration base
 * constructor.
 */
using Dranefen.PluginsInterface.Searching;

namespace Dranefen.Plugins.Searching {
    class BasicSearchConfiguration : SearchingConfiguration {
        public BasicSearchConfiguration()
            : base(StringDecoder.DecodeBase64("RQB4AGkAZgA="))
        {
        }
    }
}
