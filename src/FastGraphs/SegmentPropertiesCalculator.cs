using System.Collections;
using Utils.Tracer;
using System.Drawing;

namespace Utils.FastGraphs
{
	/// <summary>
	/// Represents segment properties caclulation functionality.
	/// </summary>
	public class SegmentPropertiesCalculator
	{
		/// <summary>
		/// Graph information.
		/// </summary>
		protected Graph graphCore;
		/// <summary>
		/// Graph rectangle.
		/// </summary>
		protected Rectangle graphRect;
		/// <summary>
		/// All segments.
		/// </summary>
		internal Hashtable segments;

		public SegmentPropertiesCalculator(Graph graph)
		{
			graphCore = graph;

			graphRect = new Rectangle(0, 0, graph.Size.Width, graph.Size.Height);
			// Maps each SegmentInfo object to its computed SegmentProterties; derived classes fill
			// it as merges are reported.
			segments = new Hashtable();
		}
	}
}
