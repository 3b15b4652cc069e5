/*
 * Builds a showroom control that is never shown and sizes it to 800x600. It adds one board per
 * folder, filled with thumbnails of the image files found there, and prints the resulting
 * formation and each board's grid and level. It then focuses the first board and reports which
 * item lies under a chosen point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.Showroom;
using SlimDX;

namespace Dranefen.Example
{
	static partial class Program
	{
		/// <summary>
		/// showroom [--at X,Y] FOLDER...: loads each folder into a board of an 800x600 showroom,
		/// prints the boards and their levels, focuses the first board and prints the item picked
		/// at the point (default: the centre).
		/// </summary>
		static int Showroom(string[] args)
		{
			// The default pick point is the centre of the 800x600 showroom.
			Point at = new Point(400, 300);
			List<string> folders = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				// "--at" consumes the next argument as X,Y. A trailing "--at" with no value falls
				// through and is added as a folder name.
				if (args[i] == "--at" && i + 1 < args.Length)
				{
					string[] xy = args[++i].Split(',');
					at = new Point(int.Parse(xy[0]), int.Parse(xy[1]));
				}
				else folders.Add(args[i]);
			}
			using (InputShowroom showroom = new InputShowroom())
			{
				showroom.Size = new Size(800, 600);
				showroom.Boards.AnimationDuration = 0;
				// Reading Handle forces the window handle to be created, since the control is
				// never shown.
				IntPtr handle = showroom.Handle;
				foreach (string folder in folders)
				{
					Board board = new Board(showroom);
					// Trailing separators are trimmed first, otherwise GetFileName returns an
					// empty title for a path ending in a slash.
					board.Title = System.IO.Path.GetFileName(folder.TrimEnd('/', '\\'));
					board.Thumbnails.LoadFromFileList(folder, new[] { "*.jpg", "*.jpeg", "*.png", "*.bmp", "*.gif", "*.tif", "*.tiff" });
					showroom.Boards.Add(board);
				}
				Console.WriteLine("formation {0}, {1} boards, {2} thumbnails", showroom.Boards.Formation, showroom.Boards.Count, showroom.Boards.GetTotalThumbnailsCount());
				foreach (Board board in showroom.Boards)
				{
					Console.WriteLine("board {0} \"{1}\": {2} thumbnails, {3}x{4} a level, level {5} of 0..{6}, at {7}",
						board.Index, board.Title, board.Thumbnails.Count, board.Columns, board.Rows, board.ThumbnailsLevel, board.MaxThumbnailsLevel, board.Position);
				}
				// With no folders there is no board to focus or pick from.
				if (showroom.Boards.Count == 0) return 0;
				showroom.Boards[0].Focus();
				// A synthetic mouse event with no button only carries the coordinates to Pick.
				Item item = showroom.Pick(new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 0)).Item;
				// Any picked item that is not a board is treated as a thumbnail.
				Console.WriteLine("focused board 0; picked at {0},{1}: {2}", at.X, at.Y,
					item == null ? "nothing" : item is Board ? "board \"" + ((Board)item).Title + "\"" : "thumbnail " + ((Thumbnail)item).Index + " " + ((Thumbnail)item).Info.Name);
			}
			return 0;
		}
	}
}
