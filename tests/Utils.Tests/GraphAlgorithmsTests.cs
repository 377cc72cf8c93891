/*
 * Checks the graph algorithms on small inputs: the pixel graph built from a picture, the two
 * colour distances, segmentation and clustering of a two-colour picture, Kruskal's spanning tree,
 * border graphs, border tracing with colours, the Fourier border transform and the graph
 * containers. V makes a vertex at a point so that graphs can be built by hand. The two-colour
 * picture has a 2×10 black strip and a 4×10 grey strip.
 */
using System.Collections;
using System.Drawing;
using System.Linq;
using Utils.GraphAlgorithms;
using Utils.GraphStructures;
using Xunit;
using GA = Utils.GraphAlgorithms.GraphAlgorithms;

namespace Utils.Tests
{
	public class GraphAlgorithmsTests
	{
		// The colours are 4800 = 16 × 300 apart, and the 28 edges between them let the
		// threshold climb all 16 stages.
		static readonly Bitmap twoColours = Pictures.Shapes(6, 10, 0,
			(new Rectangle(0, 0, 2, 10), Color.Black), (new Rectangle(2, 0, 4, 10), Color.FromArgb(40, 40, 40)));

		static Vertex V(int x, int y)
		{
			return new Vertex(new Point(x, y));
		}

		[Fact]
		public void CreateGraphFromImage_LinksEachPixelToItsEarlierNeighbours()
		{
			Bitmap bmp = new Bitmap(3, 2);
			bmp.SetPixel(0, 0, Color.FromArgb(10, 20, 30));
			// Only (0, 0) is coloured; the other pixels keep the bitmap's default colour.
			FastGraph graph = GA.CreateGraphFromImage(bmp);

			Assert.Equal(6, graph.FV.Count);
			// 11 edges: 4 horizontal, 3 vertical and 2 in each diagonal direction.
			Assert.Equal(4 + 3 + 2 + 2, graph.FE.Count);
			// The edge from (1, 0) leads back to its earlier neighbour (0, 0) and weighs the
			// distance between their colours.
			Edge e = graph.FE.Cast<Edge>().Single(x => x.V1.Point == new Point(1, 0));
			Assert.Equal(new Point(0, 0), e.V2.Point);
			Assert.Equal(GA.Distance(Color.FromArgb(10, 20, 30), Color.FromArgb(0, 0, 0)), e.Weight);
			// Channel differences 3, 4 and 0 give 3² + 4² = 25 with Distance and 3 + 4 = 7 with
			// Distance_fast.
			Assert.Equal(25, GA.Distance(Color.FromArgb(10, 20, 30), Color.FromArgb(13, 24, 30)));
			Assert.Equal(7, GA.Distance_fast(Color.FromArgb(10, 20, 30), Color.FromArgb(13, 24, 30)));
		}

		[Fact]
		public void GetSegmentation_GivesOneRegionAColour()
		{
			// The 2×10 black strip gives 20 pixels and the 4×10 grey strip 40, one region each.
			ICollection regions = GA.GetSegmentation(GA.CreateGraphFromImage(twoColours), twoColours.Size);
			Assert.Equal(new[] { 20, 40 }, regions.Cast<FastGraph>().Select(g => g.FV.Count).OrderBy(c => c));
		}

		[Fact]
		public void GetClusterization_JoinsTheRegionsInALaterStage()
		{
			ICollection clusters = GA.GetClusterization(GA.CreateGraphFromImage(twoColours), twoColours.Size, 4);
			// The two regions join only in the last stage, leaving a single cluster whose children
			// are those regions.
			FastGraph top = (FastGraph)Assert.Single(clusters.Cast<object>());
			Assert.Equal(16, top.TreshValue);
			Assert.Equal(new[] { 20, 40 }, top.ChildGraphs.Cast<FastGraph>().Select(g => g.FV.Count).OrderBy(c => c));

			// With an empty edge list the core returns null, not an empty result.
			Assert.Null(GA.GetClusterizationCore(new GraphStoreHelper(1, 1), new ArrayList(), 60));
		}

		[Fact]
		public void MinimumSpanningTree_Kruskal_DropsTheHeaviestEdgeOfATriangle()
		{
			Graph g = new Graph();
			Vertex a = V(0, 0), b = V(1, 0), c = V(0, 1);
			g.AddEdge(new Edge(a, b, 1));
			g.AddEdge(new Edge(b, c, 2));
			g.AddEdge(new Edge(a, c, 3));

			Graph mst = GA.MinimumSpanningTree_Kruskal(g);
			// In the triangle, the weight-3 edge would close a cycle and is left out, while all
			// three vertexes stay.
			Assert.Equal(new[] { 1, 2 }, mst.E.Values.Cast<Edge>().Select(e => e.Weight).OrderBy(w => w));
			Assert.Equal(3, mst.V.Count);
			// The input graph's edges are used up by the call.
			Assert.Empty(g.E);

			// The third edge joins two trees whose vertexes are all in the result already.
			Graph square = new Graph();
			Vertex d = V(1, 1);
			square.AddEdge(new Edge(a, b, 1));
			square.AddEdge(new Edge(c, d, 2));
			square.AddEdge(new Edge(b, d, 3));
			square.AddEdge(new Edge(a, c, 4));
			// Weight 4 would close the cycle a-b-d-c, so only 1, 2 and 3 remain.
			Assert.Equal(new[] { 1, 2, 3 }, GA.MinimumSpanningTree_Kruskal(square).E.Values.Cast<Edge>().Select(e => e.Weight).OrderBy(w => w));
		}

		[Fact]
		public void FindBorderGraph_KeepsTheEdgesBetweenTheTwoGraphs()
		{
			Vertex a = V(0, 0), b = V(1, 0), c = V(2, 0);
			Graph g1 = new Graph(), g2 = new Graph(), big = new Graph();
			g1.V.Add(a, a);
			g1.V.Add(b, b);
			g2.V.Add(c, c);
			big.AddEdge(new Edge(a, b, 1));
			big.AddEdge(new Edge(b, c, 2));
			big.AddEdge(new Edge(c, a, 3));

			// Only edges with one end in g1 and the other in g2 are kept: b-c and c-a, but not
			// a-b; the result holds all three vertexes.
			Graph border = GA.FindBorderGraph(g1, g2, big);
			Assert.Equal(new[] { 2, 3 }, border.E.Values.Cast<Edge>().Select(e => e.Weight).OrderBy(w => w));
			Assert.Equal(3, border.V.Count);
		}

		[Fact]
		public void GetGraphProperties_FollowsTheBorderOfABlock()
		{
			Graph block = new Graph();
			for (int x = 0; x < 4; x++)
				for (int y = 0; y < 4; y++)
				{
					Vertex v = V(x, y);
					// Each colour encodes its own point, so every border element's colour can be
					// checked against its position.
					v.color = Color.FromArgb(x * 10, y * 10, 0);
					block.V.Add(v, v);
				}

			GraphProperties gp = GA.GetGraphProperties(block, null);
			BorderElement[] border = gp.BorderElements.Cast<BorderElement>().ToArray();
			Assert.True(border.Select(b => b.Point).Distinct().Count() >= 8);
			foreach (BorderElement b in border)
			{
				// A 4×4 block from 0 to 3 has its border only on x or y equal to 0 or 3.
				Assert.True(b.Point.X % 3 == 0 || b.Point.Y % 3 == 0);
				Assert.Equal(Color.FromArgb(b.Point.X * 10, b.Point.Y * 10, 0), b.Color);
			}

			// The two middle pixels of a line are its border; no way leads round from one to the other.
			Graph line = new Graph();
			for (int x = 0; x < 4; x++)
				line.V.Add(V(x, 0), V(x, 0));
			Assert.Empty(GA.GetGraphProperties(line, null).BorderElements);
		}

		[Fact]
		public void Fourier_FirstCoefficientCountsTheVertexesAndPaintsRed()
		{
			ArrayList k = GA.TransformBorderToFourier(new ArrayList { V(0, 0), V(5, 1), V(9, 9) }, 3);
			Assert.Equal(3, k.Count);
			// Three vertexes give three coefficients, and the first one equals the vertex count,
			// 3.
			Assert.Equal(3.0, (double)k[0], 6);

			Bitmap bmp = new Bitmap(2, 2);
			GA.TransformFourierToBitmap(new ArrayList { 5000.0 }, bmp);
			Assert.Equal(Color.FromArgb(100, 50, 50), bmp.GetPixel(1, 1));
			GA.TransformFourierToBitmap(new ArrayList { -5000.0 }, bmp);
			Assert.Equal(Color.FromArgb(0, 50, 50), bmp.GetPixel(1, 1));
		}

		[Fact]
		public void Containers_ShareVertexesPurgeAndFindChildren()
		{
			Graph g = new Graph();
			Edge first = new Edge(V(0, 0), V(1, 0), 1);
			Edge second = new Edge(V(0, 0), V(0, 1), 1);
			g.AddEdge(first);
			g.AddEdge(second);
			// Graph.AddEdge reuses the vertex already stored at (0, 0) for the second edge, so
			// only 3 vertexes remain.
			Assert.Same(first.V1, second.V1);
			Assert.Equal(3, g.V.Count);

			FastGraph fg = new FastGraph();
			fg.AddEdge(first);
			// FE and FV skip an object already present, but a new vertex at an existing point is
			// added, giving 2 edges and 4 vertexes.
			fg.AddEdge(first);
			fg.AddEdge(new Edge(V(1, 0), V(2, 0), 1));
			Assert.Equal(2, fg.FE.Count);
			Assert.Equal(4, fg.FV.Count);
			// After Purge, FV and FE are empty and V and E hold the content, with the two vertexes
			// at (1, 0) counted once.
			fg.Purge();
			Assert.Empty(fg.FV);
			Assert.Empty(fg.FE);
			Assert.Equal(3, fg.V.Count);
			Assert.Equal(2, fg.E.Count);

			FastGraph top = new FastGraph(), child = new FastGraph(), grandChild = new FastGraph(), other = new FastGraph();
			top.TreshValue = child.TreshValue = grandChild.TreshValue = 2;
			top.ChildGraphs.Add(child);
			child.ChildGraphs.Add(grandChild);
			child.ChildGraphs.Add(other);
			// other differs from grandChild only in TreshValue, yet Contains does not find it; a
			// graph does not contain itself.
			Assert.True(top.Contains(grandChild));
			Assert.False(top.Contains(other));
			Assert.False(top.Contains(top));
			ArrayList flat = new ArrayList();
			top.GetFlatChildrenList(flat);
			// The flat list holds every descendant, parent before child, whatever the threshold.
			Assert.Equal(new[] { child, grandChild, other }, flat.Cast<FastGraph>());
		}
	}
}
