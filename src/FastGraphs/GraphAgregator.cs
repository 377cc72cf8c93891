using System.Collections.Generic;
using System.Collections;

namespace Utils.FastGraphs
{
	/// <summary>
	/// Represents logics of the graph agregation.
	/// </summary>
	public class GraphAgregator : GraphSegmentator
	{
		/// <summary>
		/// Agregate steps count.
		/// </summary>
		protected int agregateStepsCountCore;
		private ArrayList mergedSegments;
		private SegmentsAgregator segmentsAgregator;

		/// <summary>
		/// Constructor which initializes all needful fields.
		/// </summary>
		/// <param name="graph"></param>
		/// <param name="agregateStepsCount"></param>
		/// <param name="segmentsAgregator"></param>
		public GraphAgregator(Graph graph, int agregateStepsCount,
			SegmentsAgregator segmentsAgregator): base (graph)
		{
			this.agregateStepsCountCore = agregateStepsCount;
			mergedSegments = new ArrayList();
			this.segmentsAgregator = segmentsAgregator;
		}



		/// <summary>
		/// Does graph agregation.
		/// </summary>
		public void DoAgregation(int step)
		{
			if (step == 0)
			{
				prevStageVal = DoSegmentation();
				// Step 0 segments the whole graph. It then splits the span between the first and
				// last EdgesList weights into steps - 1 equal increments. With weights 0 to 900
				// and 4 steps, the increment is 900 / 3 + 1 = 301. The + 1 keeps the increment
				// above zero when the span is smaller than steps - 1.
				stageInc = ((Edge)graphCore.EdgesList[graphCore.EdgesList.Count - 1]).Weight -
					((Edge)graphCore.EdgesList[0]).Weight;
				if (agregateStepsCountCore > 1)
					stageInc /= (agregateStepsCountCore-1);
				++stageInc;
				return;
			}
			// Later steps raise both thresholds by the same increment and continue from the
			// previous stage's result.
			tresh1 += stageInc;
			tresh2 += stageInc;
			prevStageVal = DoSegmentationCore(prevStageVal);
		}

		/// <summary>
		/// Gets all merged segments.
		/// </summary>
		public ArrayList MergedSegments
		{
			get { return mergedSegments; }
		}

		private int prevStageVal = 0;
		private int stageInc = 0;

		/// <summary>
		/// Calculates the properties of the merged segments using the specified info.
		/// </summary>
		/// <param name="mi"></param>
		/// <returns></returns>
		protected override bool OnAfterMergeSegments(MergeInfo mi)
		{
			if (CanProcessMergeInfo(mi))
				segmentsAgregator.CalcMergedSegments(mi);
			return false;
		}

		/// <summary>
		/// Checks on the merged segments and splits them if nessesary.
		/// </summary>
		/// <param name="mi">The source segments.</param>
		/// <returns></returns>
		protected override void OnBeforeMergeSegments(MergeInfo mi)
		{
			if (!CanProcessMergeInfo(mi))
				return;

			// The original object stays as the merge result, and a clone takes its place as the
			// large half. Records and properties made before this merge are moved to the clone.
			mi.Result = mi.MegredLarge;
			//create the copy of the mmerged segment to
			//be able to separate segemnts by their information.
			mi.MegredLarge = mi.MegredLarge.Clone();

			//update large segments information to new object
			foreach (MergeInfo info in this.mergedSegments)
			{
				if (info.MegredLarge == mi.Result)
					info.MegredLarge = mi.MegredLarge;
				if (info.MegredSmall == mi.Result)
					info.MegredSmall = mi.MegredLarge;
				if (info.Result == mi.Result)
					info.Result = mi.MegredLarge;
			}

			// The keys are copied first because the table is changed inside the loop. A Hashtable
			// cannot be modified while its keys are being enumerated.
			foreach (SegmentInfo si in
				new ArrayList(segmentsAgregator.segments.Keys))
			{
				//update segment's map of already created segments.
				//if someone gets segmeitns by their info (in the middle of the
				//agregation procees) we will share information.
				if (si == mi.Result)
				{
					SegmentProterties sp = segmentsAgregator.segments[si]
						as SegmentProterties;
					segmentsAgregator.segments.Remove(si);
					segmentsAgregator.segments.Add(mi.MegredLarge, sp);
				}
			}
			
			mergedSegments.Add(mi);
		}

		/// <summary>
		/// Checks whether the merged segments are large and distinct enough to be processed.
		/// </summary>
		/// <param name="mi">The source segments.</param>
		/// <returns></returns>
		protected bool CanProcessMergeInfo(MergeInfo mi)
		{
			// Only merges whose smaller part has at least MinSegmentSize vertices (60 by default)
			// and an MstW above MinSegmentColorDifference (5 by default) are recorded and
			// measured.
			return mi.MegredSmall.Vertexes.Count >= segmentsAgregator.MinSegmentSize &&
				mi.MegredSmall.MstW > segmentsAgregator.MinSegmentColorDifference;
		}
	}
}
