/*
 * Computes 2-D discrete Fourier transforms by running a radix-2 1-D FFT over every row of the
 * input and then over every column of that result. FFT2D copies the input into an nx-by-ny grid,
 * zero-filling cells that lie outside the source array, and FFT does the per-vector work on a copy
 * of its argument. dir selects the transform: 1 uses negative-angle twiddles and divides by the
 * length, while any other value uses positive angles with no scaling. For square power-of-two
 * sizes, a dir 1 pass followed by a -1 pass gives back the input.
 */
using System;

namespace Utils.FourierTransform
{
    public class Fourier2d
    {
        public static Complex[,] FFT2D(Complex[,] c, int nx, int ny, int dir)
        {
            int i, j;
            Complex[,] c2 = new Complex[nx, ny];
            // Number of radix-2 stages, truncated; when nx is not a power of two, only the first
            // 2^m entries of each vector are transformed and the rest pass through as copied.
            int m = (int)Math.Log(nx, 2);
            Complex[] temp = new Complex[nx];

            // 1D-FFT on the rows
            for (j = 0; j < ny; j++)
            {
                for (i = 0; i < nx; i++)
                {
                    // Cells past the source array's upper bounds read as zero, which pads a
                    // smaller input up to nx by ny.
                    temp[i] = (i <= c.GetUpperBound(0) && j <= c.GetUpperBound(1)) ? c[i, j] : new Complex(0, 0);
                }
                temp = FFT(dir, m, temp);
                for (i = 0; i < nx; i++)
                {
                    c2[i, j] = temp[i];
                }
            }

            // 1D-FFT on the columns
            for (i = 0; i < nx; i++)
            {
                // The column pass reuses the nx-length buffer and the m derived from nx.
                for (j = 0; j < ny; j++)
                {
                    temp[j] = c2[i, j];
                }
                temp = FFT(dir, m, temp);
                for (j = 0; j < ny; j++)
                {
                    c2[i, j] = temp[j];
                }
            }

            return c2;
        }

        public static Complex[] FFT(int dir, int m, Complex[] xyp)
        {
            long i, k, n1, n2, n4, la, lb, lc;
            double xr, xn2, yr, yn2, yr1, xr1, cc, ss, xold;

            // The transform works on a copy of the array, so the returned array and the argument
            // are different arrays.
            Complex[] x = (Complex[])xyp.Clone();
            n2 = 1;
            for (i = 0; i < m; i++)
            {
                n2 *= 2;
            }
            n4 = n2 >> 1;
            n1 = 0;
            // Bit-reversal reordering: n1 tracks the bit-reversed value of i, and swapping only
            // when i < n1 exchanges each pair once. For n2 = 8, index 1 swaps with 4 and index 3
            // with 6.
            for (i = 0; i < n2 - 1; i++)
            {
                if (i < n1)
                {
                    xn2 = x[i].real;
                    yn2 = x[i].imag;
                    x[i].real = x[n1].real;
                    x[i].imag = x[n1].imag;
                    x[n1].real = xn2;
                    x[n1].imag = yn2;
                }
                k = n4;
                while (k <= n1)
                {
                    n1 -= k;
                    k >>= 1;
                }
                n1 += k;
            }

            // (xr, yr) is the rotation step between successive twiddles. It starts at -1 and has
            // its angle halved at the end of each stage, so the stage with la = 2 steps by a
            // quarter turn, (0, -1) for dir 1.
            xr = -1;
            yr = 0;
            lb = 1;
            for (k = 0; k < m; k++)
            {
                la = lb;
                lb = lb << 1;
                xr1 = 1;
                yr1 = 0;
                for (n1 = 0; n1 < la; n1++)
                {
                    for (i = n1; i < n2; i += lb)
                    {
                        // Butterfly: the lower element is multiplied by the twiddle (xr1, yr1)
                        // into (ss, cc), then subtracted from and added to the upper one. For m =
                        // 1, [1, 1] becomes [2, 0] before scaling.
                        lc = i + la;
                        ss = xr1 * x[lc].real - yr1 * x[lc].imag;
                        cc = xr1 * x[lc].imag + yr1 * x[lc].real;
                        x[lc].real = x[i].real - ss;
                        x[lc].imag = x[i].imag - cc;
                        x[i].real += ss;
                        x[i].imag += cc;
                    }
                    xold = xr1 * xr - yr1 * yr;
                    yr1 = xr1 * yr + yr1 * xr;
                    xr1 = xold;
                }
                // Half-angle update: cos becomes sqrt((1 + cos) / 2) and sin becomes sqrt((1 -
                // cos) / 2), with the sine negated for dir 1 so its twiddles turn the other way.
                yr = Math.Sqrt((1 - xr) / 2);
                if (dir == 1)
                {
                    yr = -yr;
                }
                xr = Math.Sqrt((1 + xr) / 2);
            }
            // Only the dir 1 transform divides by the length; for m = 1, the [2, 0] above becomes
            // [1, 0].
            if (dir == 1)
            {
                for (i = 0; i < n2; i++)
                {
                    x[i].real /= n2;
                    x[i].imag /= n2;
                }
            }

            return x;
        }
    }
}
