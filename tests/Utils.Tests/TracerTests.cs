/*
 * Traces the border of white blocks on a black mask and thins the result; Block lists every point
 * of a rectangle. Each path unit runs between an unset pixel P1 and a set pixel P2.
 */
using System.Drawing;
using System.Linq;
using Utils.Tracer;
using Xunit;

namespace Utils.Tests
{
	public class TracerTests
	{
		/// <summary>
		/// White pixels on black; the tracer sees white as set.
		/// </summary>
		static Bitmap Mask(int width, int height, params Point[] white)
		{
			Bitmap bmp = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bmp))
				g.Clear(Color.Black);
			foreach (Point p in white)
				bmp.SetPixel(p.X, p.Y, Color.White);
			return bmp;
		}

		static Point[] Block(int x, int y, int w, int h)
		{
			return (from px in Enumerable.Range(x, w) from py in Enumerable.Range(y, h) select new Point(px, py)).ToArray();
		}

		[Fact]
		public void GetPath_TracesTheBorderAndThinPathKeepsTheCorners()
		{
			InputTraceInfo info = new InputTraceInfo(Mask(7, 6, Block(1, 1, 4, 3)));
			Path path = SimplePathFinder.Default.GetPath(info);

			// 14 = 2 × (4 + 3) units round the 4×3 block.
			Assert.Equal(2 * (4 + 3), path.Count);
			foreach (BorderInfo bi in path.GetUnits())
			{
				Assert.False(info[bi.P1]);
				Assert.True(info[bi.P2]);
			}

			// Thinning leaves only the corners, whose starting points are listed in path order.
			Path thin = PathThinner.ThinPath(path, 1);
			Assert.Equal(new[] { new Point(0, 1), new Point(5, 1), new Point(3, 4), new Point(0, 2) },
				thin.GetUnits().Select(bi => bi.P1));
		}

		[Fact]
		public void GetPath_FollowsANotchAndGivesNullWithoutBorder()
		{
			Point[] notched = Block(1, 1, 4, 4).Where(p => p != new Point(2, 1)).ToArray();
			Path path = SimplePathFinder.Default.GetPath(new InputTraceInfo(Mask(6, 6, notched)));
			// The notch in the top edge adds two units to the 16 round the 4×4 block.
			Assert.Equal(16 + 2, path.Count);

			// A mask with no set pixel has no border, so the result is null.
			Assert.Null(SimplePathFinder.Default.GetPath(new InputTraceInfo(Mask(5, 5))));
		}
	}
}
