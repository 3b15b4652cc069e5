/*
 * Registers a convolution filter plugin that pairs a CustomConvolutionProcessor with fixed
 * metadata. The GUID, name, description and category are decoded from Base64 through StringDecoder
 * once, when the type initialises. The version, release date and Blur type are set directly. Every
 * property just returns one of these fields, and each call to CreateSettingsDialog gives a new
 * MotionBlurSettings editor.
 */
using System;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	public sealed class CustomConvolutionFilter : ConvolutionFilter
	{
		/// <summary>
		/// The Guid constructor throws if the decoded text is not a valid GUID format, which would
		/// fail the type's initialisation.
		/// </summary>
		private static readonly Guid FilterGuid = new Guid(StringDecoder.DecodeBase64("ZAA1AGEAZQA2AGMAMQBhAC0AZABiADUAYwAtADQAYQAzADUALQA4ADAAZABhAC0AMQAzAGUANwA0ADkANwBhAGIAZQA3ADgA"));

		private static readonly string FilterName = StringDecoder.DecodeBase64("QwB1AHMAdABvAG0AIABDAG8AbgB2AG8AbAB1AHQAaQBvAG4A");

		private static readonly string FilterDescription = StringDecoder.DecodeBase64("QQBwAHAAbAB5ACAAYwB1AHMAdABvAG0AIABjAG8AbgB2AG8AbAB1AHQAaQBvAG4A");

		private static readonly Version FilterVersion = new Version(1, 0, 0, 0);

		private static readonly FilterTypes FilterType = FilterTypes.Blur;

		private static readonly string FilterCategory = StringDecoder.DecodeBase64("QgBsAHUAcgA=");

		/// <summary>
		/// This is an instance field, so each filter object holds its own copy of the same value.
		/// </summary>
		private readonly DateTime releaseDate = new DateTime(2007, 10, 14);

		/// <summary>
		/// The processor passed to the base does the pixel work.
		/// </summary>
		public CustomConvolutionFilter() : base(new CustomConvolutionProcessor())
		{
		}

		public override FilterTypes Type
		{
			get
			{
				return CustomConvolutionFilter.FilterType;
			}
		}

		public override string Category
		{
			get
			{
				return CustomConvolutionFilter.FilterCategory;
			}
		}

		/// <summary>
		/// Each call builds a new editor instead of reusing one.
		/// </summary>
		public override FilterSettingsEditor CreateSettingsDialog()
		{
			return new MotionBlurSettings();
		}

		public override Guid GUID
		{
			get
			{
				return CustomConvolutionFilter.FilterGuid;
			}
		}

		public override string Name
		{
			get
			{
				return CustomConvolutionFilter.FilterName;
			}
		}

		public override string Description
		{
			get
			{
				return CustomConvolutionFilter.FilterDescription;
			}
		}

		public override Version Version
		{
			get
			{
				return CustomConvolutionFilter.FilterVersion;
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
