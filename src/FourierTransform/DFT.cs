/*
 * Performs a naive two-dimensional discrete Fourier transform over complex samples stored as [row,
 * column, 0 for real or 1 for imaginary]. Complex is a plain pair with a zero Empty value that
 * Transform does not use. Every output cell sums over every input cell, so the cost grows as
 * P·Q·M·N.
 */
using System;

namespace Utils.FourierTransform
{
	public struct Complex
	{
		public double real;
		public double imag;

		static public Complex empty;

		static Complex()
		{
			empty = new Complex(0, 0);
		}

		public Complex(double real, double imag)
		{
			this.real = real;
			this.imag = imag;
		}

		public static Complex Empty
		{
			get { return empty; }
		}
	}


	public class DFT
	{
		/**
		 * 'dirrection' positive for 'forward' transform otherwise 'backward' transfom
		 * input - [M][N][2] *
		 * output - [P][Q][2]
		 * **/
		public static void Transform(int M, int N, int P, int Q,
			double[, ,] input, out double[, ,] output, int dirrection)
		{
			// The forward transform takes its angle steps from the input size N×M and negates
			// them; any other direction uses the output size Q×P.
			double stepX = (Math.PI * 2) / (dirrection > 0 ? N : Q);
			double stepY = (Math.PI * 2) / (dirrection > 0 ? M : P);
			double k1, k2, k3;
			double MN = M * N;

			output = new double[P, Q, 2];

			for (int i = 0; i < P; i++)
			{
				for (int j = 0; j < Q; j++)
				{
					output[i, j, 0] = 0;
					output[i, j, 1] = 0;

					k1 = stepY * i;
					k2 = stepX * j;
					if (dirrection > 0)
					{
						k1 = -k1;
						k2 = -k2;
					}

					for (int k = 0; k < M; k++)
					{
						for (int l = 0; l < N; l++)
						{
							k3 = k1 * k + k2 * l;
							double sinv = Math.Sin(k3);
							double cosv = Math.Cos(k3);

							// This multiplies the input sample by cos k3 + i sin k3 and adds the
							// complex product.
							output[i, j, 0] += input[k, l, 0] * cosv - input[k, l, 1] * sinv;
							output[i, j, 1] += input[k, l, 0] * sinv + input[k, l, 1] * cosv;
						}
					}
					// Only a negative direction divides by M·N; a zero direction uses the backward
					// angles without that division.
					if (dirrection < 0)
					{
						output[i, j, 0] /= MN;
						output[i, j, 1] /= MN;
					}
				}
			}
		}
	}
}
