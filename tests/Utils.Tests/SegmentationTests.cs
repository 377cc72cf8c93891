/*
 * Runs the full extraction on the three-shapes picture, then checks the merge items, the segments,
 * the red shape's geometry and the progress reported. It then segments a two-colour picture
 * directly and checks where it is split. Near accepts colours whose channel differences add up to
 * less than 15.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Utils.FastGraphs;
using Xunit;

namespace Utils.Tests
{
	public class SegmentationTests
	{
		static bool Near(Color a, Color b)
		{
			return System.Math.Abs(a.R - b.R) + System.Math.Abs(a.G - b.G) + System.Math.Abs(a.B - b.B) < 15;
		}

		[Fact]
		public void Extract_GivesShapesBackgroundAndOneSegmentPerMerge()
		{
			List<int> progress = new List<int>();
			ImageProperties ip = new PropertiesExtractor().Extract(Pictures.ThreeShapes(), progress.Add);

			// Each merge adds two items, one for each child pointing at the new parent.
			int merges = ip.AgregateGraph.Count / 2;
			Assert.Equal(3, merges);
			// Four leaf segments plus one new segment per merge.
			Assert.Equal(4 + merges, ip.Segments.Count);
			foreach (HieraicalStorageItem item in ip.AgregateGraph)
			{
				Assert.NotNull(ip.FindInSegments(item.Id));
				Assert.NotNull(ip.FindInSegments(item.ParentId));
			}
			List<SegmentProterties> leaves = ip.Segments.Cast<SegmentProterties>()
				.Where(s => ip.AgregateGraph.Cast<HieraicalStorageItem>().All(i => i.ParentId != s.Id)).ToList();
			Assert.Equal(4, leaves.Count);
			SegmentProterties red = leaves.Single(s => Near(s.AvgColor, Pictures.Red));
			Assert.Equal(new Rectangle(3, 3, 14, 12), red.Rect);
			Assert.Equal(new Point(9, 8), red.CenterPoint);
			// 52 = 2 × (14 + 12) border steps round the red rectangle.
			Assert.Equal(2 * (14 + 12), red.Path.Count);
			Assert.Single(leaves, s => Near(s.AvgColor, Pictures.Blue));
			Assert.Single(leaves, s => Near(s.AvgColor, Pictures.Green));
			Assert.Single(leaves, s => Near(s.AvgColor, Color.White));
			// Progress runs from 0 to 99.
			Assert.Contains(0, progress);
			Assert.Contains(99, progress);
		}

		[Fact]
		public void DoSegmentation_TwoFlatColours_TwoSegmentsSplitAlongTheEdge()
		{
			Bitmap bmp = Pictures.Shapes(10, 6, 0, (new Rectangle(0, 0, 4, 6), Color.Black));
			Graph graph = Graph.FromImage(bmp, null);
			graph.DoSegmentation();

			// The array is enumerated from x = 0, so the black segment is found first; it holds 4
			// × 6 = 24 pixels.
			List<SegmentInfo> segments = graph.Vertexes.Cast<Vertex>().Select(v => v.ParentSegment).Distinct().ToList();
			Assert.Equal(2, segments.Count);
			for (int x = 0; x < 10; x++)
				for (int y = 0; y < 6; y++)
					Assert.Same(segments[x < 4 ? 0 : 1], graph.Vertexes[x, y].ParentSegment);
			Assert.Equal(24, segments[0].Vertexes.Count);
		}
	}
}
