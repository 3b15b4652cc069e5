/*
 * Exercises the showroom's boards, thumbnails, formations, focus, picking, dragging, lasso and
 * full screen through Room, a test subclass that gives the control a fixed size and opens its
 * protected input handlers. AddBoard builds boards of placeholder thumbnails, so only their count
 * and layout matter. ScreenOf projects an item's world origin through the current camera to a
 * pixel, so tests can click exactly on a thumbnail or board. Each test builds and disposes its own
 * Room, so no state is shared between tests.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dranefen.Showroom;
using SlimDX;
using Xunit;
using F = Dranefen.Showroom.BoardCollection.FormationTypes;

namespace Dranefen.Tests
{
	public class ShowroomTests
	{
		/// <summary>
		/// An 800x600 showroom with its device, without animation; its mouse handlers are reachable.
		/// </summary>
		class Room : InputShowroom
		{
			public Room()
			{
				// Tests read positions right after each call, so a zero duration makes every
				// placement final at once.
				Size = new Size(800, 600);
				Boards.AnimationDuration = 0;
				// Reading Handle forces the control's window handle to be created in the
				// constructor rather than later.
				IntPtr handle = Handle;
			}

			/// <summary>
			/// Routes "down", "move" and "escape" to their handlers, and any other string, such as
			/// "up", to OnMouseUp; escape ignores the button and point.
			/// </summary>
			public void Mouse(string what, MouseButtons button, Point p)
			{
				MouseEventArgs e = new MouseEventArgs(button, 1, p.X, p.Y, 0);
				if (what == "down") OnMouseDown(e);
				else if (what == "move") OnMouseMove(e);
				else if (what == "escape") OnKeyDown(new KeyEventArgs(Keys.Escape));
				else OnMouseUp(e);
			}

			public Point ScreenOf(Thumbnail t)
			{
				// A dragged thumbnail carries its own world matrix; otherwise its matrix is local
				// to the board and is combined with the board's world matrix, local first.
				Matrix world = t.Dragged ? t.WorldMatrix : t.WorldMatrix * t.Board.WorldMatrix;
				return ScreenOf(world);
			}

			public Point ScreenOf(Matrix world)
			{
				// Projecting the origin gives the pixel under the item's centre, rounded to the
				// nearest whole pixel.
				Vector3 v = Vector3.Project(new Vector3(), Device.Viewport, CurrentCamera.ProjectionMatrix, CurrentCamera.ViewMatrix, world);
				return new Point((int)Math.Round(v.X), (int)Math.Round(v.Y));
			}
		}

		static Board AddBoard(Room room, int thumbnails)
		{
			Board board = new Board(room);
			// The paths name no real files; each thumbnail is added, and the whole board is laid
			// out once before it joins the room.
			for (int i = 0; i < thumbnails; i++) board.Thumbnails.Add(new Thumbnail(board.Thumbnails, "/nonexistent/" + i + ".jpg"), false, false, -1, false);
			board.Thumbnails.RepositionWithoutAnimation();
			room.Boards.Add(board);
			return board;
		}

		[Fact]
		public void BoardLoadedFromFolderHoldsOneThumbnailPerImageInLevels()
		{
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			using (Bitmap bitmap = new Bitmap(40, 20))
			{
				// 23 bitmaps of 40x20 give an aspect ratio of 1 to 0.5, and the alternating .png
				// and .PNG extensions check that the pattern match ignores case.
				for (int i = 0; i < 23; i++) bitmap.Save(Path.Combine(dir, "img" + i.ToString("00") + (i % 2 == 0 ? ".png" : ".PNG")), ImageFormat.Png);
			}
			// A file matching neither pattern must not become a thumbnail.
			File.WriteAllText(Path.Combine(dir, "notes.txt"), "no image");
			using (Room room = new Room())
			{
				Board board = new Board(room);
				board.Thumbnails.LoadFromFileList(dir, new[] { "*.png", "*.jpg" });
				room.Boards.Add(board);
				Assert.Equal(23, board.Thumbnails.Count);
				Assert.Equal(new SizeF(1, 0.5f), board.Thumbnails[0].AspectRatio);
				// At the default size a level holds 20 thumbnails, so 23 images need levels 0 and
				// 1.
				Assert.Equal(20, board.Columns * board.Rows);
				Assert.Equal(1, board.MaxThumbnailsLevel);
				board.NextThumbnailLevel();
				// Level 1 shows the last 23 - 20 = 3 thumbnails, and thumbnail 0 belongs to level
				// 0, so it is out of the scene.
				Assert.Equal(3, InScene(board));
				Assert.False(board.Thumbnails[0].InScene);
				// Smaller thumbnails: all fit one level, so the level falls back to 0.
				board.ThumbnailWidth = board.ThumbnailHeight = 0.3f;
				board.Thumbnails.RepositionWithoutAnimation();
				Assert.Equal(0, board.ThumbnailsLevel);
				Assert.Equal(23, InScene(board));
			}
		}

		static int InScene(Board board)
		{
			int n = 0;
			foreach (Thumbnail t in board.Thumbnails) if (t.InScene) n++;
			return n;
		}

		/// <summary>
		/// A level holds 20 thumbnails: 21 gives levels 0 and 1 with one on the last page, and 20
		/// fits exactly on level 0.
		/// </summary>
		[Theory]
		[InlineData(0, 0, 0)]
		[InlineData(20, 0, 20)]
		[InlineData(21, 1, 1)]
		[InlineData(40, 1, 20)]
		[InlineData(41, 2, 1)]
		public void LevelArithmeticAtTheLastPage(int count, int maxLevel, int onLastPage)
		{
			using (Room room = new Room())
			{
				Board board = AddBoard(room, count);
				// Asks for a level far past the end and then steps forward; the board is expected
				// to end on its last level.
				board.SetThumbnailsLevel(99);
				board.NextThumbnailLevel();
				Assert.Equal(maxLevel, board.ThumbnailsLevel);
				Assert.Equal(maxLevel, board.MaxThumbnailsLevel);
				Assert.Equal(onLastPage, InScene(board));
			}
		}

		/// <summary>
		/// needed is the fewest boards a formation accepts; circular formations shift which board
		/// is at the front when rotated.
		/// </summary>
		[Theory]
		[InlineData(F.CylindricGrid, 1, false)]
		[InlineData(F.Colosseum, 3, true)]
		[InlineData(F.HorizontalWheel, 3, true)]
		[InlineData(F.VerticalWheel, 3, true)]
		[InlineData(F.Discs, 1, false)]
		[InlineData(F.Carousel, 2, true)]
		public void EachFormationPlacesTheBoardsAndTurns(F formation, int needed, bool circular)
		{
			using (Room room = new Room())
			{
				LayoutEngine engine = room.Boards.GetLayoutEngine(formation);
				// Adds one board fewer than needed; with needed = 1 the loop adds none, and an
				// empty room still cannot lay out.
				for (int i = 0; i < needed - 1; i++) AddBoard(room, 0);
				Assert.False(engine.CanLayout);
				for (int i = needed - 1; i < 5; i++) AddBoard(room, 0);
				Assert.True(engine.CanLayout);
				Assert.Equal(circular, engine.Circular);
				room.Boards.Formation = formation;
				Assert.Same(engine, room.Boards.CurrentLayoutEngine);
				// Every board must get a place distinct from the first board's.
				for (int i = 1; i < 5; i++) Assert.NotEqual(room.Boards[0].Position, room.Boards[i].Position);
				Board second = room.Boards[1];
				Vector3 front = room.Boards[0].Position;
				// In a circular formation the former second board moves into the front slot;
				// otherwise the order stays as it was, and the front position is unchanged either
				// way.
				room.Boards.RotateFormation(1);
				Assert.Equal(circular ? second : room.Boards[0], room.Boards[0]);
				Assert.Equal(front, room.Boards[0].Position);
			}
		}

		[Theory]
		[InlineData(BoardCollection.FocusTypes.BringToCamera)]
		[InlineData(BoardCollection.FocusTypes.MoveCamera)]
		public void FocusingABoardCentresItAndUnfocusingRestoresTheFormation(BoardCollection.FocusTypes type)
		{
			using (Room room = new Room())
			{
				AddBoard(room, 0);
				Board board = AddBoard(room, 0);
				Vector3 place = board.Position;
				room.Boards.FocusType = type;
				board.Focus();
				Assert.Same(board, room.Boards.FocusedBoard);
				Point centre = room.ScreenOf(board.WorldMatrix);
				// The room is 800x600, so a centred board projects to within a pixel of (400, 300)
				// with either focus type.
				Assert.InRange(centre.X, 399, 401);
				Assert.InRange(centre.Y, 299, 301);
				room.Boards.UnFocus();
				Assert.False(room.Boards.Focused);
				// Unfocusing returns the board to its place in the formation.
				Assert.Equal(place, board.Position);
			}
		}

		[Fact]
		public void CameraOffsetsAndBoardStatesAreSavedAndRestored()
		{
			using (Room room = new Room())
			{
				Vector3 a = new Vector3(1, 2, 3), b = new Vector3(4, 5, 6);
				room.Boards.SetCameraOffsets(a, b, a, b, a, b);
				Vector3 c1, c2, c3, c4, c5, c6;
				// Per the assertion, only the first of the six offsets is reset to zero.
				room.Boards.ResetFormationCameraOffset(false);
				room.Boards.GetCameraOffsets(out c1, out c2, out c3, out c4, out c5, out c6);
				Assert.Equal(new[] { new Vector3(), b, a, b, a, b }, new[] { c1, c2, c3, c4, c5, c6 });

				// 45 thumbnails span levels 0, 1 and 2, so level 2 is valid to save.
				Board board = AddBoard(room, 45);
				board.Identifier = "/photos";
				board.SetThumbnailsLevel(2);
				string[] saved = room.Boards.SaveBoardsState();
				// Prepends a record for "/gone" ahead of the saved state before loading it all
				// back.
				room.Boards.LoadBoardsState(new[] { "/gone", "1", "0.6", "0.6", "0.04" }.Concat(saved).ToArray());
				// The handler asks to drop only the "/gone" record, so cleaning must leave exactly
				// what was saved.
				room.BoardStateChanged += (s, e) => e.Remove = e.Identifier == "/gone";
				room.Boards.CleanBoardsState();
				Assert.Equal(saved, room.Boards.SaveBoardsState());
				Board again = new Board(room);
				again.Identifier = "/photos";
				for (int i = 0; i < 45; i++) again.Thumbnails.Add(new Thumbnail(again.Thumbnails, "/x/" + i), false, false, -1, false);
				room.Boards.Add(again);
				// A new board with the same identifier and enough thumbnails picks up the saved
				// level when it is added.
				Assert.Equal(2, again.ThumbnailsLevel);
			}
		}

		[Fact]
		public void PickingFindsTheThumbnailTheBoardOrNothingAndOpensTheRightMenu()
		{
			using (Room room = new Room())
			{
				Board board = AddBoard(room, 8);
				board.Focus();
				Thumbnail thumbnail = board.Thumbnails[6];
				MouseEventArgs at = new MouseEventArgs(MouseButtons.Right, 1, room.ScreenOf(thumbnail).X, room.ScreenOf(thumbnail).Y, 0);
				Assert.Same(thumbnail, room.Pick(at).Item);
				// (400, 40) lies on the focused board but on no thumbnail, and (5, 300) near the
				// left edge lies on nothing.
				Assert.Same(board, room.Pick(new MouseEventArgs(MouseButtons.None, 0, 400, 40, 0)).Item);
				Assert.Null(room.Pick(new MouseEventArgs(MouseButtons.None, 0, 5, 300, 0)).Item);

				room.ThumbnailContextMenu = new ShowroomMenuStrip();
				Item shown = null;
				// Cancelling keeps the menu from opening during the test, yet the clicked item is
				// still expected to be recorded on the menu.
				room.ThumbnailContextMenuShow += (s, e) => { shown = e.Item; e.Cancel = true; };
				Item down = null;
				room.ItemMouseDown += (s, e) => down = e.Item;
				room.Mouse("down", MouseButtons.Right, at.Location);
				Assert.Same(thumbnail, shown);
				Assert.Same(thumbnail, down);
				Assert.Same(thumbnail, room.ThumbnailContextMenu.ClickedItem);
			}
		}

		[Fact]
		public void DraggingSelectedThumbnailsOntoAnotherBoardRaisesTheDrop()
		{
			using (Room room = new Room())
			{
				Board source = AddBoard(room, 3);
				Board destination = AddBoard(room, 0);
				ThumbnailsDropEventArgs drop = null;
				room.ThumbnailsDropped += (s, e) => drop = e;
				Point p = room.ScreenOf(source.Thumbnails[1]);
				// A left press on a thumbnail selects it; moving 20 pixels with the button held
				// starts the drag.
				room.Mouse("down", MouseButtons.Left, p);
				Assert.Equal(1, room.SelectedThumbnails.Count);
				room.Mouse("move", MouseButtons.Left, new Point(p.X + 20, p.Y));
				Assert.True(room.IsDragging);
				Assert.Equal(1, room.DraggedItems.Count);
				// Releasing over the destination board's centre raises the drop with that board
				// and the dragged thumbnail, and ends the drag.
				room.Mouse("up", MouseButtons.Left, room.ScreenOf(destination.WorldMatrix));
				Assert.False(room.IsDragging);
				Assert.Same(destination, drop.DestinationBoard);
				Assert.Same(source.Thumbnails[1], drop.DraggedItems[0]);
				Assert.False(source.Thumbnails[1].Dragged);
			}
		}

		[Fact]
		public void LassoSelectsTheThumbnailsItEncloses()
		{
			using (Room room = new Room())
			{
				Board board = AddBoard(room, 8);
				board.Focus();
				Point third = room.ScreenOf(board.Thumbnails[2]);
				// The press starts on empty space near the top-left, so moving turns into a lasso
				// rather than a drag.
				room.Mouse("down", MouseButtons.Left, new Point(5, 5));
				room.Mouse("move", MouseButtons.Left, new Point(third.X + 5, third.Y + 5));
				Assert.True(room.IsLassoing);
				// A rectangle ending just past thumbnail 2's centre is expected to enclose
				// thumbnails 0 to 2 but not 3.
				Assert.Equal(new[] { true, true, true, false }, board.Thumbnails.Take(4).Select(t => t.Selected));
				room.Mouse("up", MouseButtons.Left, new Point(third.X + 5, third.Y + 5));
				Assert.False(room.IsLassoing);
			}
		}

		[Fact]
		public void FullScreenTakesTheControlAwayAndEscapeBringsItBack()
		{
			using (Form form = new Form())
			using (Room room = new Room())
			{
				form.Controls.Add(room);
				room.EnterFullScreen();
				Assert.True(room.IsFullScreen);
				// Full screen moves the control out of the form; Escape must put it back under the
				// same parent.
				Assert.NotSame(form, room.Parent);
				room.Mouse("escape", MouseButtons.None, Point.Empty);
				Assert.False(room.IsFullScreen);
				Assert.Same(form, room.Parent);
			}
		}

		[Fact]
		public void StopDragReturnsTheThumbnailToItsBoardLocalPlace()
		{
			using (Room room = new Room())
			{
				AddBoard(room, 0);
				Board board = AddBoard(room, 4);
				Thumbnail thumbnail = board.Thumbnails[3];
				Vector3 local = thumbnail.Position;
				// With a non-zero duration, the test still expects StopDrag to restore the local
				// position at once.
				room.Boards.AnimationDuration = 1000;
				room.StartDrag(thumbnail);
				// While dragged, the thumbnail's position is in world space, that is, its local
				// position transformed by the board.
				Vector4 world = Vector3.Transform(local, board.WorldMatrix);
				Assert.Equal(world.X, thumbnail.Position.X, 4);
				room.StopDrag(thumbnail);
				Assert.Equal(0, room.DraggedItems.Count);
				Assert.True((thumbnail.Position - local).Length() < 1e-4f);
			}
		}

		[Fact]
		public void UnprojectInvertsProjectAndInvertInvertsMultiply()
		{
			// Checks the SlimDX projection maths the room relies on: unprojecting a projected
			// point returns it within 1e-3, and Invert(world) * world is close to the identity.
			Viewport viewport = new Viewport(0, 0, 640, 480);
			Matrix projection = Matrix.PerspectiveFovRH(0.8f, 4f / 3, 0.1f, 100f);
			Matrix view = Matrix.LookAtRH(new Vector3(1, 2, 10), new Vector3(0, 0, -5), new Vector3(0, 1, 0));
			Matrix world = Matrix.Scaling(2, 3, 1) * Matrix.RotationYawPitchRoll(0.3f, 0.2f, 0.1f) * Matrix.Translation(1, -1, 4);
			Vector3 point = new Vector3(0.3f, -0.2f, 0.1f);
			Vector3 screen = Vector3.Project(point, viewport, projection, view, world);
			Assert.True((Vector3.Unproject(screen, viewport, projection, view, world) - point).Length() < 1e-3f);
			Matrix identity = Matrix.Invert(world) * world;
			Assert.Equal(1, identity.M11, 4);
			Assert.Equal(0, identity.M41, 4);
			Assert.Equal(Matrix.Identity.M22, identity.M22, 4);
		}
	}
}
