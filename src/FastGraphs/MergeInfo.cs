namespace Utils.FastGraphs
{
	/// <summary>
	/// Represents one merge of two segments.
	/// </summary>
	public class MergeInfo
	{
		private SegmentInfo megredSmall;
		private SegmentInfo megredLarge;
		private SegmentInfo result;
		private int step;

		/// <summary>
		/// Constructor, the large segment is the result until it is changed.
		/// </summary>
		/// <param name="small"></param>
		/// <param name="large"></param>
		/// <param name="step"></param>
		public MergeInfo(SegmentInfo small, SegmentInfo large, int step)
		{
			megredSmall = small;
			megredLarge = large;
			result = large;
			this.step = step;
		}

		/// <summary>
		/// Gets or sets the segment with fewer vertexes.
		/// </summary>
		public SegmentInfo MegredSmall
		{
			get { return megredSmall; }
			set { megredSmall = value; }
		}

		/// <summary>
		/// Gets or sets the segment with more vertexes.
		/// </summary>
		public SegmentInfo MegredLarge
		{
			get { return megredLarge; }
			set { megredLarge = value; }
		}

		/// <summary>
		/// Gets or sets the segment that holds both halves after the merge.
		/// </summary>
		public SegmentInfo Result
		{
			get { return result; }
			set { result = value; }
		}

		/// <summary>
		/// Gets the number of the stage that made the merge.
		/// </summary>
		public int Step
		{
			get { return step; }
		}
	}
}
