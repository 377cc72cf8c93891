using System.Collections;

namespace Utils.FastGraphs
{
	/// <summary>
	/// Represents one region of pixels. Segments are compared by reference.
	/// </summary>
	public class SegmentInfo
	{
		private ArrayList vertexes = new ArrayList();
		private int mstW;

		/// <summary>
		/// Gets the vertexes of the region.
		/// </summary>
		public ArrayList Vertexes
		{
			get { return vertexes; }
		}

		/// <summary>
		/// Gets or sets the heaviest edge weight joined inside the region, 0 for one pixel.
		/// </summary>
		public int MstW
		{
			get { return mstW; }
			set { mstW = value; }
		}

		/// <summary>
		/// Adds the vertex to the region.
		/// </summary>
		/// <param name="v"></param>
		public void AddVertex(Vertex v)
		{
			vertexes.Add(v);
		}

		/// <summary>
		/// Creates a new segment with its own copy of the vertex list and the same MstW.
		/// </summary>
		/// <returns></returns>
		public SegmentInfo Clone()
		{
			SegmentInfo si = new SegmentInfo();
			si.vertexes = new ArrayList(vertexes);
			si.mstW = mstW;
			return si;
		}
	}
}
