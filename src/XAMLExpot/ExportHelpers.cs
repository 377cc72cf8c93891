using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Utils.FastGraphs;
using System.Xml;
using System.Drawing;
using System.IO;
using Utils.Tracer;
using System.Globalization;
using System.Collections;
using System.Drawing.Drawing2D;

namespace XAMLExpot
{
	/// <summary>
	/// Represents tree visitor functionality.
	/// </summary>
	public class BaseTreeVisitor
	{
		/// <summary>
		/// Does visit the current node.
		/// </summary>
		/// <param name="node"></param>
		public virtual void DoVisit(TreeNode node)
		{
		}

		/// <summary>
		/// Gets value indicating that we can visit the specified node.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		protected virtual bool CanVisit(TreeNode node)
		{
			return true;
		}

		/// <summary>
		/// Starts visiting on the specified tree.
		/// </summary>
		/// <param name="node"></param>
		public void Visit(TreeNode node)
		{
			// The starting node is always passed to DoVisit. CanVisit is checked only for
			// children, and a refused child's whole subtree is skipped.
			DoVisit(node);
			foreach (TreeNode v in node.Nodes)
			{
				if(CanVisit(v))
					Visit(v);
			}
		}
	}

	/// <summary>
	/// Represents logic of visiting all expanded nodes.
	/// </summary>
    public class ExpandedeCalculator : BaseTreeVisitor
    {
		/// <summary>
		/// All expanded items.
		/// </summary>
        public ArrayList list = new ArrayList();
		/// <summary>
		/// See <see cref="BaseTreeVisitor"/>.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
        protected override bool CanVisit(TreeNode node)
		{
			// Children of an expanded node are visited; a collapsed child stands for its subtree.
			return node.Parent.IsExpanded;
		}

		/// <summary>
		/// See <see cref="BaseTreeVisitor"/>.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
        public override void DoVisit(TreeNode node)
        {
            base.DoVisit(node);
            if (node.Nodes.Count == 0 || !node.IsExpanded)
                list.Add(node);
        }
    }

	/// <summary>
	/// Represents all leaf's calculator logics.
	/// </summary>
    public class LeafCalculator : BaseTreeVisitor
    {
		/// <summary>
		/// All expanded items.
		/// </summary>
        public ArrayList list = new ArrayList();

		private bool collectEndNodes = true;

		/// <summary>
		/// Gets or sets a value indicating that we should collect end nodes.
		/// </summary>
		public bool CollectEndNodes
		{
			get { return collectEndNodes; }
			set { collectEndNodes = value; }
		}

        public override void DoVisit(TreeNode node)
        {
            base.DoVisit(node);
			// With CollectEndNodes off, every visited node is collected; with it on, only
			// childless ones are.
			if(!CollectEndNodes ||
				node.Nodes.Count == 0)
				list.Add(node);
        }
    }

	/// <summary>
	/// Represents treenodes comparor logic. Currently we compare segments
	/// by there <see cref="SegmentProterties.Rect"/>'s weight.
	/// </summary>
    public class SegmentsComparer : IComparer
    {
		#region IComparer Members

		/// <summary>
		/// See <see cref="IComparer"/>.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
        public int Compare(object x, object y)
        {
			TreeNode n1 = x as TreeNode;
			SegmentProterties sp1 = n1.Tag as SegmentProterties;

			TreeNode n2 = y as TreeNode;
			SegmentProterties sp2 = n2.Tag as SegmentProterties;

			// The larger bounding-box area sorts first. Drawn or exported in this order, smaller
			// segments end up over larger ones.
			int s1 = sp1.Rect.Width * sp1.Rect.Height;
			int s2 = sp2.Rect.Width * sp2.Rect.Height;

			if (s1 > s2)
				return -1;
			else if (s1 < s2)
				return 1;
			return 0;
        }

		#endregion
    }

	/// <summary>
	/// Represents logic of the segmentation results painting.
	/// </summary>
    public class PaintResultHelper
    {
		/// <summary>
		/// Paints all segments that are in the specified <paramref name="list"/> to
		/// the specified <paramref name="g"/> graphics canvas.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="list"></param>
		/// <param name="offset"></param>
		/// <param name="scaleX"></param>
		/// <param name="scaleY"></param>
        public static void PaintSegmentsList(Graphics g, ArrayList list,
			Point offset, int scaleX, int scaleY)
        {
            foreach (TreeNode tn in list)
            {
                SegmentProterties sp = tn.Tag as SegmentProterties;

                Point[] pts = new Point[sp.Path.Count];
                byte[] types = new byte[sp.Path.Count];
                int i = 0;
                foreach (BorderInfo bi in sp.Path)
                {
                    Point p = bi.P1;
                    Rectangle r = sp.Rect;
                    // Border points are relative to the segment's bounding rectangle, so they are
                    // shifted by its origin.
                    pts[i] = new Point(r.X + p.X,
                        r.Y + p.Y);
                    // Path point type 0 starts a figure and 1 draws a line to the point. The path
                    // is therefore one polygon through all border points.
                    types[i] = 1;
                    if (i == 0)
                        types[i] = 0;
                    i++;
                }
                // Segments without a border path are not drawn.
                if (pts.Length == 0)
                    continue;

                GraphicsPath path = new GraphicsPath(pts, types);

                if (path.PointCount != pts.Length)
                    throw new Exception("WTF!");
                using (Brush br = new SolidBrush(sp.AvgColor))
                    g.FillPath(br, path);
                path.Dispose();
            }
        }
    }

	/// <summary>
	/// Represents base logic of exporting segmentation
	/// results.
	/// </summary>
	public class ExporterBase
	{
		public void Export(string fileName, TreeNode rootNode)
		{
			// Passing false overwrites an existing file instead of appending to it.
			using (StreamWriter sw = new StreamWriter(fileName, false))
			{
				XmlDocument document = new XmlDocument();
				XmlElement cav = CreateCanvas(document);
				ProcessSegments(cav, document, rootNode);
				document.Save(sw);
			}
		}

		/// <summary>
		/// Creates the root canvas element.
		/// </summary>
		/// <param name="document"></param>
		/// <returns></returns>
		protected virtual XmlElement CreateCanvas(XmlDocument document)
		{
			XmlElement cav = CreateElement("Canvas",
				document, document);
			return cav;
		}

		/// <summary>
		/// Gets expanded items from the specified <paramref name="root"/>.
		/// </summary>
		/// <param name="root"></param>
		/// <returns></returns>
		public static ArrayList GetExpandedItems(TreeNode root)
		{
			ExpandedeCalculator ec = new ExpandedeCalculator();
			ec.Visit(root);
			return ec.list;
		}

		/// <summary>
		/// Gets segments that we should export.
		/// </summary>
		/// <param name="root"></param>
		/// <returns></returns>
		public static ArrayList GetSegmentsToExport(TreeNode root)
		{
			ArrayList list = GetExpandedItems(root);
			// The list is sorted by area, largest first. Smaller polygons therefore come later in
			// the file and are painted over larger ones.
			list.Sort(new SegmentsComparer());
			return list;
		}

		/// <summary>
		/// Processes all segment that are in the <paramref name="root"/>
		/// and add them to the <paramref name="canvas"/>.
		/// </summary>
		/// <param name="canvas"></param>
		/// <param name="document"></param>
		/// <param name="root"></param>
		protected virtual void ProcessSegments(XmlElement canvas, XmlDocument document,
			TreeNode root)
		{
			ArrayList list = GetSegmentsToExport(root);
			for (int i = 0; i < list.Count; i++)
			{
				TreeNode t = list[i] as TreeNode;
				SegmentProterties sp = t.Tag as SegmentProterties;
				string ptsString = GetPointsString(sp);

				// An empty points string means the segment has no border path, and no element is
				// written for it.
				if (ptsString != string.Empty)
				{
					CreateSegmentElement(canvas, document, sp, ptsString);
				}
			}
		}

		/// <summary>
		/// Creates the element that representes the specified segment.
		/// </summary>
		/// <param name="canvas"></param>
		/// <param name="document"></param>
		/// <param name="sp">The segment for that we should create element.</param>
		/// <param name="text">The points collection.</param>
		protected virtual void CreateSegmentElement(XmlElement canvas,
			XmlDocument document, SegmentProterties sp, string text)
		{
		}

		/// <summary>
		/// Gets a string that contains a points string.
		/// </summary>
		/// <param name="sp"></param>
		/// <returns></returns>
		protected static string GetPointsString(SegmentProterties sp)
		{
			StringBuilder sb = new StringBuilder();
			Point[] pts = new Point[sp.Path.Count];
			int i = 0;
			foreach (BorderInfo bi in sp.Path)
			{
				Point p = bi.P1;
				Rectangle r = sp.Rect;
				pts[i] = new Point(r.X + p.X,
					r.Y + p.Y);
				i++;
			}
			if (pts.Length == 0)
				return sb.ToString();

			for (int j = 0; j < sp.Path.Count; j++)
			{
				PointF p = pts[j];
				// Invariant culture keeps the text independent of machine number settings. Points
				// come out as " x,y" pairs, for example " 12,5 13,5".
				sb.Append(" "); sb.Append(p.X.ToString(NumberFormatInfo.InvariantInfo));
				sb.Append(","); sb.Append(p.Y.ToString(NumberFormatInfo.InvariantInfo));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Ranslates the specified <paramref name="color"/> to string.
		/// </summary>
		/// <param name="color"></param>
		/// <returns></returns>
		protected virtual string ColorToXaml(Color color)
		{
			// Colours built with Color.FromArgb, as the segment averages are, are neither named
			// nor known, so they take the ToHtml branch.
			if (color.IsNamedColor)
				return color.Name;
			else if (color.IsKnownColor)
				return color.ToKnownColor().ToString();
			else
				return ColorTranslator.ToHtml(color);
		}


		/// <summary>
		/// Creates element attribute and place the element to the specified <paramref name="node"/>.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		/// <param name="node"></param>
		/// <param name="document"></param>
		/// <returns></returns>
		protected XmlAttribute CreateAttribute(string name, string value,
			XmlNode node, XmlDocument document)
		{
			XmlAttribute attr = document.CreateAttribute(name);
			node.Attributes.Append(attr);

			attr.InnerText = value;
			return attr;
		}

		/// <summary>
		/// Creates the element with the specified <paramref name="name"/> and place it
		/// to the tree.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="parent"></param>
		/// <param name="document"></param>
		/// <returns></returns>
		protected virtual XmlElement CreateElement(string name, XmlNode parent,
			XmlDocument document)
		{
			return null;
		}
	}

	/// <summary>
	/// Represents export results logic in the applicable to the WPF styles Longhorn.
	/// </summary>
	public class XAMLExporter : ExporterBase
	{
		protected override XmlElement CreateElement(string name, XmlNode parent,
			XmlDocument document)
		{
			XmlElement cav = document.CreateElement(name,
				@"http://schemas.microsoft.com/winfx/2006/xaml/presentation");
			// Every element made here, including each Polygon, gets a Width and Height of 600.
			CreateAttribute("Width",
				"600", cav, document);
			CreateAttribute("Height",
				"600", cav, document);
			parent.AppendChild(cav);

			return cav;
		}

		protected override void CreateSegmentElement(XmlElement canvas,
			XmlDocument document, SegmentProterties sp, string text)
		{
			XmlElement poly = CreateElement("Polygon", canvas, document);
			CreateAttribute("Points",
				text, poly, document);
			CreateAttribute("Fill",
				ColorToXaml(sp.AvgColor), poly, document);
		}
	}

	/// <summary>
	/// Represents export results logic in the applicable to the W3C SVG files.
	/// </summary>
	public class SVGExporter:ExporterBase
	{
		protected override XmlElement CreateCanvas(XmlDocument document)
		{
			// This is reset on each export, so the root svg gets width and height even after this
			// exporter has already written polygons.
			createWH = true;
			XmlElement cav = CreateElement("svg",
				document, document);
			return cav;
		}

		bool createWH = true;

		protected override XmlElement CreateElement(string name, XmlNode parent,
			XmlDocument document)
		{
			XmlElement cav = document.CreateElement(name,
				@"http://www.w3.org/2000/svg");

			if (createWH)
			{
				CreateAttribute("width",
					"600", cav, document);
				CreateAttribute("height",
					"600", cav, document);
			}
			parent.AppendChild(cav);

			return cav;
		}

		protected override void CreateSegmentElement(XmlElement canvas,
			XmlDocument document, SegmentProterties sp, string text)
		{
			// This is cleared before the first polygon, so only the root svg element carries width
			// and height.
			createWH = false;
			XmlElement poly = CreateElement("polygon", canvas, document);
			CreateAttribute("points",
				text, poly, document);
			CreateAttribute("fill",
				ColorToXaml(sp.AvgColor), poly, document);
		}

		protected override string ColorToXaml(Color color)
		{
			if (color.IsNamedColor)
				return color.Name;
			else if (color.IsKnownColor)
				return color.ToKnownColor().ToString();
			//force to use tested web names.
			else
			{
				string val = ColorTranslator.ToHtml(color);
				if (val.Length <= 7)//if the length is less than the hash value, save it
					return val;
				val = "#" + val.Substring(3, 6);

				return val;
			}

		}
	}
}
