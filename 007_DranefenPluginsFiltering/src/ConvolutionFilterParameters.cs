using Dranefen.General;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Holds a kernel plus the flat indices of its nonzero weights, rebuilt whenever the kernel is
	/// set.
	/// </summary>
	public abstract class ConvolutionFilterParameters : FilterParameters
	{
		private ConvolutionMatrix matrix;
		private int[] nonZeroIndices;
		private int nonZeroCount;

		public ConvolutionFilterParameters()
		{
		}

		public ConvolutionFilterParameters(ConvolutionMatrix matrix)
		{
			this.matrix = matrix;
			this.BuildNonZeroIndices();
		}

		public ConvolutionMatrix Matrix
		{
			get
			{
				return this.matrix;
			}
			set
			{
				this.matrix = value;
				this.BuildNonZeroIndices();
			}
		}

		internal int[] GetNonZeroIndices()
		{
			return this.nonZeroIndices;
		}

		internal int GetNonZeroCount()
		{
			return this.nonZeroCount;
		}

		/// <summary>
		/// Columns are walked outer and rows inner, so indices come out column by column. The array
		/// has a slot for every cell, but only the first nonZeroCount entries are valid.
		/// </summary>
		private void BuildNonZeroIndices()
		{
			int num = 0;
			int num2 = 0;
			int[] array = new int[this.matrix.Width * this.matrix.Height];
			for (int i = 0; i < this.matrix.Width; i++)
			{
				for (int j = 0; j < this.matrix.Height; j++)
				{
					num2 = j * this.matrix.Width + i;
					if (this.matrix.MatrixArray[num2] != 0f)
					{
						array[num] = num2;
						num++;
					}
				}
			}
			this.nonZeroCount = num;
			this.nonZeroIndices = array;
		}
	}
}
