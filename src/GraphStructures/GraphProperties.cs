using System.Collections;

namespace Utils.GraphStructures
{
	/// <summary>
	/// Border pixels of a graph; the list is made once and cannot be swapped.
	/// </summary>
	public class GraphProperties
	{
		public GraphProperties()
		{
			borderElements = new ArrayList();
		}

		/// <summary>
		/// Elements of graph borders with neightbour ids
		/// </summary>
		ArrayList borderElements;

		public ArrayList BorderElements
		{
			get{return borderElements;}
		}
	}
}
