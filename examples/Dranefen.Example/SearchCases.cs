/*
 * Turns command-line criteria into parameter objects for up to three search providers, runs one
 * search over a folder and blocks until it completes or aborts. Each argument after the folder and
 * the all/any word is split at its first '=', '<' or '>' into a dictionary. A provider is added
 * only when one of its own keys is present. The helpers below strip the comparison prefix, map it
 * to a compare mode, expand a date range and combine format names into flags.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Dranefen.Plugins.Searching;
using Dranefen.PluginsInterface.Searching;

namespace Dranefen.Example
{
	static partial class Program
	{
		/// <summary>
		/// search FOLDER all|any CRITERION...: runs a search over the images of FOLDER and prints the
		/// matching files. Criteria: name=PATTERN, size=|&gt;=|&lt;=BYTES, written=FROM..TO,
		/// width=|&gt;=|&lt;=N, height=|&gt;=|&lt;=N, ratio=W:H, orientation=landscape|portrait,
		/// format=jpeg,tiff,gif,bmp,png, make=, model=, artist=, comment=, taken=FROM..TO (dates yyyy-MM-dd).
		/// </summary>
		static int SearchCase(string[] args)
		{
			Dictionary<string, string> c = new Dictionary<string, string>();
			// Arguments 0 and 1 are the folder and the all/any word. Each value keeps its
			// operator, so "size>=1000" stores key "size" with value ">=1000". A repeated key
			// overwrites the earlier one.
			for (int i = 2; i < args.Length; i++)
				c[args[i].Substring(0, args[i].IndexOfAny(new char[] { '=', '<', '>' }))] = args[i].Substring(args[i].IndexOfAny(new char[] { '=', '<', '>' }));
			Dictionary<SearchingPluginBase, ProviderParameters> providers = new Dictionary<SearchingPluginBase, ProviderParameters>();
			// The name pattern is always passed. A missing size or written criterion is passed as
			// null.
			if (c.ContainsKey("name") || c.ContainsKey("size") || c.ContainsKey("written"))
				providers[new FileSearchProvider()] = new FileSearchCriteria(Value(c, "name"),
					c.ContainsKey("size") ? new SizeCriteria(long.Parse(Value(c, "size")), Mode(c["size"])) : null,
					c.ContainsKey("written") ? new FileDateCriteria(FileDate.Written, Range(c["written"])[0], Range(c["written"])[1]) : null);
			// Width and height share one SizeCriterion, and a missing side gets mode None (from
			// "?") and bound 0, so width>=800 alone gives Bigger, 800, None, 0. A ratio such as
			// 16:9 is split at the colon into 16 and 9. Orientation "portrait" maps to Narrower
			// and any other word to Wider.
			if (c.ContainsKey("width") || c.ContainsKey("height") || c.ContainsKey("ratio") || c.ContainsKey("orientation") || c.ContainsKey("format"))
				providers[new ImageSearchProvider()] = new ImageSearchCriteria(
					c.ContainsKey("width") || c.ContainsKey("height") ? new SizeCriterion(Mode(c.ContainsKey("width") ? c["width"] : "?"), int.Parse(Value(c, "width", "0")), Mode(c.ContainsKey("height") ? c["height"] : "?"), int.Parse(Value(c, "height", "0"))) : null,
					c.ContainsKey("ratio") ? new RatioCriterion(float.Parse(Value(c, "ratio").Split(':')[0]), float.Parse(Value(c, "ratio").Split(':')[1])) : null,
					c.ContainsKey("orientation") ? new OrientationParameters(Value(c, "orientation") == "portrait" ? AspectMode.Narrower : AspectMode.Wider) : null,
					c.ContainsKey("format") ? new FormatCriterion(Formats(Value(c, "format"))) : null);
			// Once this provider is used, the camera and artist criteria are always built, even
			// when their keys are absent; only the taken range can be null.
			if (c.ContainsKey("make") || c.ContainsKey("model") || c.ContainsKey("artist") || c.ContainsKey("comment") || c.ContainsKey("taken"))
				providers[new ExifSearchProvider()] = new ExifQueryParameters(
					new CameraCriteria(Value(c, "make"), Value(c, "model")),
					new ArtistCriteria(Value(c, "artist"), Value(c, "comment")),
					c.ContainsKey("taken") ? new DateCriteria(Range(c["taken"])[0], Range(c["taken"])[1]) : null);

			// Only the exact word "all" passes true; "any" or any other word passes false.
			ImageEntry entry = new ImageEntry(args[0], new SearchParameters(args[1] == "all"), providers);
			// Main waits on this event until the completed or aborted handler sets it, so the
			// process does not exit while the search is running.
			ManualResetEvent done = new ManualResetEvent(false);
			entry.SearchResult += delegate(object sender, SearchResultEventArgs e) { Console.WriteLine("found " + e.CurrentFile.Filename.ShortName); };
			entry.SearchCompleted += delegate { Console.WriteLine("completed"); done.Set(); };
			entry.SearchAborted += delegate { Console.WriteLine("aborted"); done.Set(); };
			entry.Start();
			done.WaitOne();
			return 0;
		}

		/// <summary>
		/// searchdialog file|image|exif: shows a provider's search dialog in a window with an OK
		/// button; when it is closed prints the answer, whether the settings are neutral and the kind
		/// of settings it gives.
		/// </summary>
		static int SearchDialogCase(string[] args)
		{
			// Any first argument other than "file" or "image" selects the Exif provider.
			SearchingPluginBase provider = args[0] == "file" ? new FileSearchProvider() : args[0] == "image" ? (SearchingPluginBase)new ImageSearchProvider() : new ExifSearchProvider();
			BaseSearchDialog dialog = provider.CreateSearchDialog();
			using (Form form = new Form())
			{
				System.Windows.Forms.Button ok = new System.Windows.Forms.Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
				form.Text = provider.GetType().Name;
				// The client area fits the dialog above the OK button docked at the bottom, so
				// both are fully visible.
				form.ClientSize = new System.Drawing.Size(dialog.Width, dialog.Height + ok.Height);
				form.Controls.Add(dialog);
				form.Controls.Add(ok);
				form.AcceptButton = ok;
				AutoClose(form);
				DialogResult result = form.ShowDialog();
				// The dialog's state is read after the form closes, still inside the using block.
				Console.WriteLine("{0}, neutral: {1}, settings: {2}", result, dialog.IsSettingsNeutral, dialog.Settings.GetType().Name);
			}
			return 0;
		}

		/// <summary>
		/// Leading '&lt;', '&gt;' and '=' are trimmed from the value. An absent key falls back to
		/// the default, trimmed the same way, so "=" yields an empty string and "0" stays "0".
		/// </summary>
		static string Value(Dictionary<string, string> c, string key, string none = "=")
		{
			return (c.ContainsKey(key) ? c[key] : none).TrimStart('<', '>', '=');
		}

		/// <summary>
		/// The two-character operators are tested before "=": "&gt;=5" gives Bigger, "&lt;=5" gives
		/// Smaller and "=5" gives Equal. A bare "&gt;5" or "&lt;5" matches none and gives None.
		/// </summary>
		static CompareModes Mode(string value)
		{
			return value.StartsWith(">=") ? CompareModes.Bigger : value.StartsWith("<=") ? CompareModes.Smaller : value.StartsWith("=") ? CompareModes.Equal : CompareModes.None;
		}

		/// <summary>
		/// Drops the one-character operator and splits at "..". The end date is moved to 23:59:59
		/// of its day, so FROM..TO includes the whole last day.
		/// </summary>
		static DateTime[] Range(string value)
		{
			string[] dates = value.Substring(1).Split(new string[] { ".." }, StringSplitOptions.None);
			return new DateTime[] { DateTime.Parse(dates[0], CultureInfo.InvariantCulture), DateTime.Parse(dates[1], CultureInfo.InvariantCulture).AddDays(1).AddSeconds(-1) };
		}

		/// <summary>
		/// Names are combined with bitwise OR, so "jpeg,gif" gives Jpeg|Gif. Any name other than
		/// jpeg, tiff, gif or bmp, including a misspelling, adds Png.
		/// </summary>
		static FormatFlags Formats(string list)
		{
			FormatFlags flags = FormatFlags.None;
			foreach (string name in list.Split(','))
				flags |= name == "jpeg" ? FormatFlags.Jpeg : name == "tiff" ? FormatFlags.Tiff : name == "gif" ? FormatFlags.Gif : name == "bmp" ? FormatFlags.Bmp : FormatFlags.Png;
			return flags;
		}
	}
}
