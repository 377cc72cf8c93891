/*
 * Checks the JPEG artifacts filter's noise picture, its spectrum pictures and its two filters,
 * then the histogram helper's binning. Flat gives a square bitmap in a single colour; such a
 * picture has only a zero-frequency term, so every expected spectrum and filter output can be
 * stated exactly.
 */
using System.Drawing;
using System.Linq;
using ImageFiltering;
using Utils.FastGraphs;
using Xunit;

namespace Utils.Tests
{
	public class FilterTests
	{
		static Bitmap Flat(int size, Color color)
		{
			Bitmap bmp = new Bitmap(size, size);
			using (Graphics g = Graphics.FromImage(bmp))
				g.Clear(color);
			return bmp;
		}

		[Fact]
		public void GetNoiseBmp_DrawsARedAndWhiteCheckerboard()
		{
			// Squares are 8 pixels: (8, 0) and (7, 15) fall in red squares, (0, 0) and (15, 15) in
			// white ones, and x = 17 is never drawn, so its alpha stays 0.
			Bitmap bmp = JpegArtifactsFilter.GetNoiseBmp(20, 16);
			Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(0, 0).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(8, 0).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(7, 15).ToArgb());
			Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(15, 15).ToArgb());
			Assert.Equal(0, bmp.GetPixel(17, 0).A);
		}

		[Fact]
		public void GetSpectra_ShowsTheZeroFrequencyInTheCornerOrCentre()
		{
			Bitmap flat = Flat(16, Color.FromArgb(100, 0, 0));
			// Unshifted, the zero frequency sits at (0, 0); shifted, it moves to the centre (8, 8)
			// of the 16-pixel picture, and all other frequencies show black.
			Bitmap corner = JpegArtifactsFilter.GetSpectra(flat, false);
			Assert.Equal(Color.FromArgb(255, 255, 255), corner.GetPixel(0, 0));
			Assert.Equal(Color.FromArgb(0, 0, 0), corner.GetPixel(8, 8));

			Bitmap centre = JpegArtifactsFilter.GetSpectra(flat, true);
			Assert.Equal(Color.FromArgb(255, 255, 255), centre.GetPixel(8, 8));
			Assert.Equal(Color.FromArgb(0, 0, 0), centre.GetPixel(0, 0));
		}

		[Fact]
		public void Filter_WeighsTheSpectrumAndGivesGrey()
		{
			// The red level 100 comes back in all three channels.
			Bitmap result = JpegArtifactsFilter.Filter(Flat(16, Color.FromArgb(100, 0, 0)));
			// The zero frequency at the centre (8, 8) has weight 1 and passes unchanged.
			Assert.All(Enumerable.Range(0, 256), i =>
				Assert.Equal(Color.FromArgb(100, 100, 100), result.GetPixel(i % 16, i / 16)));
		}

		[Fact]
		public void FilterLancZos_KeepsTheRedLevelInsideAndLeavesTheBorder()
		{
			Bitmap result = JpegArtifactsFilter.FilterLancZos(Flat(8, Color.FromArgb(200, 90, 90)));
			// The weights away from the centre are not exactly zero, and the level is truncated.
			Assert.InRange(result.GetPixel(4, 4).R, 199, 200);
			// Green and blue come out 0 even though the input has 90 in each, and the pixel at x =
			// 1 is never written.
			Assert.Equal(0, result.GetPixel(4, 4).G + result.GetPixel(4, 4).B);
			Assert.Equal(0, result.GetPixel(1, 4).A);
		}

		[Fact]
		public void Histogram_CountsValuesInEqualBins()
		{
			// Ten bins over 0..100: 35 falls in bin 3, 0 in bin 0 and the maximum 100 in the last
			// bin; Take(10) compares only the first ten entries.
			HistogramHelper h = new HistogramHelper(10, 100, 0);
			h.Add(35);
			h.Add(100);
			h.Add(0);
			Assert.Equal(new[] { 1, 0, 0, 1, 0, 0, 0, 0, 0, 1 }, h.Histogram.Take(10));

			// With bins one wide, the minimum still goes to the first bin.
			HistogramHelper narrow = new HistogramHelper(10, 10, 0);
			narrow.Add(0);
			Assert.Equal(1, narrow.Histogram[0]);
		}
	}
}
