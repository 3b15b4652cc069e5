/*
 * Keeps slides in a CollectionBase list. After each Add, Remove and Clear, it tells the owning
 * stage by calling OnSlideCountChanged with the stage as sender.
 */
namespace Dranefen.Slideshow
{
	using System;
	using System.Collections;

	/// <summary>
	/// Strong-typed classed collection, where every item of type Slide
	/// </summary>
	public sealed class SlideCollection : CollectionBase
	{
        SlideshowStage m_stage = null;
		/// <summary>
		/// The stage must be non-null by the time Add, Remove or Clear runs, since each of them
		/// calls into it.
		/// </summary>
		public SlideCollection(SlideshowStage stage)
		{
            m_stage = stage;
		}

		/// <summary>
		/// Replacing an item through the indexer does not notify the stage; the count is unchanged.
		/// </summary>
		public Slide this[int index] { get { return List[index] as Slide; } set { List[index] = value; } }
		
		public int Add( Slide slide ) 
        {
            int index = List.Add(slide);
            m_stage.OnSlideCountChanged(m_stage, EventArgs.Empty);
            return index;
        }
         
        public void Remove( Slide slide ) 
        { 
            List.Remove(slide);
            // The notification comes after the list change, so the stage sees the new count.
            m_stage.OnSlideCountChanged(m_stage, EventArgs.Empty);
        }

		public int IndexOf( Slide slide ) { return List.IndexOf(slide); }

        public void Clear()
        {
            List.Clear();
            m_stage.OnSlideCountChanged(m_stage, EventArgs.Empty);
        }
	}
}
