using System.Collections.Generic;
using System.Collections;

namespace Utils.FastGraphs
{
	/// <summary>
	/// Represents edges comparor logic.
	/// </summary>
	public class EdgesComparer : IComparer
	{

		#region IComparer Members


		/// <summary>
		/// <see cref="IComparer"/> implementation.
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		public int Compare(object a, object b)
		{
			Edge e1 = a as Edge;
			Edge e2 = b as Edge;
			if (e1 == null || e2 == null)
				return -1;
			// Sorts ascending by weight. Weights are at most 195075, so the subtraction cannot
			// overflow.
			return e1.Weight - e2.Weight;
		}

		#endregion
	}
}
