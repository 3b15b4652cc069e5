namespace Dranefen.PluginsInterface.Filtering
{
	/// <summary>
	/// The base of the plug-ins that filter the pixels of a surface. A filter processor calls
	/// PreProcess once, Process once for each thread's part, and PostProcess once.
	/// </summary>
	public abstract class FilteringPluginBase : PluginBase
	{
		/// <summary>
		/// Gets the kind of the filter.
		/// </summary>
		public abstract FilterTypes Type { get; }

		/// <summary>
		/// Gets the category the filter is listed under.
		/// </summary>
		public abstract string Category { get; }

		/// <summary>
		/// Gets whether the filter reads an unchanged copy of the target surface as its source.
		/// Default is false: the source handed to the filter is then null.
		/// </summary>
		public virtual bool RequiresSourceCopy
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the parameters the filter previews with; null unless the filter names some.
		/// </summary>
		public virtual FilterParameters PreviewParameters
		{
			get { return null; }
		}

		/// <summary>
		/// Gets the parameters used when none are given; the preview parameters unless the filter
		/// names others.
		/// </summary>
		public virtual FilterParameters DefaultParameters
		{
			get { return PreviewParameters; }
		}

		/// <summary>
		/// Gets the kind of image the filter is previewed on.
		/// </summary>
		public virtual PreviewImageTypes PreviewImageType
		{
			get { return PreviewImageTypes.Image32bppArgb; }
		}

		/// <summary>
		/// Creates the control that edits the filter's parameters.
		/// </summary>
		/// <returns>The settings editor.</returns>
		public abstract FilterSettingsEditor CreateSettingsDialog();

		/// <summary>
		/// Prepares the filtering, before any part is processed.
		/// </summary>
		/// <param name="source">The unchanged copy of the target, or null.</param>
		/// <param name="target">The filtered surface.</param>
		/// <param name="parameters">The filter's parameters.</param>
		/// <param name="processArgs">The process arguments.</param>
		public virtual void PreProcess(Surface source, Surface target, FilterParameters parameters, ProcessArguments processArgs)
		{
		}

		/// <summary>
		/// Filters the rows of one part of the processed rectangles.
		/// </summary>
		/// <param name="source">The unchanged copy of the target, or null.</param>
		/// <param name="target">The filtered surface.</param>
		/// <param name="parameters">The filter's parameters.</param>
		/// <param name="processArgs">The process arguments.</param>
		/// <param name="partData">The rows to process and the progress of the part.</param>
		public abstract void Process(Surface source, Surface target, FilterParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData);

		/// <summary>
		/// Finishes the filtering, after every part is processed.
		/// </summary>
		/// <param name="source">The unchanged copy of the target, or null.</param>
		/// <param name="target">The filtered surface.</param>
		/// <param name="parameters">The filter's parameters.</param>
		/// <param name="processArgs">The process arguments.</param>
		public virtual void PostProcess(Surface source, Surface target, FilterParameters parameters, ProcessArguments processArgs)
		{
		}
	}
}
