using System.Drawing;
using System.Xml.Serialization;
using Dranefen.Slideshow;
using SlimDX;
using SlimDX.Direct3D9;

namespace Dranefen.Showroom
{
	/// <summary>
	/// The showroom's settings: its boards and their state, formation, camera and thumbnails, the
	/// tour, the checks before loading and transferring, and the slideshow. Saved with the
	/// application's GlobalConfiguration.
	/// </summary>
	public class ShowroomConfiguration
	{
		public ShowroomConfiguration()
		{
			BoardsFormationTypes = BoardCollection.FormationTypes.CylindricGrid;
			ShowroomBackgroundColor = Color.Black;
			ShowSkyBox = true;
			AnimationDuration = 500;
			ShowroomMultiSampling = MultisampleType.None;
			FitBoardsWidthToScreen = true;
			MaximalBoardRatio = 1.5f;
			ThumbnailSizeTrackbarValue = 120;
			ShowImagePreview = true;
			ImagePreviewSize = 256;
			TwinStatusIconsCorner = ContentAlignment.BottomRight;
			ShowQuickEdit = true;
			AnimateThumbnailsSizeChange = true;
			TourChangeThumbnailsSize = false;
			TourThumbnailsSize = 0.45f;
			TourBoardInterval = 3000;
			TourThumbnailsInterval = 2000;
			AskTransferFiles = true;
			CheckAvailableMemory = true;
			AvailableMemoryLimit = 16 * 1024 * 1024;
			CheckBoardsCount = true;
			BoardsCountLimit = 50;
			SlideshowEngineType = EngineType.Software;
			SlideshowBackgroundColor = Color.Black;
			SlideshowImageFitType = ImageFitType.FitLarger;
			SlideshowWindowWidth = 800;
			SlideshowWindowHeight = 600;
			SlideshowFullScreen = true;
			SlideshowSlideTime = 4000;
			SlideshowSlideTransitionTime = 1000;
			SlideshowImageTransitionType = TransitionType.Fade;
			SlideshowTextTransitionType = TransitionType.Fade;
			SlideshowTextColor = Color.White;
		}

		/// <summary>The saved states of the boards (BoardCollection.SaveBoardsState).</summary>
		public string[] BoardsState { get; set; }

		/// <summary>The boards shown, as pairs of kind (folder or album) and folder path or album index.</summary>
		public string[] LoadedBoards { get; set; }

		[XmlIgnore]
		public BoardCollection.FormationTypes BoardsFormationTypes { get; set; }

		/// <summary>
		/// BoardsFormationTypes by name in the saved XML (Mono's serializer cannot reflect an enum
		/// nested in BoardCollection).
		/// </summary>
		[XmlElement("BoardsFormationTypes")]
		public string BoardsFormationTypesName
		{
			get { return BoardsFormationTypes.ToString(); }
			set { BoardsFormationTypes = (BoardCollection.FormationTypes)System.Enum.Parse(typeof(BoardCollection.FormationTypes), value); }
		}

		/// <summary>The colour the showroom is cleared with.</summary>
		[XmlIgnore]
		public Color ShowroomBackgroundColor { get; set; }

		/// <summary>ShowroomBackgroundColor as ARGB in the saved XML.</summary>
		[XmlElement("ShowroomBackgroundColor")]
		public int ShowroomBackgroundColorArgb
		{
			get { return ShowroomBackgroundColor.ToArgb(); }
			set { ShowroomBackgroundColor = Color.FromArgb(value); }
		}

		public bool ShowSkyBox { get; set; }

		/// <summary>How long board animations last, in milliseconds.</summary>
		public int AnimationDuration { get; set; }

		public MultisampleType ShowroomMultiSampling { get; set; }

		public bool FitBoardsWidthToScreen { get; set; }

		public float MaximalBoardRatio { get; set; }

		public bool CameraSwing { get; set; }

		public Vector3 CylinderCameraPositionOffest { get; set; }

		public Vector3 ColosseumCameraPositionOffest { get; set; }

		public Vector3 HorizontalWheelCameraPositionOffest { get; set; }

		public Vector3 VerticalWheelCameraPositionOffest { get; set; }

		public Vector3 DiscsCameraPositionOffest { get; set; }

		public Vector3 CarouselWheelCameraPositionOffest { get; set; }

		/// <summary>The thumbnail size track bar's value (thumbnail width is the value / 200).</summary>
		public int ThumbnailSizeTrackbarValue { get; set; }

		public bool ShowImagePreview { get; set; }

		public int ImagePreviewSize { get; set; }

		/// <summary>The user's choice of twin status icons on the thumbnails (nothing draws them).</summary>
		public bool DrawTwinStatusIcons { get; set; }

		/// <summary>The thumbnail corner chosen for the twin status icons.</summary>
		public ContentAlignment TwinStatusIconsCorner { get; set; }

		/// <summary>Focusing brings the board to the camera (else the camera moves to it).</summary>
		public bool BringBoardsToCamera { get; set; }

		public bool ShowQuickEdit { get; set; }

		public bool AnimateThumbnailsSizeChange { get; set; }

		/// <summary>The tour sets the thumbnail size to TourThumbnailsSize of the track bar's maximum.</summary>
		public bool TourChangeThumbnailsSize { get; set; }

		public float TourThumbnailsSize { get; set; }

		/// <summary>Milliseconds the tour stays before going to the next board.</summary>
		public int TourBoardInterval { get; set; }

		/// <summary>Milliseconds the tour stays on a page of thumbnails.</summary>
		public int TourThumbnailsInterval { get; set; }

		/// <summary>Copying or moving thumbnails onto a board asks first.</summary>
		public bool AskTransferFiles { get; set; }

		/// <summary>Boards are loaded only while the graphics card has AvailableMemoryLimit bytes of texture memory free.</summary>
		public bool CheckAvailableMemory { get; set; }

		public int AvailableMemoryLimit { get; set; }

		public bool CheckBoardsCount { get; set; }

		public int BoardsCountLimit { get; set; }

		public EngineType SlideshowEngineType { get; set; }

		/// <summary>The slideshow's background.</summary>
		[XmlIgnore]
		public Color SlideshowBackgroundColor { get; set; }

		/// <summary>SlideshowBackgroundColor as ARGB in the saved XML (colours do not serialize).</summary>
		[XmlElement("SlideshowBackgroundColor")]
		public int SlideshowBackgroundColorArgb
		{
			get { return SlideshowBackgroundColor.ToArgb(); }
			set { SlideshowBackgroundColor = Color.FromArgb(value); }
		}

		public ImageFitType SlideshowImageFitType { get; set; }

		public int SlideshowWindowWidth { get; set; }

		public int SlideshowWindowHeight { get; set; }

		public bool SlideshowFullScreen { get; set; }

		/// <summary>Milliseconds each slide shows.</summary>
		public int SlideshowSlideTime { get; set; }

		/// <summary>Milliseconds each slide's transition lasts.</summary>
		public int SlideshowSlideTransitionTime { get; set; }

		public TransitionType SlideshowImageTransitionType { get; set; }

		/// <summary>Each slide shows its image's path.</summary>
		public bool SlideshowShowText { get; set; }

		public TransitionType SlideshowTextTransitionType { get; set; }

		[XmlIgnore]
		public Color SlideshowTextColor { get; set; }

		/// <summary>SlideshowTextColor as ARGB in the saved XML.</summary>
		[XmlElement("SlideshowTextColor")]
		public int SlideshowTextColorArgb
		{
			get { return SlideshowTextColor.ToArgb(); }
			set { SlideshowTextColor = Color.FromArgb(value); }
		}
	}
}
