/*
 * Orders Edge objects by ascending weight for non-generic IComparer sorts, returning the weight
 * difference, and returns -1 whenever either argument is not an Edge.
 */
using System.Collections;
using System.Collections.Generic;
using Utils.GraphStructures;

namespace Utils.GraphAlgorithms
{
    public class EdgesComparer : IComparer
    {
        public int Compare(object a, object b)
        {
            Edge edge1 = a as Edge;
            Edge edge2 = b as Edge;
            if (edge1 == null || edge2 == null)
            {
                return -1;
            }

            return (edge1.weight - edge2.weight);
        }
    }
}
