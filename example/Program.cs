/*
 * Reads the picture named by the first argument and extracts its segment properties, printing
 * percent progress on one console line. It then builds the segment tree, writes its root as SVG
 * and XAML into the folder named by the second argument, and prints the segment count and the
 * root's text.
 */
using System;
using System.Drawing;
using System.IO;
using Utils.FastGraphs;
using Utils.TreeView;
using XAMLExpot;

namespace Segment
{
	/// <summary>
	/// Segments a picture, fills the segment tree and exports its root as SVG and XAML.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: Segment.exe <picture> <output folder>");
				return 1;
			}

			ImageProperties properties;
			using (Bitmap bmp = new Bitmap(args[0]))
			{
				properties = new PropertiesExtractor().Extract(bmp,
					delegate(int progress) { Console.Write("\r" + progress + "%  "); });
			}
			Console.WriteLine();

			ImagePropertiesTreeView tree = new ImagePropertiesTreeView();
			tree.FillTree(properties);
			// The exporters follow expanded nodes, so an unexpanded root would export only itself
			// instead of the segment leaves.
			tree.Nodes[0].ExpandAll();

			Directory.CreateDirectory(args[1]);
			new SVGExporter().Export(Path.Combine(args[1], "segments.svg"), tree.Nodes[0]);
			new XAMLExporter().Export(Path.Combine(args[1], "segments.xaml"), tree.Nodes[0]);

			Console.WriteLine("segments: " + properties.Segments.Count);
			Console.WriteLine("root id: " + tree.Nodes[0].Text);
			return 0;
		}
	}
}
