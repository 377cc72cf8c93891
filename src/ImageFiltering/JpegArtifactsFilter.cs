/*
 * Image-processing helpers built on the 2-D FFT and a small convolution. Filter and GetSpectra
 * turn the red channel into a complex matrix, transform it with Fourier2d.FFT2D, and write
 * magnitudes back as grey pixels. GetSpectra shows the log-scaled spectrum, while Filter reweights
 * frequencies by their distance from the spectrum centre and transforms back. FilterLancZos
 * convolves the red channel with a 5×5 mask from LancZos, and GetNoiseBmp draws an 8-pixel red and
 * white checkerboard.
 */
using System;
using System.Drawing;
using Utils.FourierTransform;

namespace ImageFiltering
{
    public class JpegArtifactsFilter
    {
        public static Bitmap GetNoiseBmp(int width, int height)
        {
            var result = new Bitmap(width, height);

            int blockSize = 8;
            using (var g = Graphics.FromImage(result))
            {
                // Integer division skips partial blocks, so a right or bottom strip narrower than
                // 8 pixels keeps the new bitmap's initial pixels.
                for (int i = 0; i < width / blockSize; i++)
                {
                    for (int j = 0; j < height / blockSize; j++)
                    {
                        // Blocks whose column and row indexes sum to an odd number are red and the
                        // rest white, so block (0, 0) is white and block (1, 0) is red.
                        var br = ((i + j) % 2 != 0) ? Brushes.Red : Brushes.White;
                        g.FillRectangle(br, new Rectangle(i * blockSize, j * blockSize, blockSize, blockSize));
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// переводит компоненту RGB изображения в комплексную матрицу
        /// component: 0 - R; 1 - G, 2 - B
        /// с учетом <paramref name="prepareForCenterizedSpectra"/>
        /// </summary>
        protected static Complex[,] ImageToDoubleMatrix(int w, int h, Bitmap image, int component, bool prepareForCenterizedSpectra)
        {
            // Sized from the image, while only the first w by h cells are filled; the other cells
            // keep their default value.
            var matrix = new Complex[image.Width, image.Height];

            for (int i = 0; i < w; i++)
                for (int j = 0; j < h; j++)
                {
                    matrix[i, j].imag = 0;
                    switch (component)
                    {
                        case 0:
                            matrix[i, j].real = image.GetPixel(i, j).R;
                            break;
                        case 1:
                            matrix[i, j].real = image.GetPixel(i, j).G;
                            break;
                        default:
                            matrix[i, j].real = image.GetPixel(i, j).B;
                            break;
                    }
                    // Multiplying pixel (i, j) by (-1)^(i+j) shifts the transform by half its size
                    // in both directions, so the zero-frequency term lands at the centre of the
                    // spectrum instead of at (0, 0).
                    if (prepareForCenterizedSpectra && ((i + j) % 2 > 0))
                    {
                        matrix[i, j].real = -matrix[i, j].real;
                    }
                }

            return matrix;
        }

        /// <summary>
        /// кладёт модули комплексной матрицы обратно в изображение
        /// </summary>
        /// <param name="component">0, 1, 2 - заменить одну компоненту; -1 - записать значение во все компоненты</param>
        protected static void DoubleMatrixToImage(int w, int h, Complex[,] matrix, Bitmap image, int component, bool needNormalizing, bool logarifmicScale)
        {
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {

                    // Only the modulus is written, so the sign pattern added for a centred
                    // spectrum needs no undoing after an inverse transform.
                    double d = Math.Sqrt(matrix[i, j].real * matrix[i, j].real + matrix[i, j].imag * matrix[i, j].imag);

                    if (logarifmicScale)
                    {
                        // Log scale: a magnitude of 9 maps to 1000, and anything above about 0.8
                        // exceeds 255, so with normalising on, such values become 255.
                        d = (1000 * Math.Log10(d + 1));
                    }

                    // Without normalising, a value above 255 reaches Color.FromArgb, which throws
                    // for components outside 0..255.
                    if (needNormalizing)
                    {
                        if (d < 0)
                        {
                            d = 0;
                        }

                        if (d > 255)
                        {
                            d = 255;
                        }
                    }


                    var c = image.GetPixel(i, j);
                    // Component -1 writes a grey pixel; 0 replaces red, 1 replaces green, and any
                    // other value replaces blue.
                    switch (component)
                    {
                        case -1:
                            c = Color.FromArgb((int)d, (int)d, (int)d);
                            break;
                        case 0:
                            c = Color.FromArgb((int)d, c.G, c.B);
                            break;
                        case 1:
                            c = Color.FromArgb(c.R, (int)d, c.B);
                            break;
                        default:
                            c = Color.FromArgb(c.R, c.G, (int)d);
                            break;
                    }
                    image.SetPixel(i, j, c);
                }
            }

        }

        /// <summary>
        /// Separable-looking kernel that uses only the larger of x and y. It is 1 at the centre, the
        /// limit of sin(x)/x, and zero elsewhere on either axis.
        /// </summary>
        private static double LancZos(double x, double y)
        {
            // сама функция - колебательная, имеет отрицательные значения

            if (x == 0.0 && y == 0)
            {
                return 1;
            }

            if (x == 0.0 || y == 0)
            {
                return 0;
            }

            x = Math.Max(x, y);
            // numerator - числитель
            double numerator = 2 * Math.Sin(Math.PI * x) * Math.Sin(Math.PI * x / 2);
            // denominator - знаменатель
            double denominator = Math.PI * Math.PI * x * x;

            double result = numerator / denominator;
            return result;
        }

        public static Bitmap FilterLancZos(Bitmap source)
        {
            // Mask entries come from LancZos at integer offsets -2..2. Since sin(π·x) is zero at
            // integers, every off-centre entry is zero or a rounding-sized value, and masksSum is
            // about 1.
            double[,] masks = new double[5, 5];
            double masksSum = 0;
            int x, y;
            // заполнение маски
            for (x = -2; x < 3; x++)
            {
                for (y = -2; y < 3; y++)
                {
                    masks[x + 2, y + 2] = LancZos(x, y);
                    masksSum += masks[x + 2, y + 2];
                }
            }

            var result = new Bitmap(source.Width, source.Height);

            // The outer two pixels on each side are never written and keep the new bitmap's
            // initial pixels, because the 5×5 window would read outside the source there.
            for (int j = 2; j < source.Width - 2; j++)
            {
                for (int k = 2; k < source.Height - 2; k++)
                {
                    Color c;
                    double newR = 0;
                    for (int i = -2; i < 3; i++)
                    {
                        for (int m = -2; m < 3; m++)
                        {
                            Color sourceColor = source.GetPixel(j + i, k + m);

                            newR += sourceColor.R * masks[i + 2, m + 2];
                        }
                    }
                    // Dividing by masksSum keeps the mask's total weight at 1; the value is then
                    // clamped to 0..255 because the kernel can be negative.
                    newR /= masksSum;

                    if (newR < 0)
                    {
                        newR = 0;
                    }

                    if (newR > 255)
                    {
                        newR = 255;
                    }


                    // Only the red channel is kept; green and blue are written as 0.
                    c = Color.FromArgb((int)newR, 0, 0);

                    result.SetPixel(j, k, c);
                }
            }
            return result;
        }

        public static Bitmap Filter(Bitmap source)
        {
            var result = new Bitmap(source.Width, source.Height);
            int w = source.Width;
            int h = source.Height;
            int nx = w;
            int ny = h;

            Complex[,] flCube;
            Complex[,] spectraFilteredCube;

            // получают матрицу Фурье и сунули их в результирующие массивы

            flCube = ImageToDoubleMatrix(w, h, source, 0, true);
            spectraFilteredCube = Fourier2d.FFT2D(flCube, w, h, 1);

            double spectraElem;
            double filterElem;

            double dS = 3;
            double noiseBg = 1;

            // Both centre coordinates come from nx, and the first index y runs along the width,
            // matching the [width, height] layout of the matrix.
            var cx = nx / 2;
            var cy = nx / 2;
            for (int y = 0; y < nx; y++)
            {
                for (int x = 0; x < ny; x++)
                {
                    spectraElem = Math.Sqrt((cx - y) * (cx - y) + (cy - x) * (cy - x));
                    // The weight depends only on the distance r from the centre. r = 0 gives 1, so
                    // the mean is kept. r = 5 gives 1/(1 + 5/16) ≈ 0.76. r = 3 divides by zero to
                    // infinity and gives 0. For r between 0 and 3 the denominator is negative, so
                    // r = 2 gives 1/(1 - 0.4) ≈ 1.67.
                    filterElem = 1 / (1 + spectraElem * noiseBg / (spectraElem * spectraElem - dS * dS));

                    spectraFilteredCube[y, x].real = (spectraFilteredCube[y, x].real * filterElem);
                    spectraFilteredCube[y, x].imag = (spectraFilteredCube[y, x].imag * filterElem);
                }
            }

            // вычисляют обратное фурье - преобразование от полученных данных и складывают их в flCube - результирующий массив
            flCube = Fourier2d.FFT2D(spectraFilteredCube, w, h, -1);
            // The unscaled inverse undoes the forward 1/(w·h) factor; the modulus goes to all
            // three channels, clamped to 0..255, so the result is grey.
            DoubleMatrixToImage(w, h, flCube, result, -1, true, false);

            return result;
        }

        /// <summary>
        /// строит изображение спектра Фурье по красной компоненте
        /// </summary>
        public static Bitmap GetSpectra(Bitmap source, bool centrize)
        {
            var result = new Bitmap(source.Width, source.Height);

            // размеры - по входным данным
            int w = source.Width;
            int h = source.Height;
            int nx = w;
            int ny = h;

            // задали - две матрицы
            Complex[,] flCube;
            Complex[,] spectraCube;

            // With centrize false, the zero frequency stays at the top-left corner.
            flCube = ImageToDoubleMatrix(w, h, source, 0, centrize);

            // получает матрицу Фурье и сунули её в результирующую
            spectraCube = Fourier2d.FFT2D(flCube, w, h, 1);
            // Log scale and clamping lift weak frequencies into the visible range; the modulus is
            // written as grey into every channel.
            DoubleMatrixToImage(nx, ny, spectraCube, result, -1, true, true);

            return result;
        }
    }
}
