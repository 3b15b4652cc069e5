using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using Dranefen.General;

namespace Dranefen.ImageIO.ImageSearch
{
	public struct RGBIValue
	{
        public byte Red;
		public byte Green;
		public byte Blue;
		public byte Intensity;
	}
	
	public struct HSBValue
	{
		public short	Hue;
		public byte	Saturation;
		public byte	Brightness;
	}

	public struct ExtendedColor
	{
		public RGBIValue	RGB;	// average rgb of the pixels
		public HSBValue		HSB;	// hsb representaion of the pixels
	}

	/// <summary>
	/// Structure to store length, width, and extended color data for each cell.
	/// </summary>
	public struct Cell : IComparable
	{
        public int Width;
		public int Height;
		public ExtendedColor Dominators;
		public int DominatingHueCount;
		public int AreaHueIndex;

		/// <summary>
		/// Orders by hue alone, so cells of equal hue compare equal whatever their saturation.
		/// </summary>
		public int CompareTo(Object obj)
		{
			Cell cell = (Cell)obj;
			return
				(Dominators.HSB.Hue < cell.Dominators.HSB.Hue) ? -1:
					((Dominators.HSB.Hue == cell.Dominators.HSB.Hue) ? 0: 1);
		}
	}

	/// <summary>
	/// Comparer for the sort of Cell based on Hue.
	/// </summary>
	public class AscendingSortCellByHue : IComparer
	{
		public int Compare(object x, object y)
		{
			Cell cellX = (Cell)x;
			Cell cellY = (Cell)y;

			// Shifting hue by 8 bits lets saturation (0 to 255) break ties only within one hue:
			// hue 10, sat 200 gives 2760, which is below hue 11, sat 0 at 2816.
			int keyX = (cellX.Dominators.HSB.Hue << 8) +
				cellX.Dominators.HSB.Saturation;
			int keyY = (cellY.Dominators.HSB.Hue << 8) +
				cellY.Dominators.HSB.Saturation;

			if (keyX < keyY) 
				return -1;
			else if (keyX > keyY) 
				return 1;
			else
				return 0;
		}
	}

	public class DescendingSortCellByHue : IComparer
	{
		public int Compare(object x, object y)
		{
			Cell cellX = (Cell)x;
			Cell cellY = (Cell)y;

			if (cellX.Dominators.HSB.Hue > cellY.Dominators.HSB.Hue) 
				return -1;
			else if (cellX.Dominators.HSB.Hue < cellY.Dominators.HSB.Hue) 
				return 1;
			else
				return 0;
		}
	}

	/// <summary>
	/// Comparer for the sort of Cell based on Hue Count.
	/// </summary>
	public class AscendingSortCellByHueCount : IComparer
	{
		public int Compare(object x, object y)
		{
			Cell cellX = (Cell)x;
			Cell cellY = (Cell)y;
			
			if (cellX.DominatingHueCount < cellY.DominatingHueCount) 
				return -1;
			else if (cellX.DominatingHueCount > cellY.DominatingHueCount) 
				return 1;
			else
				return 0;
		}
	}

	public class DescendingSortCellByHueCount : IComparer
	{
		public int Compare(object x, object y)
		{
			Cell cellX = (Cell)x;
			Cell cellY = (Cell)y;
			
			if (cellX.DominatingHueCount > cellY.DominatingHueCount) 
				return -1;
			else if (cellX.DominatingHueCount < cellY.DominatingHueCount) 
				return 1;
			else
				return 0;
		}
	}

    /// <summary>
	/// Comparer for the sort of Cell based on Intensity.
	/// </summary>
	public class AscendingSortCellByIntensity : IComparer
	{
		public int Compare(object x, object y)
		{
			Cell cellX = (Cell)x;
			Cell cellY = (Cell)y;
			
			if (cellX.Dominators.RGB.Intensity < cellY.Dominators.RGB.Intensity) 
				return -1;
			else if (cellX.Dominators.RGB.Intensity > cellY.Dominators.RGB.Intensity) 
				return 1;
			else
				return 0;
		}
	}

	public class Signature
	{
        private Cell[] cells = null;
        /// <summary>
        /// Each signature keeps its own grid size, set before CreateSignature; comparisons take
        /// the first signature's.
        /// </summary>
        private byte numOfSignatureRow = 32;
        private byte numOfSignatureColumn = 32;
        private float pixelCheckingRatio = 1.0f;

        /// <summary>
        /// Inclusive upper bounds of the hue bins used by GetHueIndex, applied to hues already
        /// rotated by 50 degrees.
        /// </summary>
        private static short[] hueDivider =
            new short[6] { 100, 120, 220, 240, 340, 360 };

        /// <summary>
        /// Constructors
        /// </summary>
        public Signature() { }

        public Signature(string filename) { CreateSignature(filename); }

        public Signature(Bitmap bitmap) { CreateSignature(bitmap); }

        /// <summary>
		/// Create signature for an image contained in a file
		/// </summary>
		/// <param name="filename">Image to create signature from</param>
		public void CreateSignature( string filename )
		{
			using ( Bitmap bitmap = new Bitmap( filename ) )
				CreateSignature( bitmap );
		}

		/// <summary>
		/// Create signature for Bitmap
		/// </summary>
		/// <param name="bitmap">Bitmap to create signature for</param>
		public void CreateSignature( Bitmap bitmap )
		{
			// 1 compute the dimension of each signature cell.
			int widthOfCell = bitmap.Width / numOfSignatureColumn;
			// Integer division; the leftover pixels go to the last column and row. A width of 100
			// gives cells 3 wide, and the last column spans 93 to 100, so it is 7 wide.
			int heightOfCell = bitmap.Height / numOfSignatureRow;
			int right = 0, bottom = 0, rows = 0, columns = 0;
			this.cells = new Cell[numOfSignatureRow * numOfSignatureColumn];


			// 2 locking the bits in the bitmap into system memory.
			BitmapData bitmapData = bitmap.LockBits( new Rectangle( 0, 0, bitmap.Width, bitmap.Height ), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb );

			// Bounded by both pixel position and row count, so at most 32 by 32 cells are filled.
			for ( int top = 0; top < bitmap.Height && rows < numOfSignatureRow; top += heightOfCell )	// within each row
			{
				columns = 0;
				for ( int left = 0; left < bitmap.Width && columns < numOfSignatureColumn; left += widthOfCell )	// within each column
				{
					if ( left + widthOfCell > bitmap.Width )
						right = bitmap.Width;
					else
						right = left + widthOfCell;

					if ( ( top + heightOfCell ) > bitmap.Height )
						bottom = bitmap.Height;
					else
						bottom = top + heightOfCell;

					// Stretches the final column and row to the image edge so no remainder pixels
					// are skipped.
					if ( columns == numOfSignatureColumn - 1 && right < bitmap.Width ) 
						right = bitmap.Width;

					if ( rows == numOfSignatureRow - 1 )
					{
						if ( bottom < bitmap.Height )
							bottom = bitmap.Height;
					}
					
			        // 3 locking cells and indexing for each cell
                    cells[rows * numOfSignatureColumn + columns] = 
                        ComputeExtendedColor( 
                           bitmapData, 
                           new Point( left, top ),	// start pixel of the cell
						   new Point( right, bottom ) );// end pixel of the cell
        			
					columns++;
				}
				rows++;
			}

			// 4 sort all cells by its dominating hue in Ascending order.
			Array.Sort( cells, new AscendingSortCellByHue() ); 

			// The scan pointer used by ComputeExtendedColor is only valid until this unlock, so
			// all cells must be computed first.
			bitmap.UnlockBits( bitmapData );
			bitmapData = null;
			bitmap = null;
		}

		//---------------------------------------------------------
		// Method ComputeExtendedColor
		//	        
		// Compute the dominant colors of the given cell.
		//--------------------------------------------------------- 
		private unsafe Cell ComputeExtendedColor( BitmapData bitmapData, Point start, Point end )
		{
			int[] redByIntensity = new int[256], greenByIntensity = new int[256], blueByIntensity = new int[256];
			int[] intensityProfile = new int[256],
               hueProfile = new int[360],
               satProfile = new int[256], briProfile = new int[256];
			int totalRed = 0, totalGreen = 0, totalBlue = 0;
			int totalHue = 0, totalSaturation = 0, totalBrightness = 0;
			float hue = 0, sat = 0, bri = 0;
			
			int stride = bitmapData.Stride; // Target image Stride
			
			byte* scan0 = (byte*)bitmapData.Scan0;
			float pixelCheckingStep = 1.0f;
			// The step is 1 / ratio truncated: a ratio of 0.25 samples every 4th pixel in both
			// directions. The ratio must stay at most 1 so the step is at least 1.
			int pixelCheckingInt = (int)(pixelCheckingStep / pixelCheckingRatio);

            for (int y = start.Y; y < end.Y; y += pixelCheckingInt)
            {
                for (int x = start.X; x < end.X; x+=pixelCheckingInt)
                {
                    // Pixel address is row times stride plus x times bytes per pixel, which is 4
                    // for the 32bpp lock above.
                    byte* p = scan0 + (y * stride) + x *
                        (Image.GetPixelFormatSize(bitmapData.PixelFormat) / 8);
                    // A 32bpp ARGB pixel is stored in memory as blue, green, red, alpha.
                    byte red = *(p + 2);
                    byte green = *(p + 1);
                    byte blue = *(p);
                    
                    Imaging.RGBtoHSV(
                        red, green, blue,
                        ref hue, ref sat, ref bri);

                    byte intensity = (byte)Imaging.GetPixelIntensity(red, green, blue);

                    // Colour sums are kept per intensity so the average colour of the dominant
                    // intensity can be recovered later.
                    redByIntensity[intensity] += red;
                    greenByIntensity[intensity] += green;
                    blueByIntensity[intensity] += blue;
                    intensityProfile[intensity]++;
                    // Hue indexes a 360-entry array and sat and bri are scaled by 255, so hue must
                    // lie in 0 to 359 and sat and bri in 0 to 1.
                    hueProfile[(int)hue]++;
                    satProfile[(int)(sat * 255)]++;
                    briProfile[(int)(bri * 255)]++;

                    totalHue += (int)(hue * 360);
                    totalSaturation += (int)(sat * 255);
                    totalBrightness += (int)(bri * 255);

                    totalRed += red;
                    totalGreen += green;
                    totalBlue += blue;
                }
            }

			Cell cell = new Cell();
			cell.Width = end.X - start.X;
			cell.Height = end.Y - start.Y;

			// get the dominant intensity
            byte dominatingIntensity = (byte)this.GetMaxPosition(
               intensityProfile, 0, 255);
            // Average red of the pixels at the dominant intensity: 4 pixels at that intensity with
            // a red sum of 480 give 120.
            cell.Dominators.RGB.Red = (byte)((float)redByIntensity[dominatingIntensity] /
               intensityProfile[dominatingIntensity]);
            cell.Dominators.RGB.Green = (byte)((float)greenByIntensity[dominatingIntensity] /
               intensityProfile[dominatingIntensity]);
            cell.Dominators.RGB.Blue = (byte)((float)blueByIntensity[dominatingIntensity] /
               intensityProfile[dominatingIntensity]);
            cell.Dominators.RGB.Intensity = dominatingIntensity;

            // get the dominant hue
            cell.Dominators.HSB.Hue = 
                (short)this.GetMaxPosition(hueProfile, 0, 359);
            // Counts sampled pixels only, so it shrinks as the sampling step grows.
            cell.DominatingHueCount = hueProfile[cell.Dominators.HSB.Hue];

			// get the dominant saturation
            cell.Dominators.HSB.Saturation = 
                (byte)this.GetMaxPosition(satProfile, 0, 255);

            // get the dominant brightness
            cell.Dominators.HSB.Brightness = 
                (byte)this.GetMaxPosition(briProfile, 0, 255);
			
			return cell;
		}

		/// <summary>
		/// endIndex is inclusive, and the strict comparison keeps the lowest index when counts tie.
		/// </summary>
		private int GetMaxPosition(int[] profile, int startIndex, int endIndex)
		{
			int max = profile[startIndex];
			int position = startIndex;
			
			for (int i = startIndex + 1; i <= endIndex; i++)
			{
				if (profile[i] > max)
				{
					position = i;
					max = profile[i];
				}
			}

			return position;
		}

		//===================================================================
		// Method:		CompareSignature
		//===================================================================
		// Abstract:
		//		Compare the image signatureY with the image signatureX.
		//		Only when both areas contain dominating colors with hue 
		//		difference less than the tolerance and a similar saturation
		//		are they considered to be a match.
		//
		// Remarks:
        //    The MinimumColorThreshold of the settings is set to 0.1;
        //    it decides which areas are included in the calculation.
        //    Note that signatureX is the signature of the original image
        //    and signatureY is the signature of query image.
        //--------------------------------------------------------------------
        public static float CompareSignaturesByHueRuns(Signature signatureX, Signature signatureY, SignatureSettings settings)
		{
            // This also sets the caller's threshold to 0.1 for both the X and the Y checks.
            settings.MinimumColorThreshold = 0.1f;

            int i = 0, j = 0;

			int identicalCells = 0;

			int startColumnX = 0, startColumnY = 0;
			int countCellX = 0, countCellY = 0;
			int areaFound = 0, areaX = 0, areaY = 0;
			int hueFoundX = 0, hueFoundY = 0;
			int hueDiff = 0;

            int satSumX = 0, satSumY = 0;
			float satX = 0, satY = 0;

			bool isAreaFoundX = false, isAreaFoundY = false;

			// iterate through all cells in signatures.
			while ((i < signatureX.Cells.GetLength(0)) || (j < signatureY.Cells.GetLength(0)))
			{
				isAreaFoundX = isAreaFoundY = false;

				// 1 decide an area for a possible match
				while ((i < signatureX.Cells.GetLength(0)) && !isAreaFoundX)
				{
					// to find an area with hue dominancy higher than the minimum.
					satSumX = 0;
					countCellX = 0;
					areaX = 0;
					hueFoundX = signatureX.Cells[i].Dominators.HSB.Hue;
					startColumnX = i;
					// Collects the run of consecutive cells sharing hueFoundX.
					while ((i < signatureX.Cells.GetLength(0)) &&
							(signatureX.Cells[i].Dominators.HSB.Hue == hueFoundX))
					{
						areaX += signatureX.Cells[i].Width * signatureX.Cells[i].Height;
						countCellX += signatureX.Cells[i].DominatingHueCount;
						satSumX += signatureX.Cells[i].Dominators.HSB.Saturation;
						i++;
					}
					
					satX = (float)satSumX / (i - startColumnX);

					// A run is kept only if the share of its area carrying the dominant hue
					// exceeds the threshold: a count of 300 over an area of 2000 gives 0.15, which
					// is kept.
					if ( ( ( (float)countCellX / areaX ) > settings.MinimumColorThreshold ) )
					{
						// Accepted cell counts from both signatures form the denominator of the
						// result.
						areaFound += i-startColumnX;
						isAreaFoundX = true;
					}
					// Else i already stands on the next run.
				}

				while ((j < signatureY.Cells.GetLength(0)) && !isAreaFoundY)
				{
					satSumY = 0;
					countCellY = 0;
					areaY = 0;
					hueFoundY = signatureY.Cells[j].Dominators.HSB.Hue;
					startColumnY = j;

					while ( ( j < signatureY.Cells.GetLength(0) ) && 
							( signatureY.Cells[j].Dominators.HSB.Hue == hueFoundY ) )
					{
						areaY += signatureY.Cells[j].Width * signatureY.Cells[j].Height;
						countCellY += signatureY.Cells[j].DominatingHueCount;

						satSumY += signatureY.Cells[j].Dominators.HSB.Saturation;
						j++;
					}

					satY = (float)satSumY / (j - startColumnY);

					if ( ( (float)countCellY / areaY ) > settings.MinimumColorThreshold )
					{
						areaFound += j - startColumnY;
						isAreaFoundY = true;
					}
					// Else j already stands on the next run.
				}

				if ( isAreaFoundX && isAreaFoundY )
				{
					// 2 compute the difference of Hue
					hueDiff = Math.Abs(hueFoundX - hueFoundY);

					int satDiff = (int)Math.Abs(satX - satY);
			
					// 3 examine the difference
					if (Math.Min(hueDiff, 360 - hueDiff) < settings.HueRange && 
						satDiff < 128)
					{
						// On a match, the cells of both runs count as identical.
						identicalCells += i - startColumnX + j - startColumnY;
					}
				}

				// Both indexes already stand on the next run for a new round of search.
			}
			// If no run passed the threshold, areaFound is 0 and the float division gives NaN
			// instead of throwing.
			return (float)identicalCells/areaFound;
		}

        public static float CompareSignaturesByHueBins(Signature signatureX, Signature signatureY, SignatureSettings settings)
        {
            int count = 0;
            short xHue, yHue;
            int xIndex, yIndex;
            // Both cell arrays must hold at least this many entries.
            int cellCount = signatureX.SignatureColumns * signatureX.SignatureRows;
            int i = 0, j = 0;
            while (i < cellCount && j < cellCount)
            {
                // Rotating by 50 degrees maps hue 330 to 20, which is bin 0, and hue 60 to 110,
                // which is bin 1.
                xHue = (short)((signatureX.Cells[i].Dominators.HSB.Hue + 50) % 360);
                yHue = (short)((signatureY.Cells[j].Dominators.HSB.Hue + 50) % 360);
                xIndex = GetHueIndex(xHue);
                yIndex = GetHueIndex(yHue);
                // Paired cells score 255 minus their saturation gap, and both cursors advance, so
                // each cell is paired at most once.
                if (xIndex == yIndex)
                {
                    count += 255 - Math.Abs(signatureX.Cells[i].Dominators.HSB.Saturation - signatureY.Cells[j].Dominators.HSB.Saturation);
                    ++i;
                    ++j;
                }
                else if ((xHue << 8) + signatureX.Cells[i].Dominators.HSB.Saturation <
                    (yHue << 8) + signatureY.Cells[j].Dominators.HSB.Saturation)
                    ++i;
                else
                    ++j;
            }
            // Normalised by 255 per grid cell, so pairing every cell at equal saturation scores 1.
            return (float)count / (255 * cellCount);
        }

        /// <summary>
        /// Same pairing and scoring as CompareSignaturesByHueBins.
        /// </summary>
        public static float CompareSignaturesByHueBinsStepwise(Signature signatureX, Signature signatureY, SignatureSettings settings)
        {
            int count = 0;
            short xHue, yHue;
            int xIndex, yIndex;
            int xSat, ySat;
            int cellCount = signatureX.SignatureColumns * signatureX.SignatureRows;
            int i = 0, j = 0;
            while (i < cellCount && j < cellCount)
            {
                xHue = (short)((signatureX.Cells[i].Dominators.HSB.Hue + 50) % 360);
                yHue = (short)((signatureY.Cells[j].Dominators.HSB.Hue + 50) % 360);
                xIndex = GetHueIndex(xHue);
                yIndex = GetHueIndex(yHue);
                if (xIndex == yIndex)
                {
                    xSat = signatureX.Cells[i].Dominators.HSB.Saturation;
                    ySat = signatureY.Cells[j].Dominators.HSB.Saturation;

                    int satDiff = Math.Abs(xSat - ySat);
                    count += 255 - satDiff;
                    ++i;
                    ++j;
                }
                else if ((xHue << 8) + signatureX.Cells[i].Dominators.HSB.Saturation <
                    (yHue << 8) + signatureY.Cells[j].Dominators.HSB.Saturation)
                    ++i;
                else
                    ++j;
            }
            return (float)count / (255 * cellCount);
        }

        public static float CompareSignatures(Signature signatureX, Signature signatureY, SignatureSettings settings)
        {
            // One bin per degree, counting cells by dominant hue; hues must lie in 0 to 359.
            long[] histoX = new long[360];
            long[] histoY = new long[360];

            // This is the number of cells in the first signature's grid, not the number of pixels.
            int numOfCells = signatureX.SignatureColumns * signatureX.SignatureRows;
            int i = 0;
            while (i < signatureX.Cells.Length)
            {
                histoX[signatureX.Cells[i].Dominators.HSB.Hue]++;
                i++;
            }
            i = 0;
            while (i < signatureY.Cells.Length)
            {
                histoY[signatureY.Cells[i].Dominators.HSB.Hue]++;
                i++;
            }

            float[] normedHistoX = new float[360];
            float[] normedHistoY = new float[360];
            for (i = 0; i < 360; ++i)
            {
                normedHistoX[i] = (float)histoX[i] / numOfCells;
                normedHistoY[i] = (float)histoY[i] / numOfCells;
            }
            double sum = 0.0f;
            int count = 0;
            for (i = 0; i < 360; ++i)
            {
                // Bins empty in both signatures are left out, so the mean runs over the hues
                // either uses; identical signatures score 1.
                if (normedHistoX[i] == 0.0f && normedHistoY[i] == 0.0f)
                    sum += 0.0f;
                else
                {
                    float min = Math.Min(normedHistoX[i], normedHistoY[i]);
                    // Per-bin overlap as min over max: 3 cells against 6 cells gives 0.5.
                    sum += min / (Math.Max(normedHistoX[i], normedHistoY[i]));
                    ++count;
                }
            }
            return (float)(sum / count);
        }

        // hueDivider[i] stands for the mapped bin : (hueDivider[i-1], hueDivider[i]].
        private static int GetHueIndex(short hue)
        {
            for (int i = 0; i < hueDivider.Length; i++)
            {
                if (hue <= hueDivider[i])
                    return i;
            }
            // Only hues above 360 reach this, and rotated hues are always below 360.
            return -1;
        }

		/// <summary>
		/// Cells in signature.
		/// </summary>
		public Cell[] Cells
		{
			get { return cells; }
			set { cells = value; }
		}

		public byte SignatureRows
		{
			get { return numOfSignatureRow; }
			set { numOfSignatureRow = value; }
		}

		public byte SignatureColumns
		{
			get { return numOfSignatureColumn; }
			set { numOfSignatureColumn = value; }
		}

		/// <summary>
		/// See the sampling-step rule in ComputeExtendedColor; this must be set before
		/// CreateSignature to take effect.
		/// </summary>
		public float PixelCheckingRatio
		{
			get { return pixelCheckingRatio; }
		    set { pixelCheckingRatio = value; }
		}
	}

    public class SignatureSettings
    {
        // the threshold of color (number of pixels) used to
        // filter the noisy in the input signatures
        float matchThreshold = 0.8f;
        float minimumColorThreshold = 0.01f;
        /// <summary>
        /// Defaults used by the parameterless constructor: hue range 30, minimum colour share 0.01,
        /// match threshold 0.8.
        /// </summary>
        byte hueRange = 30;

        public SignatureSettings() { }
        public SignatureSettings(byte hueRange,
           float minimumColorThreshold, float matchThreshold)
        {
            this.hueRange = hueRange;
            this.minimumColorThreshold = minimumColorThreshold;
            this.matchThreshold = matchThreshold;
        }

        public byte HueRange
        {
            get { return hueRange; }
            set { hueRange = value; }
        }
        public float MinimumColorThreshold
        {
            get { return minimumColorThreshold; }
            set { minimumColorThreshold = value; }
        }
        public float MatchThreshold
        {
            get { return matchThreshold; }
            set { matchThreshold = value; }
        }
    }
}
