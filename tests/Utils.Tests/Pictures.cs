using System;
using System.Drawing;

namespace Utils.Tests
{
	/// <summary>
	/// Pictures the tests draw for themselves.
	/// </summary>
	static class Pictures
	{
		/// <summary>
		/// Flat rectangles on white; every channel is then moved by up to ±noise (fixed seed).
		/// </summary>
		public static Bitmap Shapes(int width, int height, int noise, params (Rectangle rect, Color color)[] shapes)
		{
			Bitmap bmp = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				foreach (var s in shapes)
					using (Brush br = new SolidBrush(s.color))
						g.FillRectangle(br, s.rect);
			}
			Random rnd = new Random(3);
			for (int x = 0; x < width; x++)
				for (int y = 0; y < height; y++)
				{
					Color c = bmp.GetPixel(x, y);
					bmp.SetPixel(x, y, Color.FromArgb(Move(c.R, rnd, noise), Move(c.G, rnd, noise), Move(c.B, rnd, noise)));
				}
			return bmp;
		}

		static int Move(int v, Random rnd, int noise)
		{
			return Math.Max(0, Math.Min(255, v + rnd.Next(-noise, noise + 1)));
		}

		public static readonly Color Red = Color.FromArgb(200, 40, 40);
		public static readonly Color Blue = Color.FromArgb(40, 60, 190);
		public static readonly Color Green = Color.FromArgb(50, 160, 60);

		/// <summary>
		/// Three noisy shapes on white, 40×30.
		/// </summary>
		public static Bitmap ThreeShapes()
		{
			return Shapes(40, 30, 6,
				(new Rectangle(3, 3, 14, 12), Red),
				(new Rectangle(22, 4, 14, 10), Blue),
				(new Rectangle(5, 19, 30, 8), Green));
		}
	}
}
