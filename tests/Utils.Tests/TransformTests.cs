/*
 * Checks the DFT, the FFT and the fast DCT on small arrays whose results can be worked out by
 * hand. In the DFT arrays the last index holds the real and imaginary parts; both transforms use 1
 * for forward and -1 for inverse.
 */
using System;
using System.Linq;
using Utils.FourierTransform;
using Xunit;

namespace Utils.Tests
{
	public class TransformTests
	{
		[Fact]
		public void DFT_ForwardGivesTheSpectrumAndInverseTheInput()
		{
			double[,,] square = new double[2, 2, 2];
			square[0, 0, 0] = 1; square[0, 1, 0] = 2; square[1, 0, 0] = 3; square[1, 1, 0] = 4;
			double[,,] spectrum;
			DFT.Transform(2, 2, 2, 2, square, out spectrum, 1);
			// For 1 2 / 3 4: 1+2+3+4 = 10, (1+3)−(2+4) = −2, (1+2)−(3+4) = −4, and 1−2−3+4 = 0;
			// the forward DFT is not scaled.
			double[] expected = { 10, -2, -4, 0 };
			for (int i = 0; i < 4; i++)
			{
				Assert.Equal(expected[i], spectrum[i / 2, i % 2, 0], 9);
				Assert.Equal(0, spectrum[i / 2, i % 2, 1], 9);
			}

			double[,,] wide = new double[2, 4, 2];
			for (int i = 0; i < 8; i++)
				wide[i / 4, i % 4, 0] = i + 1;
			double[,,] back;
			DFT.Transform(2, 4, 2, 4, wide, out spectrum, 1);
			// Forward then inverse must return the input, so the inverse carries the scaling.
			DFT.Transform(2, 4, 2, 4, spectrum, out back, -1);
			for (int i = 0; i < 8; i++)
			{
				Assert.Equal(i + 1, back[i / 4, i % 4, 0], 9);
				Assert.Equal(0, back[i / 4, i % 4, 1], 9);
			}
		}

		[Fact]
		public void FFT_ForwardUsesTheNegativeExponentAndInverseGivesTheInputBack()
		{
			Complex[] delta = { new Complex(0, 0), new Complex(1, 0), new Complex(0, 0), new Complex(0, 0) };
			Complex[] f = Fourier2d.FFT(1, 2, delta);
			// A delta at index 1 of 4 gives ¼·e^(−2πik/4): 0.25, −0.25i, −0.25, 0.25i.
			double[] re = { 0.25, 0, -0.25, 0 }, im = { 0, -0.25, 0, 0.25 };
			for (int i = 0; i < 4; i++)
			{
				Assert.Equal(re[i], f[i].real, 9);
				Assert.Equal(im[i], f[i].imag, 9);
			}

			Complex[,] c = new Complex[4, 4];
			for (int i = 0; i < 16; i++)
				c[i % 4, i / 4] = new Complex(i * i % 7, i % 3);
			Complex[,] spectrum = Fourier2d.FFT2D(c, 4, 4, 1);
			// The forward 2D FFT is scaled, so its [0, 0] term is the mean of the real inputs.
			Assert.Equal(Enumerable.Range(0, 16).Average(i => i * i % 7), spectrum[0, 0].real, 9);
			Complex[,] back = Fourier2d.FFT2D(spectrum, 4, 4, -1);
			for (int i = 0; i < 16; i++)
			{
				Assert.Equal(c[i % 4, i / 4].real, back[i % 4, i / 4].real, 9);
				Assert.Equal(c[i % 4, i / 4].imag, back[i % 4, i / 4].imag, 9);
			}
		}

		[Fact]
		public void FastDCT_RampGivesDcAndOddCoefficientsOfTheFirstRow()
		{
			float[] data = Enumerable.Range(0, 64).Select(i => (float)(i % 8)).ToArray();
			float[] result = EstimateDCT.FastDCT(data);

			// The DCT works in place.
			Assert.Same(data, result);
			// Every row holds 0..7, summing to 28, so the DC term is 8 × 28 = 224; the ramp is
			// antisymmetric about its middle, so the even terms are 0.
			Assert.Equal(8 * 28, result[0], 3);
			Assert.True(result[1] < -1);
			foreach (int i in new[] { 2, 4, 6 })
				Assert.Equal(0, result[i], 3);
			// The rows are identical, so no coefficient below the first row is nonzero.
			Assert.All(result.Skip(8), v => Assert.True(Math.Abs(v) < 1e-3));
		}
	}
}
