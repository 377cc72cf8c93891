/*
 * Holds one border point, its colour and the id of the segment lying on the other side of that
 * border.
 */
using System.Drawing;

namespace Utils.GraphStructures
{
	public class BorderElement
	{
		private Point point;
		private Color color;

		/// <summary>
		/// Id of neightbour segment
		/// </summary>
		string neightbourID;

		public Point Point
		{
			get{return point;}
			set{point = value;}
		}

		public Color Color
		{
			get{return color;}
			set{color = value;}
		}

		public string NeightbourID
		{
			get{return neightbourID;}
			set{neightbourID = value;}
		}

	}
}
