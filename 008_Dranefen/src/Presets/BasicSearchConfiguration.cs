using Dranefen.PluginsInterface.Searching;

namespace Presets {
    class BasicSearchConfiguration : SearchingConfiguration {
        public BasicSearchConfiguration()
            : base(StringDecoder.DecodeBase64("RQB4AGkAZgA="))
        {
        }
    }
}
