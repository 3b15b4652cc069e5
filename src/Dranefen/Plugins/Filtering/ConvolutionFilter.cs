using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Base of the filters that apply a convolution kernel; the kernel is given by the
	/// ConvolutionFilterParameters and applied by the processor handed to the constructor.
	/// </summary>
	public abstract class ConvolutionFilter : FilteringPluginBase
	{
		private readonly ConvolutionProcessor processor;

		protected ConvolutionFilter(ConvolutionProcessor processor)
		{
			this.processor = processor;
		}

		/// <summary>
		/// The kernel reads the neighbours of each pixel, so it reads them from an unchanged copy.
		/// </summary>
		public override bool RequiresSourceCopy
		{
			get
			{
				return true;
			}
		}

		public override void Process(Surface source, Surface target, FilterParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData)
		{
			this.processor.Process(source, target, (ConvolutionFilterParameters)parameters, processArgs, partData);
		}
	}
}
