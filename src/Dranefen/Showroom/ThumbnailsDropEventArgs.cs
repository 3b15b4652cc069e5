using System;

namespace Dranefen.Showroom
{
	/// <summary>
	/// Dragged thumbnails dropped on a board, on one of its thumbnails or on the board itself.
	/// </summary>
	public class ThumbnailsDropEventArgs : EventArgs
	{
		private readonly ReferencedThumbnailCollection draggedItems;
		private readonly Board destinationBoard;
		private readonly Thumbnail destinationThumbnail;

		public ThumbnailsDropEventArgs(ReferencedThumbnailCollection draggedItems, Board destinationBoard, Thumbnail destinationThumbnail)
		{
			this.draggedItems = draggedItems;
			this.destinationBoard = destinationBoard;
			this.destinationThumbnail = destinationThumbnail;
		}

		public ReferencedThumbnailCollection DraggedItems
		{
			get { return draggedItems; }
		}

		public Board DestinationBoard
		{
			get { return destinationBoard; }
		}

		public Thumbnail DestinationThumbnail
		{
			get { return destinationThumbnail; }
		}
	}
}
