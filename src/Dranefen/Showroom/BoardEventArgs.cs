using System;

namespace Dranefen.Showroom
{
	/// <summary>
	/// An event about one board (null when it concerns no board).
	/// </summary>
	public class BoardEventArgs : EventArgs
	{
		private readonly Board board;

		public BoardEventArgs(Board board)
		{
			this.board = board;
		}

		public Board Board
		{
			get { return board; }
		}
	}
}
