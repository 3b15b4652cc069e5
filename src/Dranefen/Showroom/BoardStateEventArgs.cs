using System;

namespace Dranefen.Showroom
{
	/// <summary>
	/// Asks whether the saved state of the board with the given identifier is still wanted; a
	/// handler sets Remove to drop it.
	/// </summary>
	public class BoardStateEventArgs : EventArgs
	{
		private readonly string identifier;

		public BoardStateEventArgs(string identifier)
		{
			this.identifier = identifier;
		}

		public string Identifier
		{
			get { return identifier; }
		}

		public bool Remove { get; set; }
	}
}
