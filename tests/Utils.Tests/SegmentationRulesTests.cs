/*
 * Checks the rules of one segmentation stage and of the merge aggregator through small subclasses
 * that open protected members. It then runs the whole extraction on a flat picture and on a
 * picture with two touching squares. Stages sets both thresholds before running one stage and
 * records every merge. Agregator builds a small segment of a chosen size and MST weight.
 */
using System.Collections;
using System.Drawing;
using System.Linq;
using Utils.FastGraphs;
using Xunit;

namespace Utils.Tests
{
	public class SegmentationRulesTests
	{
		/// <summary>
		/// Runs stages with chosen thresholds and records the merges.
		/// </summary>
		class Stages : GraphSegmentator
		{
			/// <summary>
			/// Merges in the order they happen; EndStage is the value returned after each merge.
			/// </summary>
			public ArrayList Merges = new ArrayList();
			public bool EndStage;

			public Stages(Graph graph) : base(graph) { }

			public int Run(int start, int t1, int t2)
			{
				// Both thresholds are set before the core stage reads them.
				tresh1 = t1;
				tresh2 = t2;
				return DoSegmentationCore(start);
			}

			protected override bool OnAfterMergeSegments(MergeInfo mi)
			{
				Merges.Add(mi);
				return EndStage;
			}
		}

		[Fact]
		public void Stage_MergesByMstWPlusCostAndReturnsTheNextStart()
		{
			// A row of three pixels: edge A-B weighs 100, edge B-C weighs 400.
			Bitmap bmp = new Bitmap(3, 1);
			bmp.SetPixel(0, 0, Color.FromArgb(0, 0, 0));
			bmp.SetPixel(1, 0, Color.FromArgb(10, 0, 0));
			bmp.SetPixel(2, 0, Color.FromArgb(30, 0, 0));
			// Distances are squared: 10² = 100 between A and B, 20² = 400 between B and C.
			Graph graph = Graph.FromImage(bmp, null);
			Stages s = new Stages(graph);

			// With its own thresholds the stage returns 0 and merges nothing.
			Assert.Equal(0, s.DoSegmentation());
			Assert.Empty(s.Merges);

			// With both thresholds at 100, the 100 edge merges A and B, and the return value 1 is
			// the next edge to process.
			Assert.Equal(1, s.Run(0, 100, 100));
			MergeInfo ab = (MergeInfo)s.Merges[0];
			Assert.Equal(2, ab.Step);
			Assert.Same(ab.MegredLarge, ab.Result);
			Assert.Equal(100, ab.Result.MstW);
			Assert.Same(graph.Vertexes[0, 0].ParentSegment, graph.Vertexes[1, 0].ParentSegment);

			// 400 is above 100 + 200 and above 0 + 200: no merge, and the edges run out.
			Assert.Equal(2, s.Run(1, 400, 200));
			Assert.Single(s.Merges);

			s.EndStage = true;
			// With 300, 400 is no longer above 100 + 300, so C alone joins the AB segment, whose
			// MstW becomes 400.
			Assert.Equal(2, s.Run(1, 400, 300));
			MergeInfo abc = (MergeInfo)s.Merges[1];
			Assert.Single(abc.MegredSmall.Vertexes);
			Assert.Same(ab.Result, abc.Result);
			Assert.Equal(400, abc.Result.MstW);
			Assert.Same(abc.Result, graph.Vertexes[2, 0].ParentSegment);
		}

		class Agregator : GraphAgregator
		{
			public Agregator(SegmentsAgregator sa) : base(new Graph(new Size(1, 1)), 1, sa) { }

			public bool Can(int smallCount, int smallMstW)
			{
				SegmentInfo small = new SegmentInfo();
				for (int i = 0; i < smallCount; i++)
					small.AddVertex(null);
				small.MstW = smallMstW;
				return CanProcessMergeInfo(new MergeInfo(small, new SegmentInfo(), 1));
			}
		}

		[Fact]
		public void CanProcessMergeInfo_NeedsMinimumSizeAndMoreThanTheColourDifference()
		{
			SegmentsAgregator sa = new SegmentsAgregator(new Graph(new Size(1, 1)), 1);
			Agregator ag = new Agregator(sa);
			// The limits lie between 59 and 60 vertexes and between MstW 5 and 6.
			Assert.True(ag.Can(60, 6));
			Assert.False(ag.Can(59, 6));
			Assert.False(ag.Can(60, 5));
		}

		[Fact]
		public void Extract_FlatColoursRecordNoMerge()
		{
			Bitmap bmp = Pictures.Shapes(30, 20, 0, (new Rectangle(2, 2, 12, 12), Pictures.Red));
			ImageProperties ip = new PropertiesExtractor().Extract(bmp, null);
			// A picture of flat colours records neither merges nor segments.
			Assert.Empty(ip.AgregateGraph);
			Assert.Empty(ip.Segments);
		}

		[Fact]
		public void Extract_MergedSegmentTracesBothHalves()
		{
			Bitmap bmp = Pictures.Shapes(40, 25, 6,
				(new Rectangle(5, 5, 15, 15), Color.FromArgb(220, 30, 30)),
				(new Rectangle(20, 5, 15, 15), Color.FromArgb(240, 140, 30)));
			ImageProperties ip = new PropertiesExtractor().Extract(bmp, null);

			SegmentProterties both = ip.Segments.Cast<SegmentProterties>()
				.Single(s => s.Rect == new Rectangle(5, 5, 30, 15));
			// 90 = 2 × (30 + 15), the border of the joined 30×15 rectangle.
			Assert.Equal(90, both.Path.Count);
		}
	}
}
