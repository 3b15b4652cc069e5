/*
 * Emboss filter plugin that ties an EmbossProcessor to fixed metadata decoded from Base64 through
 * StringDecoder, a grayscale preview and an EmbossSettings editor. Its preview parameters use
 * radius 1 at 45 degrees. Type returns Blur as a literal, while the category comes from its own
 * decoded field.
 */
using System;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	public sealed class EmbossFilter : ConvolutionFilter
	{
		private static readonly Guid FilterGuid = new Guid(StringDecoder.DecodeBase64("ZQBlAGIANQBlADAANQA2AC0AOQA2ADEANwAtADQANwA0AGEALQBiADcAOAA1AC0AMgA5AGMANAA4AGQAYQBkAGIAYQAyAGMA"));

		private static readonly string FilterName = StringDecoder.DecodeBase64("RQBtAGIAbwBzAHMA");

		private static readonly string FilterDescription = StringDecoder.DecodeBase64("QQBwAHAAbAB5ACAAZQBtAGIAbwBzAHMAIABlAGYAZgBlAGMAdAAgAHQAbwAgAGkAbQBhAGcAZQA=");

		private static readonly Version FilterVersion = new Version(1, 0, 0, 0);

		private static readonly string FilterCategory = StringDecoder.DecodeBase64("QQByAHQAaQBzAHQAaQBjAA==");

		private readonly DateTime releaseDate = new DateTime(2007, 10, 14);

		/// <summary>
		/// The processor passed to the base does the pixel work.
		/// </summary>
		public EmbossFilter() : base(new EmbossProcessor())
		{
		}

		public override PreviewImageTypes PreviewImageType
		{
			get
			{
				return PreviewImageTypes.Grayscale;
			}
		}

		public override FilterParameters PreviewParameters
		{
			get
			{
				// Each read builds new parameters and so a new kernel; radius 1 gives a 3x3
				// matrix.
				int radius = 1;
				int angle = 45;
				return new EmbossParameters(radius, angle);
			}
		}

		public override Guid GUID
		{
			get
			{
				return EmbossFilter.FilterGuid;
			}
		}

		public override FilterTypes Type
		{
			get
			{
				return FilterTypes.Blur;
			}
		}

		public override string Category
		{
			get
			{
				return EmbossFilter.FilterCategory;
			}
		}

		public override FilterSettingsEditor CreateSettingsDialog()
		{
			// Each call builds a new editor instead of reusing one.
			return new EmbossSettings();
		}

		public override string Name
		{
			get
			{
				return EmbossFilter.FilterName;
			}
		}

		public override string Description
		{
			get
			{
				return EmbossFilter.FilterDescription;
			}
		}

		public override Version Version
		{
			get
			{
				return EmbossFilter.FilterVersion;
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return this.releaseDate;
			}
		}
	}
}
