using System.Drawing;

namespace Dranefen.PluginsInterface.Filtering
{
	/// <summary>
	/// The arguments of one filtering operation: the processed rectangles and the number of threads.
	/// </summary>
	public sealed class ProcessArguments
	{
		/// <summary>
		/// The processed rectangles.
		/// </summary>
		private Rectangle[] m_Bounds;

		/// <summary>
		/// The number of threads processing the rectangles.
		/// </summary>
		private int m_TotalThreads;

		/// <summary>
		/// Constructs a new instance of ProcessArguments class.
		/// </summary>
		/// <param name="bounds">The processed rectangles.</param>
		/// <param name="totalThreads">The number of threads processing the rectangles.</param>
		public ProcessArguments(Rectangle[] bounds, int totalThreads)
		{
			m_Bounds = bounds;
			m_TotalThreads = totalThreads;
		}

		/// <summary>
		/// Gets the processed rectangles.
		/// </summary>
		public Rectangle[] Bounds
		{
			get { return m_Bounds; }
		}

		/// <summary>
		/// Gets the number of threads processing the rectangles.
		/// </summary>
		public int TotalThreads
		{
			get { return m_TotalThreads; }
		}
	}
}
