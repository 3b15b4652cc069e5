/*
 * Turns mouse input into hits on 3D items and drives thumbnail dragging for this control. Each
 * mouse event is unprojected into a ray through the cursor and tested against the board and
 * thumbnail meshes. The nearest hit is wrapped in an ItemEventArgs and raised through the item
 * events, and a right button press also opens the context menu that matches the item's type.
 * StartDrag moves a thumbnail from board-local space into world space, and StopDrag moves it back.
 * DragThumbnails eases dragged thumbnails toward the cursor position that OnMouseMove stores in
 * mouseX and mouseY.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace Dranefen.Showroom
{
	public partial class ShowroomBase : Control, ITextureManager
	{
		/// <summary>
		/// Returns the nearest item under the cursor, or a null item when nothing is hit. A
		/// disposed control yields a null item, and a control that is not initialized throws.
		/// </summary>
		public ItemEventArgs Pick(MouseEventArgs e)
		{
			if (this.disposed) return new ItemEventArgs(null, e);
			if (!this.initialized) throw new Exception(TextHelpers.DecodeBase64Text(@"UwBoAG8AdwByAG8AbwBtACAAbgBvAHQAIABpAG4AaQB0AGkAYQBsAGkAegBlAGQALgA="));
			Camera camera = this.CurrentCamera;
			// A large starting distance, so any real hit is nearer.
			float nearest = 10000000f;
			Item picked = null;
			// A right button press clears the board menu's ClickedItem, so a miss leaves no
			// earlier board in it.
			if (this.BoardContextMenu != null && e.Button == System.Windows.Forms.MouseButtons.Right) this.BoardContextMenu.ClickedItem = null;
			for (int j = 0; j < this.Boards.Count; j++)
			{
				Board board = this.Boards[j];
				if (board.Alpha <= 0) continue;
				Vector3 src = new Vector3(e.X, e.Y, 0);
				Vector3 dst = new Vector3(e.X, e.Y, 1);
				// The ray is unprojected with the board's own world matrix, so it lands in the
				// mesh's local space and one shared boardMesh can be tested for every board.
				src = Vector3.Unproject(src, this.device.Viewport, camera.ProjectionMatrix, camera.ViewMatrix, board.WorldMatrix);
				dst = Vector3.Unproject(dst, this.device.Viewport, camera.ProjectionMatrix, camera.ViewMatrix, board.WorldMatrix);
				// dst now becomes the ray direction, running from the near plane point (depth 0)
				// to the far plane point (depth 1).
				dst = Vector3.Subtract(dst, src);
				float distance;
				// The hit distance along the ray: the nearest item under the cursor across
				// boards and thumbnails wins.
				if (!this.boardMesh.Intersects(new Ray(src, dst), out distance)) continue;
				if (distance < nearest)
				{
					nearest = distance;
					picked = board;
					if (this.BoardContextMenu != null && e.Button == System.Windows.Forms.MouseButtons.Right) this.BoardContextMenu.ClickedItem = board;
				}
				// Thumbnails are tested even when the board itself missed, since only the nearest
				// hit matters.
				if (board.Thumbnails == null) continue;
				for (int h = 0; h < board.Thumbnails.Count; h++)
				{
					Thumbnail thumbnail = board.Thumbnails[h];
					if (!thumbnail.InScene || thumbnail.Alpha <= 0) continue;
					// A dragged thumbnail's matrix is already in world space, so it is skipped
					// here. This lets the item underneath it be picked.
					if (thumbnail.Dragged) continue;
					src = new Vector3(e.X, e.Y, 0);
					dst = new Vector3(e.X, e.Y, 1);
					// The thumbnail matrix is applied before the board's, which maps the
					// thumbnail's local space through the board into world space.
					src = Vector3.Unproject(src, this.device.Viewport, camera.ProjectionMatrix, camera.ViewMatrix, thumbnail.WorldMatrix * board.WorldMatrix);
					dst = Vector3.Unproject(dst, this.device.Viewport, camera.ProjectionMatrix, camera.ViewMatrix, thumbnail.WorldMatrix * board.WorldMatrix);
					dst = Vector3.Subtract(dst, src);
					if (!this.thumbnailMesh.Intersects(new Ray(src, dst), out distance) || !(distance < nearest)) continue;
					nearest = distance;
					picked = thumbnail;
					if (this.ThumbnailContextMenu != null && e.Button == System.Windows.Forms.MouseButtons.Right) this.ThumbnailContextMenu.ClickedItem = thumbnail;
				}
			}
			ItemEventArgs result = new ItemEventArgs(picked, e);
			// The scene is updated after every pick, including plain mouse moves.
			this.UpdateScene();
			return result;
		}
		protected sealed override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseClick(this, this.Pick(e));
			base.OnMouseClick(e);
		}
		protected sealed override void OnMouseDoubleClick(System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseDoubleClick(this, this.Pick(e));
			base.OnMouseDoubleClick(e);
		}
		protected sealed override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			// A thumbnail under the cursor is reported as hovered. A board or empty space reports
			// null, which clears the hover.
			ItemEventArgs pick = this.Pick(e);
			if (pick.Item != null)
			{
				if (pick.Item.Type == ItemTypes.Thumbnail) this.OnThumbnailMouseMove(pick.Item as Thumbnail);
				else this.OnThumbnailMouseMove(null);
			}
			else
			{
				this.OnThumbnailMouseMove(null);
			}
			if (this.dragging) this.DragThumbnails(e);
			// Stored after the drag step; DragThumbnails later reads these as its ring center.
			this.mouseX = e.X;
			this.mouseY = e.Y;
			this.OnMouseMove(this, pick);
			base.OnMouseMove(e);
		}
		protected sealed override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			ItemEventArgs pick = this.Pick(e);
			// Handlers can set Cancel on this shared args object to keep the menu from opening.
			ContextItemEventArgs context = new ContextItemEventArgs(pick.Item, e);
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				if (pick.Item == null)
				{
					if (this.GeneralContextMenu != null)
					{
						this.OnGeneralContextMenuShow(this, context);
						if (!context.Cancel)
						{
							this.GeneralContextMenu.Show(this.PointToScreen(e.Location));
						}
					}
				}
				else
				{
					switch (pick.Item.Type)
					{
						case ItemTypes.Board:
							if (this.BoardContextMenu != null)
							{
								this.OnBoardContextMenuShow(this, context);
								if (!context.Cancel)
								{
									this.BoardContextMenu.Show(this.PointToScreen(e.Location));
								}
							}
							break;
						case ItemTypes.Thumbnail:
							if (this.ThumbnailContextMenu != null)
							{
								this.OnThumbnailContextMenuShow(this, context);
								if (!context.Cancel)
								{
									this.ThumbnailContextMenu.Show(this.PointToScreen(e.Location));
								}
							}
							break;
					}
				}
			}
			this.OnMouseDown(this, pick);
			base.OnMouseDown(e);
		}
		protected sealed override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseUp(this, this.Pick(e));
			base.OnMouseUp(e);
		}
		protected sealed override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseWheel(this, this.Pick(e));
			base.OnMouseWheel(e);
		}
		protected virtual void OnMouseClick(object sender, ItemEventArgs e)
		{
			if (this.itemMouseClick != null) itemMouseClick(sender, e);
		}
		protected virtual void OnMouseDoubleClick(object sender, ItemEventArgs e)
		{
			if (this.itemMouseDoubleClick != null) itemMouseDoubleClick(sender, e);
		}
		protected virtual void OnMouseMove(object sender, ItemEventArgs e)
		{
			if (this.itemMouseMove != null) itemMouseMove(sender, e);
		}
		protected virtual void OnMouseDown(object sender, ItemEventArgs e)
		{
			if (this.itemMouseDown != null) itemMouseDown(sender, e);
		}
		protected virtual void OnMouseUp(object sender, ItemEventArgs e)
		{
			if (this.itemMouseUp != null) itemMouseUp(sender, e);
		}
		protected virtual void OnMouseWheel(object sender, ItemEventArgs e)
		{
			if (this.itemMouseWheel != null) itemMouseWheel(sender, e);
		}
		protected override void OnMouseEnter(EventArgs e)
		{
			// Taking focus on enter lets keys such as Escape reach OnKeyDown without a click
			// first.
			this.Focus();
			base.OnMouseEnter(e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			// Moving dragged thumbnails to the centre of the client area keeps them from stranding
			// at the edge where the cursor left.
			if (this.DraggedItems.Count > 0)
			{
				int clicks = 0;
				int delta = 0;
				int x = this.ClientRectangle.Width / 2;
				int y = this.ClientRectangle.Height / 2;
				MouseEventArgs move = new MouseEventArgs(MouseButtons.None, clicks, x, y, delta);
				this.OnMouseMove(move);
			}
			this.OnThumbnailMouseMove(null);
			base.OnMouseLeave(e);
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Escape) this.ExitFullScreen();
			base.OnKeyDown(e);
		}
		protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
		{
			// Returning true makes every key, including arrows and Tab, reach OnKeyDown instead of
			// being used for dialog navigation.
			return true;
		}
		public void StartDrag(Thumbnail thumbnail)
		{
			// A second call for a thumbnail that is already dragged does nothing.
			if (thumbnail.Dragged) return;
			this.dragStarted = true;
			Board board = thumbnail.Board;
			Vector3 position = thumbnail.Position;
			// The board-local position is changed to world space, with W dropped. The board's
			// rotation is added so the thumbnail keeps its on-screen pose once the board matrix no
			// longer applies.
			Vector4 world = Vector3.Transform(position, board.WorldMatrix);
			thumbnail.Position = new Vector3(world.X, world.Y, world.Z);
			thumbnail.Rotation = thumbnail.Rotation + board.Rotation;
			thumbnail.SetWorldMatrix();
			thumbnail.Dragged = true;
			DraggedItems.Add(ref thumbnail);
			this.dragTimer.Start();
		}
		public void StopDrag(Thumbnail thumbnail)
		{
			if (thumbnail.Dragged)
			{
				Board board = thumbnail.Board;
				Vector3 position = thumbnail.Position;
				// This reverses StartDrag through the inverted board matrix, so the thumbnail
				// returns to board-local space before its board lays its thumbnails out again.
				Vector4 local = Vector3.Transform(position, Matrix.Invert(board.WorldMatrix));
				thumbnail.Position = new Vector3(local.X, local.Y, local.Z);
				thumbnail.Rotation = thumbnail.Rotation - board.Rotation;
				thumbnail.SetWorldMatrix();
				thumbnail.Dragged = false;
				int index = this.DraggedItems.GetThumbnailIndex(ref thumbnail);
				if (index != -1) this.DraggedItems.Remove(ref thumbnail);
				board.Thumbnails.Reposition();
			}
			// The timer stops once no thumbnail is dragged, even if this thumbnail was not being
			// dragged.
			if (this.DraggedItems.Count == 0) this.dragTimer.Stop();
		}
		/// <summary>
		/// Always stops index 0, so the loop ends only because each call removes that thumbnail
		/// from DraggedItems.
		/// </summary>
		public void StopDrag()
		{
			while (DraggedItems.Count > 0) StopDrag(DraggedItems[0]);
		}
		private void DragThumbnails(object sender, EventArgs e)
		{
			if (DraggedItems.Count <= 0) return;
			Camera camera = this.CurrentCamera;
			// At most 10 thumbnails are arranged. For example, with 15 dragged, raysCount is 10
			// and baseAngle is 36 degrees.
			int raysCount = 10;
			if (raysCount > DraggedItems.Count) raysCount = DraggedItems.Count;
			// On the first tick after StartDrag, every dragged item is visited so those past
			// raysCount get Alpha 0. With 15 dragged, items 10 to 14 are hidden. Later ticks visit
			// only the first raysCount.
			int raysReverseCount = dragStarted ? DraggedItems.Count : raysCount;
			dragStarted = false;
			float baseAngle = (float)Math.PI * 2 / raysCount;
			Matrix view = camera.ViewMatrix;
			for (int i = 0; i < raysReverseCount; i++)
			{
				if (i >= DraggedItems.Count) continue;
				Thumbnail current = DraggedItems[i];
				Vector3 target = current.Position;
				SlimDX.Viewport viewport = this.device.Viewport;
				Matrix projection = camera.ProjectionMatrix;
				target = Vector3.Project(target, viewport, projection, view, Matrix.Identity);
				if (DraggedItems.Count == 1)
				{
					target.X = this.mouseX;
					target.Y = this.mouseY;
				}
				else
				{
					// The ring has a radius of 100 pixels around the cursor. Item 0 sits straight
					// above it, because screen Y grows downward, and later items go clockwise by
					// baseAngle.
					target.X = mouseX + (float)Math.Sin(baseAngle * i) * 100;
					target.Y = mouseY - (float)Math.Cos(baseAngle * i) * 100;
				}
				// With a focused board, depth is a fixed viewport depth near the far plane. A tiny
				// step per item keeps items from sharing one depth.
				if (Boards.Focused) target.Z = 0.9f + i * 0.0001f;
				target = Vector3.Unproject(target, this.device.Viewport, camera.ProjectionMatrix, view, Matrix.Identity);
				if (!Boards.Focused)
				{
					Vector3 eye = camera.PositionItem.Position;
					// Without a focused board, depth is set in world units instead: 10 in front of
					// the eye along Z, and each later item 0.1 further.
					target.Z = eye.Z - 10 - i * 0.1f;
				}
				if (i >= raysCount)
				{
					current.Alpha = 0;
					continue;
				}
				// Position and rotation move 20% of the way to their targets on each tick. Alpha
				// and scale move 10%, which gives a smooth glide.
				current.Position = current.Position + (target - current.Position) * 0.2f;
				Vector3 rotation = Boards.Focused ? Boards.FocusedBoard.Rotation : new Vector3();
				float angle = baseAngle * i;
				rotation.Z = angle;
				current.Rotation = current.Rotation + (rotation - current.Rotation) * 0.2f;
				// Alpha fades along the ring. With 4 items the targets are 255, 191, 127 and 63
				// after truncation to short.
				short alpha = (short)(255 - 255f / DraggedItems.Count * i);
				if (alpha < 0) alpha = 0;
				current.Alpha = (short)(current.Alpha + (short)((alpha - current.Alpha) * 0.1f));
				// The target scale is the thumbnail's aspect ratio, with a fixed depth of 0.04.
				Vector3 scale = new Vector3(current.AspectRatio.Width, current.AspectRatio.Height, 0.04f);
				current.Scale = current.Scale + (scale - current.Scale) * 0.1f;
				current.SetWorldMatrix();
			}
			UpdateScene();
		}
		public void EnterFullScreen()
		{
			this.EnterFullScreen(this);
		}
	}
}
