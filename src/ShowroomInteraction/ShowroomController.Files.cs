using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.GUI;
using Dranefen.Showroom;
using Dranefen.Showroom.Albums;
using Dranefen.PluginsInterface.Searching;

namespace ShowroomInteraction
{
	internal sealed partial class ShowroomController
	{
		/// <summary>
		/// The files of every thumbnail on the showroom's boards, each once.
		/// </summary>
		public List<string> FileList
		{
			get
			{
				List<string> files = new List<string>();
				foreach (Board board in base.Boards)
				{
					foreach (Thumbnail thumbnail in board.Thumbnails)
					{
						if (!files.Contains(thumbnail.Info.FullName))
							files.Add(thumbnail.Info.FullName);
					}
				}
				return files;
			}
		}

		/// <summary>
		/// True while no thumbnails are cut or copied, so there is nothing to paste.
		/// </summary>
		public bool IsNothingToPaste()
		{
			return IsReferenceSetEmpty();
		}

		/// <summary>
		/// The board shows a folder, an album or search results of this controller.
		/// </summary>
		public bool OwnsBoard(Board board)
		{
			return boardMap.ContainsBoard(board);
		}

		/// <summary>
		/// Thumbnails of the board are cut or copied.
		/// </summary>
		public bool ReferencesBoard(Board board)
		{
			foreach (Thumbnail thumbnail in referencedThumbnails)
			{
				if (thumbnail.Board == board)
					return true;
			}
			return false;
		}

		private void AttachAlbumHandlers(Album album)
		{
			album.ImageAdded += OnImageAdded;
			album.ImageRemoved += OnImageRemoved;
			album.ImagesCleared += OnImagesCleared;
			album.AlbumChanged += OnAlbumChanged;
		}

		private void DetachAlbumHandlers(Album album)
		{
			album.ImageAdded -= OnImageAdded;
			album.ImageRemoved -= OnImageRemoved;
			album.ImagesCleared -= OnImagesCleared;
			album.AlbumChanged -= OnAlbumChanged;
		}

		private void AttachImageHandlers(ImageEntry image)
		{
			image.SearchResult += OnSearchResult;
			image.SearchProgress += OnSearchProgress;
			image.SearchCompleted += OnSearchCompleted;
			image.SearchAborted += OnSearchAborted;
		}

		private void DetachImageHandlers(ImageEntry image)
		{
			image.SearchResult -= OnSearchResult;
			image.SearchProgress -= OnSearchProgress;
			image.SearchCompleted -= OnSearchCompleted;
			image.SearchAborted -= OnSearchAborted;
		}

		/// <summary>
		/// Deletes the thumbnail's image: from its album on an album board, else the file itself.
		/// With ask the user confirms first.
		/// </summary>
		private void DeleteThumbnail(Thumbnail thumbnail, bool ask)
		{
			if (ask && MsgBox.Show(string.Format("Delete '{0}'?", thumbnail.Info.Name), "Delete",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question, this) != DialogResultType.Yes)
				return;

			Board board = thumbnail.Board;
			if (IsAlbumBoard(board))
			{
				SuspendUpdates();
				GetBoardAlbum(board).Images.Remove(thumbnail.Info.FullName);
				ResumeUpdates();
			}
			else
			{
				try
				{
					File.Delete(thumbnail.Info.FullName);
				}
				catch (Exception exception)
				{
					ShowDeleteError(exception, thumbnail.Info.Name);
					return;
				}
			}
			board.Thumbnails.Remove(thumbnail);
			RemoveOrphanReferences();
		}

		/// <summary>
		/// Copies (or moves) the dropped thumbnails' files into the destination board's folder,
		/// asking before overwriting, and shows each new file on the board.
		/// </summary>
		private void TransferToFolderThread(object state)
		{
			while (!progressForm.Created)
				Thread.Sleep(10);

			ThumbnailDrop drop = state as ThumbnailDrop;
			BeginTransfer(drop);

			Board destination = drop.GetDestinationBoard();
			string folderPath = GetBoardPath(destination);
			bool askOverwrite = true;
			bool overwriteAll = false;
			int processed = 0;

			foreach (Thumbnail thumbnail in drop.GetDraggedThumbnails())
			{
				if (transferCancelled)
					break;

				FileInfo target = new FileInfo(Path.Combine(folderPath, thumbnail.Info.Name));
				if (thumbnail.Board != destination
					&& !string.Equals(target.FullName, thumbnail.Info.FullName, StringComparison.OrdinalIgnoreCase))
				{
					progressForm.SetStatus(string.Format("{0} {1} to '{2}'", drop.GetActionVerbName(), thumbnail.Info.Name, folderPath));

					bool overwrite = true;
					if (target.Exists)
					{
						if (askOverwrite)
						{
							bool applyToAll;
							Invoke(new MethodInvoker(delegate { AskOverwrite(target, out overwrite, out applyToAll); askOverwrite = !applyToAll; overwriteAll = overwrite; }));
						}
						else
						{
							overwrite = overwriteAll;
						}
					}

					if (overwrite)
					{
						try
						{
							if (target.Exists)
								target.Delete();
							if (drop.GetCopyMode())
								File.Copy(thumbnail.Info.FullName, target.FullName);
							else
								File.Move(thumbnail.Info.FullName, target.FullName);

							foreach (Thumbnail existing in Thumbnail.AllThumbnails.GetThumbnail(target.FullName))
							{
								if (existing.Board == destination)
									destination.Thumbnails.Remove(existing);
							}
							if (!drop.GetCopyMode())
								thumbnail.Board.Thumbnails.Remove(thumbnail);
							destination.Thumbnails.Add(new Thumbnail(destination.Thumbnails, target.FullName), true, true, drop.GetDestinationPosition(), true);
						}
						catch (Exception exception)
						{
							Invoke(new MethodInvoker(delegate { ShowTransferError(exception, thumbnail.Info.Name); }));
						}
					}
				}

				processed++;
				progressForm.SetProgress((float)processed / drop.GetDraggedThumbnails().Count);
			}

			EndTransfer(drop);
		}
	}
}
