/*
 * Checks that PaintHelper builds one pen per known colour, then draws the mesh, the graph vertexes
 * sized by radius and the graph edges on a small white bitmap. Single pixels are read after each
 * call.
 */
using System;
using System.Drawing;
using System.Linq;
using Utils.GraphStructures;
using Utils.Paint;
using Xunit;

namespace Utils.Tests
{
	public class PaintHelperTests
	{
		[Fact]
		public void PaintHelper_DrawsMeshVertexesAndScaledEdges()
		{
			PaintHelper.CreatePens();
			Assert.Equal(Enum.GetValues(typeof(KnownColor)).Length, PaintHelper.pens.Length);
			// The paint methods pick a pen at random: make every pen the same.
			PaintHelper.pens = Enumerable.Repeat(new Pen(Color.Navy), 170).ToArray();

			Bitmap bmp = new Bitmap(40, 40);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				PaintHelper.PaintMesh(10, 30, g);
				// Points on the lines x = 20 or y = 10 turn green, while (5, 5) stays white.
				Assert.Equal(Color.Green.ToArgb(), bmp.GetPixel(5, 10).ToArgb());
				Assert.Equal(Color.Green.ToArgb(), bmp.GetPixel(20, 25).ToArgb());
				Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(5, 5).ToArgb());

				g.Clear(Color.White);
				FastGraph graph = new FastGraph();
				Vertex big = new Vertex(new Point(6, 1));
				big.radius = 3;
				graph.AddEdge(new Edge(new Vertex(new Point(1, 8)), new Vertex(new Point(3, 8)), 1));
				graph.AddEdge(new Edge(new Vertex(new Point(1, 1)), big, 1));
				PaintHelper.PaintGraph(graph, g, Brushes.Black);
				Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(1, 8).ToArgb());
				// The vertex with radius 3 at (6, 1) reaches (5, 0); (2, 8) lies between two
				// vertexes and stays white, so this call fills only vertexes.
				Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(5, 0).ToArgb());
				Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(2, 8).ToArgb());

				PaintHelper.PaintGraphEdges(graph, g);
				Assert.Equal(Color.Navy.ToArgb(), bmp.GetPixel(8, 32).ToArgb());
				PaintHelper.PaintGraph(graph, g);
				// Without a brush, vertexes take a pen's colour, here navy.
				Assert.Equal(Color.Navy.ToArgb(), bmp.GetPixel(1, 8).ToArgb());
			}
		}
	}
}
