/*
 * Tests whether one image's EXIF metadata matches a query, as a searching plugin. AnalyzeFile
 * reads the EXIF properties through an ExifEditor and compares them with the camera, artist and
 * date criteria in an ExifQueryParameters. The SearchParameters decide how strings match and
 * whether all criteria or any criterion must hold. Each criterion left empty or null is skipped;
 * the others are folded into one running result that may end the check early.
 */
using System;
using Dranefen.ImageIO.Exif;
using Dranefen.PluginsInterface.Searching;
using System.Drawing;

namespace Dranefen.Plugins.Searching
{
	public sealed class ExifSearchProvider : SearchingPluginBase
	{
		#region Plugin Information Methods

		/// <summary>
		/// Each identity and description value is built once when the type is initialized, and the
		/// property overrides below return it unchanged.
		/// </summary>
		private static readonly Guid plugin_id = new Guid(StringDecoder.DecodeBase64("NgA3ADgAZQA3AGMANQAxAC0AZgAzAGYAYgAtADQAZAA0ADUALQA5ADAAYwAzAC0AMwAzAGQANgAzAGQAOQBiADIAYQA5AGMA"));
		private static readonly string plugin_name = StringDecoder.DecodeBase64("");
		private static readonly string plugin_author = StringDecoder.DecodeBase64("");
		private static readonly string plugin_description = StringDecoder.DecodeBase64("UwBlAGEAcgBjAGgAIAB3AGkAdABoAGkAbgAgAGkAbQBhAGcAZQAgAG0AZQB0AGEAIABkAGEAdABhAC4A");
		private static readonly Version plugin_version = new Version(1, 0, 0, 0);
		private static readonly DateTime plugin_releaseDate = new DateTime(2007, 10, 12);
		private static readonly string plugin_website = StringDecoder.DecodeBase64("dwB3AHcALgB0AHcAaQBuAHMALQBzAG8AbAB1AHQAaQBvAG4AcwAuAGMAbwBtAA==");

		public override Guid GUID
		{
			get { return plugin_id; }
		}

		public override string Name
		{
			get { return plugin_name; }
		}

		public override string Description
		{
			get { return plugin_description; }
		}

		public override string Author
		{
			get { return plugin_author; }
		}

		public override Version Version
		{
			get { return plugin_version; }
		}

		public override DateTime ReleaseDate
		{
			get { return plugin_releaseDate; }
		}

		public override string WebSite
		{
			get { return plugin_website; }
		}

		#endregion

		public override SearchCost Cost
		{
			get { return SearchCost.High; }
		}

		public override BaseSearchDialog CreateSearchDialog()
		{
			return new ExifSearchDialog();
		}

		public override bool AnalyzeFile(ExaminedFile file, SearchParameters searchParams, ProviderParameters providerParams)
		{
			// The provider parameters are read as ExifQueryParameters; their Camera, Artist and
			// Date groups choose which criteria take part.
			ExifQueryParameters options = providerParams as ExifQueryParameters;
			
			ExifEditor exifEditor = null;
			try
			{
				exifEditor = new ExifEditor(file.Image);
				if (exifEditor != null)
				{
					// The seed is the identity of the fold: true for AND, so one failure makes it
					// false, and false for OR, so one success makes it true.
					bool result = searchParams.MatchAll;

					// Make
					if (options.Camera != null)
					{
						if (!String.IsNullOrEmpty(options.Camera.Manufacturer))
						{
							bool matchMake = searchParams.StringsMatch(exifEditor.GetPropertyString(EXIFIDCodes.EquipMake), options.Camera.Manufacturer);
							result = (searchParams.MatchAll ? result && matchMake : result || matchMake);

							// Once the result leaves its seed, no later criterion can change it:
							// with MatchAll a single false returns false, and otherwise a single
							// true returns true.
							if (result != searchParams.MatchAll)
								return !searchParams.MatchAll;
						}
					}

					// Model
					if (options.Camera != null)
					{
						if (!String.IsNullOrEmpty(options.Camera.Model))
						{
							bool matchModel = searchParams.StringsMatch(exifEditor.GetPropertyString(EXIFIDCodes.EquipModel), options.Camera.Model);
							result = (searchParams.MatchAll ? result && matchModel : result || matchModel);

							if (result != searchParams.MatchAll)
								return !searchParams.MatchAll;
						}
					}

					if (options.Artist != null)
					{
						// Artist
						if (!String.IsNullOrEmpty(options.Artist.Name))
						{
							bool matchArtist = searchParams.StringsMatch(exifEditor.GetPropertyString(EXIFIDCodes.Artist), options.Artist.Name);
							result = (searchParams.MatchAll ? result && matchArtist : result || matchArtist);

							if (result != searchParams.MatchAll)
								return !searchParams.MatchAll;
						}

						// Comment
						if (!String.IsNullOrEmpty(options.Artist.Comments))
						{
							bool matchComment = searchParams.StringsMatch(exifEditor.GetPropertyString(EXIFIDCodes.UserComment), options.Artist.Comments);
							result = (searchParams.MatchAll ? result && matchComment : result || matchComment);

							if (result != searchParams.MatchAll)
								return !searchParams.MatchAll;
						}
					}
					
					// Photo Taken
					if (options.Date != null)
					{
						// The date criterion takes part whenever Date is set, with no emptiness
						// check.
						bool photoTakenRes = searchParams.MatchAll;

						DateTime photoTaken = DateTime.MinValue;
						try
						{
							// This tries the DateTime tag first and falls back to DateTimeOriginal
							// only if reading or converting the first one throws.
							photoTaken = ExifEditor.ConvertToDateTime(exifEditor.GetRawPropertyString(EXIFIDCodes.DateTime));
						}
						catch
						{
							try
							{
								photoTaken = ExifEditor.ConvertToDateTime(exifEditor.GetRawPropertyString(EXIFIDCodes.DateTimeOriginal));
							}
							catch
							{
								photoTakenRes = false;
							}
						}

						// MinValue means neither tag gave a date. Otherwise the photo's day must
						// fall from Start's day to End inclusive, so a photo taken at 18:00 on the
						// End day matches when End is that day at midnight.
						if (photoTaken == DateTime.MinValue)
							photoTakenRes = false;
						else
							photoTakenRes = photoTaken.Date >= options.Date.Start.Date && photoTaken.Date <= options.Date.End;

						result = (searchParams.MatchAll ? result && photoTakenRes : result || photoTakenRes);

						if (result != searchParams.MatchAll)
							return !searchParams.MatchAll;
					}

					// If no criterion was set, this returns the seed, so MatchAll alone decides
					// the outcome.
					return result;
				}
				
				return false;
			}
			finally
			{
				exifEditor = null;
			}
		}
	}
}
