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
		public ItemEventArgs Pick(MouseEventArgs e)
		{
			// Returns an empty pick instead of testing the scene.
			if (this.disposed) return new ItemEventArgs(null, e);
			if (!this.initialized) throw new Exception(TextHelpers.DecodeBase64Text(@"UwBoAG8AdwByAG8AbwBtACAAbgBvAHQAIABpAG4AaQB0AGkAYQBsAGkAegBlAGQALgA="));
			Camera w = this.CurrentCamera;
			float y = 10000000f;
			Item i = null;
			ShowroomMenuStrip s = this.BoardContextMenu;
			// The old clicked item is cleared first so a right click on empty space leaves no
			// stale target.
			if (s != null && e.Button == System.Windows.Forms.MouseButtons.Right) this.BoardContextMenu.ClickedItem = null;
			for (int j = 0; j < this.Boards.Count; j++)
			{
				Board l = this.Boards[j];
				if (l.Alpha <= 0) continue;
				float x = e.X;
				Vector3 src = new Vector3(x, e.Y, 0);
				float a = e.X;
				Vector3 dst = new Vector3(a, e.Y, 1);
				// The ray is unprojected with the board's world matrix, so it lands in board-local
				// space and is tested against the shared board mesh.
				src = Vector3.Unproject(src, this.device.Viewport, w.ProjectionMatrix, w.ViewMatrix, l.WorldMatrix);
				dst = Vector3.Unproject(dst, this.device.Viewport, w.ProjectionMatrix, w.ViewMatrix, l.WorldMatrix);
				dst = Vector3.Subtract(dst, src);
				float b;
				// b is the hit distance along the ray; the nearest item under the cursor across
				// boards and thumbnails wins.
				if (!((BaseMesh)this.boardMesh).Intersects(new Ray(src, dst), out b)) continue;
				if (b < y)
				{
					y = b;
					i = l;
					if (this.BoardContextMenu != null && e.Button == System.Windows.Forms.MouseButtons.Right) this.BoardContextMenu.ClickedItem = l;
				}
				if (l.Thumbnails == null) continue;
				for (int h = 0; h < l.Thumbnails.Count; h++)
				{
					Thumbnail g = l.Thumbnails[h];
					if (!g.InScene || g.Alpha <= 0) continue;
					// Dragged thumbnails follow the cursor, so skipping them lets the pick find
					// what lies beneath.
					if (g.Dragged) continue;
					float c = e.X;
					float d = e.Y;
					float r = 0;
					src = new Vector3(c, d, r);
					float p = e.X;
					float q = e.Y;
					float o = 1;
					dst = new Vector3(p, q, o);
					// Thumbnail local space is thumbnail world times board world, matching how
					// thumbnails are placed on their board.
					src = Vector3.Unproject(src, this.device.Viewport, w.ProjectionMatrix, w.ViewMatrix, g.WorldMatrix * l.WorldMatrix);
					dst = Vector3.Unproject(dst, this.device.Viewport, w.ProjectionMatrix, w.ViewMatrix, g.WorldMatrix * l.WorldMatrix);
					dst = Vector3.Subtract(dst, src);
					if (!((BaseMesh)this.thumbnailMesh).Intersects(new Ray(src, dst), out b) || !(b < y)) continue;
					y = b;
					i = g;
					if (this.ThumbnailContextMenu != null && e.Button == System.Windows.Forms.MouseButtons.Right) this.ThumbnailContextMenu.ClickedItem = g;
				}
			}
			ItemEventArgs u = new ItemEventArgs(i, e);
			// The scene is redrawn on every pick, and so on every mouse event.
			this.UpdateScene();
			return u;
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
			ItemEventArgs o = this.Pick(e);
			if (o.Item != null)
			{
				Item p = o.Item;
				if (p.Type == ItemTypes.Thumbnail) this.OnThumbnailMouseMove((o.Item as Thumbnail));
				else this.OnThumbnailMouseMove((Thumbnail)null);
			}
			else
			{
				this.OnThumbnailMouseMove(null);
			}
			// DragThumbnails runs before the stored cursor position is updated, so the fan still
			// targets the last position here.
			if (this.dragging) this.DragThumbnails(e);
			this.mouseX = e.X;
			this.mouseY = e.Y;
			this.OnMouseMove(this, o);
			base.OnMouseMove(e);
		}
		protected sealed override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			ItemEventArgs f = this.Pick(e);
			ContextItemEventArgs q = new ContextItemEventArgs(f.Item, e);
			System.Windows.Forms.MouseEventArgs l = e;
			if (l.Button == System.Windows.Forms.MouseButtons.Right)
			{
				if (f.Item == null)
				{
					if (this.GeneralContextMenu != null)
					{
						this.OnGeneralContextMenuShow(this, q);
						if (!q.Cancel)
						{
							ShowroomMenuStrip m = this.GeneralContextMenu;
							System.Windows.Forms.MouseEventArgs n = e;
							m.Show(this.PointToScreen(n.Location));
						}
					}
				}
				else
				{
					ItemEventArgs j = f;
					Item p = j.Item;
					ContextItemEventArgs k;
					switch (p.Type)
					{
						case ItemTypes.Board:
							if (this.BoardContextMenu != null)
							{
								k = q;
								this.OnBoardContextMenuShow(this, k);
								if (!q.Cancel)
								{
									ShowroomMenuStrip o = this.BoardContextMenu;
									System.Windows.Forms.MouseEventArgs r = e;
									o.Show(this.PointToScreen(r.Location));
								}
							}
							break;
						case ItemTypes.Thumbnail:
							if (this.ThumbnailContextMenu != null)
							{
								this.OnThumbnailContextMenuShow(this, q);
								if (!q.Cancel)
								{
									ShowroomMenuStrip o = this.ThumbnailContextMenu;
									Point s = this.PointToScreen(e.Location);
									o.Show(s);
								}
							}
							break;
					}
				}
			}
			this.OnMouseDown(this, f);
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
			bool v = this.Focus();
			base.OnMouseEnter(e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			// Sends a synthetic move to the client centre so dragged thumbnails stay inside the
			// control once the cursor leaves.
			if (this.DraggedItems.Count > 0)
			{
				int c = 0;
				int d = 0;
				int b = this.ClientRectangle.Width / 2;
				int a = this.ClientRectangle.Height / 2;
				MouseEventArgs f = new MouseEventArgs(MouseButtons.None, c, b, a, d);
				this.OnMouseMove(f);
			}
			this.OnThumbnailMouseMove(null);
			base.OnMouseLeave(e);
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			System.Windows.Forms.Keys g = e.KeyCode;
			if (g == System.Windows.Forms.Keys.Escape) this.ExitFullScreen();
			base.OnKeyDown(e);
		}
		/// <summary>
		/// Claims every key as input so arrows and Tab reach OnKeyDown instead of moving focus.
		/// </summary>
		protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
		{
			return true;
		}
		/// <summary>
		/// Converts the thumbnail from board-local to world position and rotation so it keeps its
		/// on-screen spot once detached. Calling again for a thumbnail already dragged does
		/// nothing.
		/// </summary>
		public void StartDrag(Thumbnail thumbnail)
		{
			if (thumbnail.Dragged) return;
			// Flags the next tick to visit every dragged item once.
			this.dragStarted = true;
			Board d = thumbnail.Board;
			Vector3 v = thumbnail.Position;
			Vector4 a = Vector3.Transform(v, d.WorldMatrix);
			Thumbnail w = thumbnail;
			float x = a.X;
			float y = a.Y;
			w.Position = new Vector3(x, y, a.Z);
			Thumbnail c = thumbnail;
			Vector3 e = c.Rotation;
			Board f = thumbnail.Board;
			c.Rotation = e + f.Rotation;
			Thumbnail g = thumbnail;
			g.SetWorldMatrix();
			thumbnail.Dragged = true;
			DraggedItems.Add(ref thumbnail);
			this.dragTimer.Start();
		}
		/// <summary>
		/// Reverses StartDrag's conversion back into board-local space, then lets the board lay out
		/// its thumbnails again. The timer stops only when nothing is left in the drag.
		/// </summary>
		public void StopDrag(Thumbnail thumbnail)
		{
			if (thumbnail.Dragged)
			{
				Board b = thumbnail.Board;
				Vector3 e = thumbnail.Position;
				// The inverse board matrix undoes the transform StartDrag applied.
				Vector4 d = Vector3.Transform(e, Matrix.Invert(b.WorldMatrix));
				Thumbnail f = thumbnail;
				float g = d.X;
				float h = d.Y;
				float i = d.Z;
				f.Position = new Vector3(g, h, i);
				Thumbnail j = thumbnail;
				Vector3 k = j.Rotation;
				Thumbnail l = thumbnail;
				Board m = l.Board;
				j.Rotation = k - m.Rotation;
				thumbnail.SetWorldMatrix();
				thumbnail.Dragged = false;
				ReferencedThumbnailCollection o = this.DraggedItems;
				int n = o.GetThumbnailIndex(ref thumbnail);
				if (n != -1) this.DraggedItems.Remove(ref thumbnail);
				Thumbnail p = thumbnail;
				Board q = p.Board;
				q.Thumbnails.Reposition();
			}
			ReferencedThumbnailCollection r = this.DraggedItems;
			if (r.Count == 0) this.dragTimer.Stop();
		}
		public void StopDrag()
		{
			while (DraggedItems.Count > 0) StopDrag(DraggedItems[0]);
		}
		/// <summary>
		/// Per tick, moves each dragged thumbnail 20% of the way toward its slot around the cursor,
		/// eases rotation and scale, and fades alpha. Only the first raysCount (at most 10) items
		/// fan out; the rest are hidden.
		/// </summary>
		private void DragThumbnails(object O, EventArgs dsc)
		{
			if (DraggedItems.Count <= 0) return;
			Camera w = this.CurrentCamera;
			int raysCount = 10;
			if (raysCount > DraggedItems.Count) raysCount = DraggedItems.Count;
			// Right after StartDrag every dragged item is visited once, so items past the first
			// ten get their alpha zeroed; later ticks visit only the visible ones.
			int raysReverseCount = dragStarted ? DraggedItems.Count : raysCount;
			dragStarted = false;
			// The full circle is split among the fanned items, e.g. 4 items gives PI/2 between
			// neighbours.
			float baseAngle = (float)Math.PI * 2 / raysCount;
			Matrix view = w.ViewMatrix;
			for (int i = 0; i < raysReverseCount; i++)
			{
				if (i >= DraggedItems.Count) continue;
				Thumbnail current = DraggedItems[i];
				Board board = current.Board;
				Vector3 pos = current.Position;
				Vector3 pos2 = pos;
				SlimDX.Viewport viewport = this.device.Viewport;
				Matrix projection = w.ProjectionMatrix;
				Matrix world = view;
				Matrix worldMatrix = Matrix.Identity;
				pos2 = Vector3.Project(pos2, viewport, projection, world, worldMatrix);
				if (DraggedItems.Count == 1)
				{
					pos2.X = this.mouseX;
					pos2.Y = this.mouseY;
				}
				else
				{
					// Items sit on a 100-pixel circle around the cursor, starting straight up and
					// going clockwise in screen space.
					pos2.X = mouseX + (float)Math.Sin(baseAngle * i) * 100;
					pos2.Y = mouseY - (float)Math.Cos(baseAngle * i) * 100;
				}
				// A tiny per-item depth step keeps the fanned thumbnails from sharing a depth.
				if (Boards.Focused) pos2.Z = 0.9f + i * 0.0001f;
				pos2 = Vector3.Unproject(pos2, this.device.Viewport, w.ProjectionMatrix, view, Matrix.Identity);
				if (!Boards.Focused)
				{
					Vector3 mrc = w.PositionItem.Position;
					// Without a focused board, depth is set in world space just in front of the
					// camera, each item 0.1 further back.
					pos2.Z = mrc.Z - 10 - i * 0.1f;
				}
				if (i >= raysCount)
				{
					current.Alpha = 0;
					continue;
				}
				Thumbnail replace = current;
				Vector3 last = current.Position;
				Vector3 mrd = pos2;
				Vector3 first = current.Position;
				// Easing by 0.2 per tick closes 20% of the remaining gap, so a thumbnail trails
				// the cursor instead of jumping.
				Vector3 pos3 = last + (mrd - first) * 0.2f;
				replace.Position = pos3;
				Vector3 rotationDiff = Boards.Focused ? Boards.FocusedBoard.Rotation : new Vector3();
				float angle = baseAngle * i;
				rotationDiff.Z = angle;
				Thumbnail replace2 = current;
				Vector3 last2 = current.Rotation;
				Vector3 mrd2 = rotationDiff;
				Vector3 first2 = current.Rotation;
				Vector3 rot = last2 + (mrd2 - first2) * 0.2f;
				replace2.Rotation = rot;
				Thumbnail replace3 = current;
				Thumbnail replace4 = current;
				// Target alpha falls linearly with index, e.g. 4 items gives 255, 191, 127, 63 for
				// i = 0..3.
				short alpha = (short)(255 - 255f / DraggedItems.Count * i);
				if (alpha < 0) alpha = 0;
				// Alpha moves 10% of the way to its target per tick; the short cast truncates, so
				// gaps under 10 stop closing.
				replace3.Alpha = (short)(replace4.Alpha + (short)((alpha - current.Alpha) * 0.1f));
				Thumbnail replace5 = current;
				Thumbnail replace6 = current;
				Thumbnail replace7 = current;
				float mr = 1f * current.AspectRatio.Width;
				float mr2 = 1f;
				Thumbnail mrc2 = current;
				System.Drawing.SizeF mrc3 = mrc2.AspectRatio;
				Vector3 complex = new Vector3(mr, mr2 * mrc3.Height, 0.04f);
				Thumbnail mrc4 = current;
				Vector3 first3 = mrc4.Scale;
				Vector3 amount = (complex - first3) * 0.1f;
				Vector3 scale = replace6.Scale + amount;
				replace5.Scale = scale;
				replace7.SetWorldMatrix();
			}
			UpdateScene();
		}
		public void EnterFullScreen()
		{
			this.EnterFullScreen(this);
		}
	}
}
