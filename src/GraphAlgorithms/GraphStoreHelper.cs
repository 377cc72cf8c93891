/*
 * Stores one object per cell of a width-by-height grid in a single flat array, addressed row by
 * row from a Point, and lets callers collect every occupied cell. Set and Get share the same
 * address formula, and GetValues returns the non-null entries in row-major order.
 */
using System.Collections;
using System.Drawing;

namespace Utils.GraphAlgorithms
{
    /// <summary>
    /// вспомогательный класс для экономного хранения координатного массива вершин
    /// </summary>
    public class GraphStoreHelper
    {
        private object[] array;
        private int width;
        private int height;

        public GraphStoreHelper(int w, int h)
        {
            width = w;
            height = h;
            array = new object[(w * h)];
        }

        protected int CalcAddr(Point p)
        {
            // For width 10, the point (3, 2) maps to slot 23.
            return (p.Y * width) + p.X;
        }

        public ArrayList GetValues()
        {
            var al = new ArrayList();
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] != null)
                {
                    al.Add(array[i]);
                }
            }
            return al;
        }

        public void Set(Point p, object obj)
        {
            array[CalcAddr(p)] = obj;
        }

        public object Get(Point p)
        {
            return array[CalcAddr(p)];
        }
    }
}
