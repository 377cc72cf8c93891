/*
 * Computes summary properties (bounding box, average color, center point and trace info) for the
 * segments produced while a GraphAgregator merges the graph over several steps. DoAgregation first
 * maps every vertex to its pixel coordinates, then drives the aggregator one step at a time, and
 * the aggregator calls CalcMergedSegments back for each merge that passes its size and color
 * checks. All results are memoized in the inherited segments table keyed by SegmentInfo, and the
 * points table must be filled before any properties are computed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Utils.Tracer;
using System.Drawing;

namespace Utils.FastGraphs
{
	/// <summary>
	/// Represents Graph segmentetor logics using agregation methods.
	/// </summary>
	public class SegmentsAgregator : SegmentPropertiesCalculator
	{
		private int agregationSteps = 1;
		protected ArrayList mergedSegments;
		private Hashtable points;

		/// <summary>
		/// Constructor, initialize all necessary fields.
		/// </summary>
		/// <param name="graph"></param>
		/// <param name="agregationSteps"></param>
		public SegmentsAgregator(Graph graph, int agregationSteps) : 
			base(graph)
		{
			this.agregationSteps = agregationSteps;
			mergedSegments = new ArrayList();
		}

		/// <summary>
		/// Does agregation on the graph using the specified <paramref name="agregationSteps"/>.
		/// </summary>
		/// <param name="progressDelegate"></param>
		public void DoAgregation(ProgressDelegate progressDelegate)
		{
			GraphAgregator ag = new GraphAgregator(graphCore, agregationSteps, this);
			// A fresh table is built for each run, with one entry per pixel from PointsCreator; it
			// must be complete before the first step because property calculation looks up vertex
			// coordinates here.
			points = new Hashtable();
			MatrixWalker walker = new MatrixWalker(this.graphCore.Size);
			walker.Walk(new MatrixWalkerDelegate(PointsCreator));
			// Step 0 performs the initial segmentation and each later step raises the aggregator's
			// thresholds to merge further. Progress is 100*i/steps, so with 4 steps it reports 0,
			// 25, 50 and 75.
			for (int i = 0; i < agregationSteps; i++)
			{
				ag.DoAgregation(i);
				if (progressDelegate != null)
					progressDelegate(100 * i / agregationSteps);
			}
			mergedSegments.AddRange(ag.MergedSegments);
		}

		/// <summary>
		/// Calculates the segments.
		/// </summary>
		/// <param name="mi"></param>
		public void CalcMergedSegments(MergeInfo mi)
		{
			ProcessMergeInfo(mi);
		}

		/// <summary>
		/// Processes the merge info.
		/// </summary>
		/// <param name="mi"></param>
		protected void ProcessMergeInfo(MergeInfo mi)
		{
			// Both parts are registered first so that the combined result below can find their
			// entries.
			CalculateSegmentProperties(mi.MegredSmall);
			CalculateSegmentProperties(mi.MegredLarge);
			CalculateSegmentProperties(mi.Result, mi.MegredSmall, mi.MegredLarge);
		}

		/// <summary>
		/// Calculates the segment properties for the <paramref name="siResult"/>.
		/// If the properties already calculated returns the alreadcalculated object.
		/// </summary>
		/// <param name="siResult"></param>
		/// <param name="sim1"></param>
		/// <param name="sim2"></param>
		/// <returns></returns>
		protected SegmentProterties CalculateSegmentProperties(SegmentInfo siResult,
			SegmentInfo sim1, SegmentInfo sim2)
		{
			// Memoized: a result seen before returns its stored properties unchanged.
			if (segments.ContainsKey(siResult))
				return segments[siResult] as SegmentProterties;

			SegmentProterties fResult = new SegmentProterties();
			segments.Add(siResult, fResult);
			// The Id is the table size after insertion, so the first registered segment gets "1".
			fResult.Id = segments.Count.ToString();

			SegmentProterties first = (SegmentProterties)segments[sim1];
			SegmentProterties second = (SegmentProterties)segments[sim2];
			// If either part has no entry the method returns null, but the empty entry already
			// added for siResult stays in the table and is returned by later calls.
			if (first == null || second == null)
				return null;

			// This is an unweighted midpoint of the two parts regardless of their sizes: centers
			// (10,4) and (20,8) give (15,6). Colors are averaged the same way.
			fResult.CenterPoint = new Point((first.CenterPoint.X + second.CenterPoint.X) >> 1,
				(first.CenterPoint.Y + second.CenterPoint.Y) >> 1);

			fResult.AvgColor = Color.FromArgb(
				(first.AvgColor.R + second.AvgColor.R) >> 1,
				(first.AvgColor.G + second.AvgColor.G) >> 1,
				(first.AvgColor.B + second.AvgColor.B) >> 1);
			fResult.Rect = Rectangle.Union(first.Rect, second.Rect);
			fResult.TraceInfo = new InputTraceInfo(siResult, fResult.Rect, points);
			return fResult;
		}

		/// <summary>
		/// A merge is processed only when its smaller part has at least this many vertexes.
		/// </summary>
		private int minSegmentSize = 60;

		public int MinSegmentSize
		{
			get { return minSegmentSize; }
			set { minSegmentSize = value; }
		}

		/// <summary>
		/// The smaller part's MstW must exceed this value for a merge to be processed.
		/// </summary>
		private int minSegmentColorDiff = 5;

		public int MinSegmentColorDifference
		{
			get { return minSegmentColorDiff; }
			set { minSegmentColorDiff = value; }
		}

		/// <summary>
		/// Calculates the segment info for the specified segment if it's not
		/// already was.
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		protected SegmentProterties CalculateSegmentProperties(SegmentInfo info)
		{
			if (segments.ContainsKey(info))
				return segments[info] as SegmentProterties;

			if (info == null)
				return null;

			SegmentProterties sp = new SegmentProterties();
			segments.Add(info, sp);
			sp.Id = segments.Count.ToString();
			// The min and max start at opposite extremes so that the first vertex sets all four
			// bounds.
			sp.maxX = int.MinValue;
			sp.minX = int.MaxValue;
			sp.maxY = int.MinValue;
			sp.minY = int.MaxValue;
			int x, y;

			foreach (Vertex v in info.Vertexes)
			{
				Point p = (Point)points[v];
				x = p.X;
				y = p.Y;
				sp.maxX = Math.Max(x, sp.maxX);
				sp.minX = Math.Min(x, sp.minX);
				sp.maxY = Math.Max(y, sp.maxY);
				sp.minY = Math.Min(y, sp.minY);

				sp.sR += this.graphCore.Vertexes[x, y].Color.R;
				sp.sG += this.graphCore.Vertexes[x, y].Color.G;
				sp.sB += this.graphCore.Vertexes[x, y].Color.B;

				sp.sX += x;
				sp.sY += y;
				sp.count++;
			}
			// The bounds are inclusive, so x running from 3 to 5 gives a width of 3.
			sp.Rect = new Rectangle(sp.minX, sp.minY,
				sp.maxX - sp.minX + 1, sp.maxY - sp.minY + 1);
			// Each sum is divided by the vertex count with integer division, which drops any
			// fraction.
			sp.AvgColor = Color.FromArgb((byte)(sp.sR / sp.count),
				(byte)(sp.sG / sp.count), (byte)(sp.sB / sp.count));
			sp.CenterPoint = new Point((int)(sp.sX / sp.count), (int)(sp.sY / sp.count));

			sp.TraceInfo = new InputTraceInfo(info, sp.Rect, points);
			return sp;
		}

		public void PointsCreator(int x, int y)
		{
			points.Add(this.graphCore.Vertexes[x, y], new Point(x, y));
		}

		public ArrayList MergedSegments
		{
			get { return mergedSegments; }
		}
	}
}
