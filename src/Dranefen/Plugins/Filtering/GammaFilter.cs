/*
 * Defines a color-correction filter plugin that applies gamma to each pixel of the target surface
 * in place. Identity metadata lives in static fields, set once by the static constructor and
 * exposed through read-only property overrides. Process casts the parameters to
 * BaseGammaParameters, walks every region and reports progress as it goes.
 */
using System;
using Dranefen.Helper;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering {
	public sealed class GammaFilter : CommonFilteringPlugin {
		private static readonly Guid pluginGuid;
		private static readonly string pluginName;
		private static readonly string pluginDescription;
		private static readonly Version pluginVersion;
		private static readonly string pluginCategory;
		private static readonly string pluginAuthor;
		private readonly DateTime releaseDate = new DateTime(2007, 10, 14);
		private readonly string webSite = StringDecoder.DecodeBase64("");

		public GammaFilter() : base(new GammaFilterConfiguration()) {
		}

		static GammaFilter() {
			pluginGuid = new Guid("AB8BB0F2-3F75-45F1-9A84-FEAB636087DB");
			pluginName = StringDecoder.DecodeBase64("BgBhAG0AbQBhAFAAcgBvAGMAZQBzAHMAbwByAA==");
			pluginDescription = StringDecoder.DecodeBase64("QQBwAHAAbAB5ACAAZwBhAG0AbQBhAC0AYwBvAHIAcgBlAGMAdABpAG8AbgAgAGMAbwBsAG8AcgAgAGYAaQBsAHQAZQByACAAdABvACAAaQBtAGEAZwBlAA==");
			pluginVersion = new Version(1, 0, 0, 0);
			pluginCategory = StringDecoder.DecodeBase64("RwBlAG4AZQByAGEAbAA=");
			pluginAuthor = StringDecoder.DecodeBase64("77+977+9Qu+/vS/vv73vv71DTQ==");
		}

		public override PreviewImageTypes PreviewImageType => PreviewImageTypes.Image32bppArgb;

		/// <summary>
		/// A new object is built on every read, with red 1.5, green 0.5 and blue 0.75.
		/// </summary>
		public override FilterParameters PreviewParameters => new GammaParameters(1.5f, 0.5f, 0.75f);

		public override FilterTypes Type => FilterTypes.ColorCorrection;

		public override string Category => pluginCategory;

		public override FilterSettingsEditor CreateSettingsDialog() {
			return new GammaSettings();
		}

		public override unsafe void Process(Surface source, Surface target, FilterParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData) {
			// Any other parameter type makes this cast throw InvalidCastException.
			BaseGammaParameters gammaParameters = (BaseGammaParameters)parameters;
			int completedPixels = 0;
			// Bounds and the PartTop/PartBottom arrays share an index, so the part arrays need at
			// least as many entries; column and row ends are exclusive.
			for (int index = 0; index < processArgs.Bounds.Length; ++index) {
				for (int x = processArgs.Bounds[index].Left; x < processArgs.Bounds[index].Right; ++x) {
					for (int y = partData.PartTop[index]; y < partData.PartBottom[index]; ++y) {
						// The pixel is changed in place through a byte pointer into the target.
						gammaParameters.ApplyGamma(target.GetPixelPointerAsByte(x, y));
						// The count runs across all regions: regions of 10×4 and 5×2 pixels end at
						// 50.
						partData.CompletedPixels = ++completedPixels;
					}
				}
			}
		}

		public override Guid GUID => pluginGuid;

		public override string Author => pluginAuthor;

		public override string Name => pluginName;

		public override string Description => pluginDescription;

		public override Version Version => pluginVersion;

		public override DateTime ReleaseDate => releaseDate;

		public override string WebSite => webSite;
	}
}
