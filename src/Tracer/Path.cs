/*
 * An ordered list of BorderInfo steps that SimplePathFinder appends while tracing and PathThinner
 * reads by index. GetUnits hands out the internal list itself, so changes to that list change the
 * path.
 */
using System.Collections.Generic;

namespace Utils.Tracer
{
    public class Path
    {
        List<BorderInfo> units;

        public Path()
        {
            units = new List<BorderInfo>();
        }

        public void Add(BorderInfo bi)
        {
            units.Add(bi);
        }

        public BorderInfo this[int index]
        {
            get
            {
                return units[index];
            }
        }

        public int Count
        {
            get
            {
                return units.Count;
            }
        }

        public List<BorderInfo> GetUnits()
        {
            return units;
        }
    }
}
