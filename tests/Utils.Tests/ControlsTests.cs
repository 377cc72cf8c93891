/*
 * Checks the segment tree view, the SVG and XAML exporters, the tree visitors, the segment painter
 * and the image grid control against one extraction of the three-shapes picture. FilledRoot builds
 * a fresh tree from the shared properties on every call, so expanding nodes in one test cannot
 * affect another. AllNodes walks a node and all of its descendants. The exporter tests read the
 * written files back as XML and compare them with the leaves that ExporterBase selects.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Utils.FastGraphs;
using Utils.TreeView;
using XAMLExpot;
using Xunit;

namespace Utils.Tests
{
	public class ControlsTests
	{
		/// <summary>
		/// Extracted once for the class; the tests only read it and build their own trees from it.
		/// </summary>
		static readonly ImageProperties properties = new PropertiesExtractor().Extract(Pictures.ThreeShapes(), null);

		static TreeNode FilledRoot()
		{
			ImagePropertiesTreeView tree = new ImagePropertiesTreeView();
			tree.FillTree(properties);
			// Assert.Single also proves that the filled tree has exactly one top-level node.
			return Assert.Single(tree.Nodes.Cast<TreeNode>());
		}

		static IEnumerable AllNodes(TreeNode node)
		{
			// The node comes before its children, so the walk is pre-order.
			yield return node;
			foreach (TreeNode child in node.Nodes)
				foreach (TreeNode n in AllNodes(child))
					yield return n;
		}

		[Fact]
		public void FillTree_BuildsTheMergeHierarchy()
		{
			TreeNode root = FilledRoot();
			TreeNode[] nodes = AllNodes(root).Cast<TreeNode>().ToArray();

			// One node per segment: together with the Single lookups below, no segment is missing
			// or doubled.
			Assert.Equal(properties.Segments.Count, nodes.Length);
			foreach (HieraicalStorageItem item in properties.AgregateGraph)
			{
				// Each merge item's Id names exactly one node; its Tag is that segment and its
				// parent's text is the item's ParentId.
				TreeNode node = nodes.Single(n => n.Text == item.Id);
				Assert.Same(properties.FindInSegments(item.Id), node.Tag);
				Assert.Equal(item.ParentId, node.Parent.Text);
			}
			// FindRootID gives the Id one level below the top.
			Assert.Same(root, nodes.Single(n => n.Text == properties.FindRootID()).Parent);
		}

		[Fact]
		public void Export_WritesTheExpandedLeavesLargestFirst()
		{
			TreeNode root = FilledRoot();
			// Only expanded leaves are exported, so the whole tree is opened; the three shapes and
			// the background give 4 polygons.
			root.ExpandAll();
			string file = Path.GetTempFileName();

			new SVGExporter().Export(file, root);
			XmlDocument svg = new XmlDocument();
			svg.Load(file);
			XmlNodeList polygons = svg.DocumentElement.ChildNodes;
			Assert.Equal("600", svg.DocumentElement.GetAttribute("width"));
			Assert.Equal(4, polygons.Count);
			ArrayList leaves = ExporterBase.GetSegmentsToExport(root);
			// A segment compared with itself must give 0.
			Assert.Equal(0, new SegmentsComparer().Compare(leaves[1], leaves[1]));
			// Polygons appear in the same order as the leaves: each has the leaf's colour as HTML,
			// one point per path unit and no width attribute.
			for (int i = 0; i < 4; i++)
			{
				SegmentProterties sp = (SegmentProterties)((TreeNode)leaves[i]).Tag;
				XmlElement polygon = (XmlElement)polygons[i];
				Assert.Equal(ColorTranslator.ToHtml(sp.AvgColor), polygon.GetAttribute("fill"));
				Assert.Equal(sp.Path.Count, polygon.GetAttribute("points").Trim().Split(' ').Length);
				Assert.False(polygon.HasAttribute("width"));
			}
			// The first leaf covers the 40×30 rectangle at the origin, which fits the
			// largest-first order.
			Assert.Equal(new Rectangle(0, 0, 40, 30), ((SegmentProterties)((TreeNode)leaves[0]).Tag).Rect);

			// The temp file is overwritten with XAML, whose Polygon Points must match the SVG
			// points string for string and in order.
			new XAMLExporter().Export(file, root);
			XmlDocument xaml = new XmlDocument();
			xaml.Load(file);
			Assert.Equal("Canvas", xaml.DocumentElement.Name);
			XmlElement first = (XmlElement)xaml.DocumentElement.ChildNodes[0];
			Assert.Equal("Polygon", first.Name);
			Assert.Equal(svg.DocumentElement.ChildNodes.Cast<XmlElement>().Select(p => p.GetAttribute("points")),
				xaml.DocumentElement.ChildNodes.Cast<XmlElement>().Select(p => p.GetAttribute("Points")));
			File.Delete(file);
		}

		[Fact]
		public void Visitors_FollowExpandedNodesAndCollectLeaves()
		{
			TreeNode root = FilledRoot();
			// An unexpanded node yields itself; once expanded, it yields its direct children
			// instead.
			Assert.Equal(new[] { root }, ExporterBase.GetExpandedItems(root).Cast<TreeNode>());
			root.Expand();
			Assert.Equal(root.Nodes.Cast<TreeNode>(), ExporterBase.GetExpandedItems(root).Cast<TreeNode>());

			LeafCalculator leaves = new LeafCalculator();
			// By default LeafCalculator lists only nodes without children; with CollectEndNodes
			// off it lists every node, one per segment.
			leaves.Visit(root);
			Assert.Equal(4, leaves.list.Count);
			Assert.All(leaves.list.Cast<TreeNode>(), n => Assert.Empty(n.Nodes));

			LeafCalculator all = new LeafCalculator();
			all.CollectEndNodes = false;
			all.Visit(root);
			Assert.Equal(properties.Segments.Count, all.list.Count);
		}

		[Fact]
		public void PaintSegmentsList_FillsEachSegmentWithItsAverageColour()
		{
			TreeNode root = FilledRoot();
			root.ExpandAll();
			Bitmap bmp = new Bitmap(40, 30);
			using (Graphics g = Graphics.FromImage(bmp))
				PaintResultHelper.PaintSegmentsList(g, ExporterBase.GetSegmentsToExport(root), Point.Empty, 1, 1);

			ArrayList leaves = ExporterBase.GetSegmentsToExport(root);
			Color background = ((SegmentProterties)((TreeNode)leaves[0]).Tag).AvgColor;
			Color red = properties.Segments.Cast<SegmentProterties>().Single(s => s.Rect == new Rectangle(3, 3, 14, 12)).AvgColor;
			// (10, 9) lies inside the red rectangle, which spans x 3..16 and y 3..14.
			Assert.Equal(red.ToArgb(), bmp.GetPixel(10, 9).ToArgb());
			Assert.Equal(background.ToArgb(), bmp.GetPixel(20, 17).ToArgb());
		}

		[Fact]
		public void ImageGrid_PaintsCellsLinesEdgesAndWeights()
		{
			Bitmap source = new Bitmap(3, 2);
			source.SetPixel(0, 0, Color.Blue);
			source.SetPixel(1, 0, Color.Yellow);
			// On a 60×40 control the 3×2 picture gives 20×20 cells; only the first two pixels are
			// coloured.
			ImageGrid grid = new ImageGrid(source);
			grid.Size = new Size(60, 40);
			Bitmap shot = new Bitmap(60, 40);

			grid.DrawToBitmap(shot, new Rectangle(0, 0, 60, 40));
			// (10, 10) and (15, 10) lie in the blue cell, (25, 6) in the yellow one, and x = 20 is
			// the red line between the two cells.
			Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(10, 10).ToArgb());
			Assert.Equal(Color.Yellow.ToArgb(), shot.GetPixel(25, 6).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(20, 5).ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(15, 10).ToArgb());

			// With the graph on, the blue cell's centre turns aqua and the point beside it purple;
			// black appears only once weights are painted.
			grid.EnablePaintGraph = true;
			grid.DrawToBitmap(shot, new Rectangle(0, 0, 60, 40));
			Assert.Equal(Color.MediumPurple.ToArgb(), shot.GetPixel(15, 10).ToArgb());
			Assert.Equal(Color.Aqua.ToArgb(), shot.GetPixel(10, 10).ToArgb());
			Assert.DoesNotContain(Color.Black.ToArgb(), Colours(shot));

			grid.EnablePaintGraph = false;
			grid.EnablePaintGraphWeigths = true;
			grid.DrawToBitmap(shot, new Rectangle(0, 0, 60, 40));
			Assert.Contains(Color.Black.ToArgb(), Colours(shot));
		}

		static int[] Colours(Bitmap bmp)
		{
			// Reads every pixel row by row as ARGB values.
			return Enumerable.Range(0, bmp.Width * bmp.Height)
				.Select(i => bmp.GetPixel(i % bmp.Width, i / bmp.Width).ToArgb()).ToArray();
		}
	}
}
