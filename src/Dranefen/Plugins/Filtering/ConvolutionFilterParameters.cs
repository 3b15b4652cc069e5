/*
 * Holds a convolution matrix for filter parameters and, each time the matrix is assigned, records
 * which of its cells are non-zero for internal callers. Matching indices fill the front of a
 * full-size array and a separate count says how many of them are valid.
 */
using Dranefen.General;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	public abstract class ConvolutionFilterParameters : FilterParameters
	{
		private ConvolutionMatrix matrix;
		private int[] nonZeroIndices;
		private int nonZeroCount;

		/// <summary>
		/// Leaves the matrix default and the index array null, so the internal getters give null
		/// and 0 until Matrix is set.
		/// </summary>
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

		private void BuildNonZeroIndices()
		{
			int count = 0;
			int cell = 0;
			// Sized for every cell; only the first nonZeroCount entries mean anything, and the
			// rest stay 0.
			int[] indices = new int[this.matrix.Width * this.matrix.Height];
			// Columns are walked in the outer loop, so a 2x2 all-non-zero matrix yields the
			// row-major indices 0, 2, 1, 3.
			for (int i = 0; i < this.matrix.Width; i++)
			{
				for (int j = 0; j < this.matrix.Height; j++)
				{
					cell = j * this.matrix.Width + i;
					if (this.matrix.MatrixArray[cell] != 0f)
					{
						indices[count] = cell;
						count++;
					}
				}
			}
			this.nonZeroCount = count;
			this.nonZeroIndices = indices;
		}
	}
}
