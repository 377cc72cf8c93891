using System;
using System.Collections;

namespace Utils.FastGraphs
{
	/// <summary>
	/// Represents segmentation logics of the pixel graph: regions are merged
	/// along the edges in ascending weight order, stage by stage.
	/// </summary>
	public class GraphSegmentator
	{
		/// <summary>
		/// Graph information.
		/// </summary>
		protected Graph graphCore;
		/// <summary>
		/// A stage takes the edges up to this weight.
		/// </summary>
		protected int tresh1 = 0;
		/// <summary>
		/// The cost added to a segment's MstW in the merge rule.
		/// </summary>
		protected int tresh2 = 0;
		private int stage = 0;

		/// <summary>
		/// Constructor, initializes all necessary fields.
		/// </summary>
		/// <param name="graph"></param>
		public GraphSegmentator(Graph graph)
		{
			graphCore = graph;
		}

		/// <summary>
		/// Sorts the edges ascending, gives every vertex a segment of its own
		/// and runs the first stage.
		/// </summary>
		/// <returns>The index of the edge the next stage starts at.</returns>
		public int DoSegmentation()
		{
			graphCore.EdgesList.Sort(new EdgesComparer());
			foreach (Vertex v in graphCore.Vertexes)
				v.ParentSegment = new SegmentInfo();
			return DoSegmentationCore(0);
		}

		/// <summary>
		/// Runs one stage from the edge at <paramref name="start"/>: segments are merged
		/// when the edge's weight is at most MstW + tresh2 of either of them.
		/// </summary>
		/// <param name="start"></param>
		/// <returns>The index of the first edge heavier than tresh1, or the edges count.</returns>
		protected int DoSegmentationCore(int start)
		{
			stage++;
			ArrayList edges = graphCore.EdgesList;
			for (int i = start; i < edges.Count; i++)
			{
				Edge e = (Edge)edges[i];
				if (e.Weight > tresh1)
					return i;
				SegmentInfo s1 = graphCore.Vertexes[e.P1.X, e.P1.Y].ParentSegment;
				SegmentInfo s2 = graphCore.Vertexes[e.P2.X, e.P2.Y].ParentSegment;
				if (s1 == s2 || (e.Weight > s1.MstW + tresh2 && e.Weight > s2.MstW + tresh2))
					continue;

				MergeInfo mi = s1.Vertexes.Count < s2.Vertexes.Count ?
					new MergeInfo(s1, s2, stage) : new MergeInfo(s2, s1, stage);
				OnBeforeMergeSegments(mi);
				foreach (Vertex v in mi.MegredSmall.Vertexes)
					v.ParentSegment = mi.Result;
				mi.Result.MstW = Math.Max(e.Weight, Math.Max(mi.MegredSmall.MstW, mi.MegredLarge.MstW));
				if (OnAfterMergeSegments(mi))
					return i + 1;
			}
			return edges.Count;
		}

		/// <summary>
		/// Called before the segments of the <paramref name="mi"/> are merged.
		/// </summary>
		/// <param name="mi"></param>
		protected virtual void OnBeforeMergeSegments(MergeInfo mi)
		{
		}

		/// <summary>
		/// Called after the segments of the <paramref name="mi"/> are merged.
		/// </summary>
		/// <param name="mi"></param>
		/// <returns>true to end the stage.</returns>
		protected virtual bool OnAfterMergeSegments(MergeInfo mi)
		{
			return false;
		}
	}
}
