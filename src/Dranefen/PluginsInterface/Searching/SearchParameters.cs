using System;
using System.Text.RegularExpressions;

namespace Dranefen.PluginsInterface.Searching
{
	/// <summary>
	/// The parameters of a whole search, shared by all of its providers.
	/// </summary>
	public class SearchParameters
	{
		/// <summary>
		/// Whether a file must match every criterion, rather than any one.
		/// </summary>
		private bool m_MatchAll;

		/// <summary>
		/// Constructs a new instance of SearchParameters class.
		/// </summary>
		/// <param name="matchAll">Whether a file must match every criterion, rather than any one.</param>
		public SearchParameters(bool matchAll)
		{
			m_MatchAll = matchAll;
		}

		/// <summary>
		/// Gets whether a file must match every criterion (true) or any one of them (false).
		/// </summary>
		public bool MatchAll
		{
			get { return m_MatchAll; }
		}

		/// <summary>
		/// Tells whether a text matches a searched text, ignoring case. A searched text with the
		/// wildcards * (any characters) or ? (one character) must match the whole text; any other
		/// searched text must be found within the text.
		/// </summary>
		/// <param name="value">The text of the file; null is matched as an empty text.</param>
		/// <param name="pattern">The searched text.</param>
		/// <returns>True when the text matches.</returns>
		public bool StringsMatch(string value, string pattern)
		{
			if (value == null)
				value = string.Empty;
			if (pattern.IndexOfAny(new char[] { '*', '?' }) < 0)
				return value.IndexOf(pattern, StringComparison.OrdinalIgnoreCase) >= 0;
			string expression = "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
			return Regex.IsMatch(value, expression, RegexOptions.IgnoreCase | RegexOptions.Singleline);
		}
	}
}
