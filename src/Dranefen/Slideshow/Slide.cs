/*
 * Describes one slide: an image path, display and transition times, caption text with font,
 * colour, position and optional shadow, and tween type and force for the start and end. The image
 * and the caption each get three keyframes (start, middle, end), filled in by
 * SetImageTransitionType and SetTextTransitionType. Both of those route through one preset table
 * in SetTransitionType. The keyframe fields have no initializer, so they stay null until the
 * matching setter has run.
 */
namespace Dranefen.Slideshow
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Dranefen.General;
    using Dranefen.General.Tween;
    using Animation;

	public sealed class Slide
	{
		// === ************ ===
		// === Internal vars ===
		// === ************ ===

		internal TransitionState imageStart;
		internal TransitionState imageMiddle;
		internal TransitionState imageEnd;

		/// <summary>
		/// The caption has its own keyframe triple, apart from the image's, so the caption and the
		/// image can use different presets.
		/// </summary>
		internal TransitionState textStart;
		internal TransitionState textMiddle;
		internal TransitionState textEnd;

		// === ************** ===
		// === Backing fields === 
		// === ************** ===

        string _image_path;
		/// <summary>
		/// Display duration; unlike TransitionTime, this setter accepts any value, including zero
		/// or negative.
		/// </summary>
		int _time = 1000;
		int _transition_time = 1000;
		string _text = string.Empty;
		Color _font_color = Color.White;
        Font _font = Control.DefaultFont;
		PointF _text_relative_pos = new PointF(0,0);
        bool _shadowed = true;
        /// <summary>
        /// The shadow defaults to black at alpha 100 of 255, drawn at an offset of (1, 1).
        /// </summary>
        Color _shadowColor = Color.FromArgb(100, Color.Black);
        Point _shadowOffset = new Point(1, 1);

		// === ************* ===
		// === Propert Gets  === 
		// === ************* ===

        public Point ShadowOffset { get { return this._shadowOffset; } set { this._shadowOffset = value; } }
        public bool Shadowed { get { return this._shadowed; } set { this._shadowed = value; } }
        public Color ShadowColor { get { return this._shadowColor; } set { this._shadowColor = value; } }

		public int TransitionTime
        {
            get
            {
                return this._transition_time;
            }
            set
            {
                // Zero and negative values are silently ignored, so the time keeps its previous
                // value (1000 by default).
                if (value > 0)
                    this._transition_time = value;
            }
        }

		public int Time { get { return this._time; } set { this._time = value; } }
        public string ImagePath { get { return this._image_path; } set { this._image_path = value; } }
        public PointF TextRelativePosition { get { return this._text_relative_pos; } set { this._text_relative_pos = value; } }
        public Color FontColor { get { return this._font_color; } set { this._font_color = value; } }
        public Font Font { get { return this._font; } set { this._font = value; } }
        public string Text { get { return this._text; } set { this._text = value; } }
		
		/// <summary>
		/// Tween settings for the start and end of the slide; both default to Quad with force 2.
		/// </summary>
		public TweenType StartTweenType = TweenType.Quad; public short StartTweenForce = 2;
		public TweenType EndTweenType = TweenType.Quad; public short EndTweenForce = 2;

		// === ************* ===
		// === Methods       === 
		// === ************* ===

		/// <summary>
		/// Sets start, middle and end transition states to the preset of the specified transition type
		/// </summary>
		private void SetTransitionType( TransitionType transitionType, ref TransitionState transitionInfoStart, ref TransitionState transitionInfoMiddle, ref TransitionState transitionInfoEnd )
		{
			// Random is replaced by a drawn type: the random double is scaled by the number of
			// enum names and truncated to an int, and the draw repeats until the result is neither
			// Random nor None.
			if (transitionType == TransitionType.Random)
				while (transitionType == TransitionType.Random || transitionType == TransitionType.None)
					transitionType = (TransitionType)(int)( Enum.GetNames(typeof(TransitionType)).Length * ValueGenerator.GenerateRandomDouble() );

			// Every preset uses the same middle keyframe: no offset, zoom 1, no rotation, fully
			// opaque. Only the start and end keyframes differ.
			switch (transitionType)
			{
				// Appear uses the resting keyframe for all three states, so nothing moves and
				// alpha stays 0xFF throughout.
				case TransitionType.Appear:

					transitionInfoStart = new TransitionState( new PointF(0,0), 1, 0, 0xFF );
					transitionInfoMiddle = new TransitionState( new PointF(0,0), 1, 0, 0xFF );
					transitionInfoEnd = new TransitionState( new PointF(0,0), 1, 0, 0xFF );
		
					break;
				// Geometry stays unchanged while alpha goes 0, then 0xFF, then 0.
				case TransitionType.Fade:

					transitionInfoStart = new TransitionState( new PointF(0, 0), 1, 0, 0 );
					transitionInfoMiddle = new TransitionState( new PointF(0, 0), 1, 0, 0xFF );
					transitionInfoEnd = new TransitionState( new PointF(0, 0), 1, 0, 0 );

					break;
				// Zooms in from 0.75 to 1 while fading in, then zooms out to 1.5 while fading out.
				case TransitionType.FadeAndZoom:

					transitionInfoStart = new TransitionState( new PointF(0,0), 0.75f, 0, 0 );
					transitionInfoMiddle = new TransitionState( new PointF(0,0), 1, 0, 0xFF );
					transitionInfoEnd = new TransitionState( new PointF(0,0), 1.5f, 0, 0 );  

					break;
				// Starts at zoom 5 and angle -0.75, settles to zoom 1 and angle 0, then ends at
				// zoom 5 and angle 0.75, fading in and out around the middle.
				case TransitionType.FadeAndZoomRotate:

					transitionInfoStart = new TransitionState( new PointF(0,0), 5, -0.75f, 0 );
					transitionInfoMiddle = new TransitionState( new PointF(0,0), 1, 0, 0xFF );
					transitionInfoEnd = new TransitionState( new PointF(0,0), 5, 0.75f, 0 );
					
					break;
				// Entrance presets start one unit to one side and end one unit on the opposite
				// side, so the element passes straight through; for example, LeftEntrance goes x
				// -1, then 0, then 1. Start alpha is 0xFF and end alpha is 0.
				case TransitionType.LeftEntrance:

					transitionInfoStart = new TransitionState( new PointF(-1,0), 1, 0, 0xFF );
					transitionInfoMiddle = new TransitionState( new PointF(0,0), 1, 0, 0xFF );
					transitionInfoEnd = new TransitionState( new PointF(1,0), 1, 0, 0 ); 
		
					break;
				case TransitionType.RightEntrance:

					transitionInfoStart = new TransitionState( new PointF(1,0), 1, 0, 0xFF );
					transitionInfoMiddle = new TransitionState( new PointF(0,0), 1, 0, 0xFF );
					transitionInfoEnd = new TransitionState( new PointF(-1,0), 1, 0, 0 ); 
					
					break;
				// Door presets return to the side they came from: LeftDoor goes x -1, then 0, then
				// -1, fading to 0 only at the end.
				case TransitionType.LeftDoor:

					transitionInfoStart = new TransitionState( new PointF(-1,0), 1, 0, 0xFF ); 
					transitionInfoMiddle = new TransitionState( new PointF(0,0), 1, 0, 0xFF );
					transitionInfoEnd = new TransitionState( new PointF(-1,0), 1, 0, 0 ); 
		
					break;
				case TransitionType.RightDoor:
				
					transitionInfoStart = new TransitionState( new PointF(1,0), 1, 0, 0xFF );
					transitionInfoMiddle = new TransitionState( new PointF(0,0), 1, 0, 0xFF );
					transitionInfoEnd = new TransitionState( new PointF(1,0), 1, 0, 0 );
					
					break;
				// The same entrance pattern on the y axis: TopEntrance goes y -1, then 0, then 1.
				case TransitionType.TopEntrance:

					transitionInfoStart = new TransitionState( new PointF(0,-1), 1, 0, 0xFF );
					transitionInfoMiddle = new TransitionState( new PointF(0,0), 1, 0, 0xFF );
					transitionInfoEnd = new TransitionState( new PointF(0,1), 1, 0, 0 ); 
		
					break;
				case TransitionType.BottomEntrance:

					transitionInfoStart = new TransitionState( new PointF(0,1), 1, 0, 0xFF );
					transitionInfoMiddle = new TransitionState( new PointF(0,0), 1, 0, 0xFF );
					transitionInfoEnd = new TransitionState( new PointF(0,-1), 1, 0, 0 ); 
					
					break;
				// The same door pattern on the y axis: TopDoor goes y -1, then 0, then -1.
				case TransitionType.TopDoor:

					transitionInfoStart = new TransitionState( new PointF(0,-1), 1, 0, 0xFF ); 
					transitionInfoMiddle = new TransitionState( new PointF(0,0), 1, 0, 0xFF );
					transitionInfoEnd = new TransitionState( new PointF(0,-1), 1, 0, 0 ); 
		
					break;
				case TransitionType.BottomDoor:

					transitionInfoStart = new TransitionState( new PointF(0,1), 1, 0, 0xFF );
					transitionInfoMiddle = new TransitionState( new PointF(0,0), 1, 0, 0xFF ); 
					transitionInfoEnd = new TransitionState( new PointF(0,1), 1, 0, 0 ); 
					
					break;
				// Reached by any type without a case, including None when it is passed in
				// directly. The message is the type's name followed by text decoded from the
				// base64 literal.
				default:
					throw new Exception(transitionType.ToString() + TextCodec.DecodeBase64("IABuAG8AdAAgAGkAbQBwAGwAZQBtAGUAbgB0AGUAZAAuAA=="));
			}
		}

        public void SetImageTransitionType(TransitionType transitionType)
        {
            // The image keyframe fields are passed by ref, so the new TransitionState objects from
            // the preset replace whatever those fields held.
            SetTransitionType(transitionType, ref this.imageStart, ref this.imageMiddle, ref this.imageEnd);
        }


		public void SetTextTransitionType( TransitionType transitionType )
		{
			// Writes the same presets into the caption fields instead; each call makes its own
			// Random draw, so the image and the caption may end up with different types.
			this.SetTransitionType( transitionType, ref this.textStart, ref this.textMiddle, ref this.textEnd );
		}
	}
}
