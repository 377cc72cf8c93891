/*
 * Describes one segment by its bounding rectangle, centre, average colour, id and border path,
 * building the path on demand from an attached trace when none is stored.
 */
using System.Drawing;
using System.IO;
using System.Collections.Generic;

using Utils.Tracer;

namespace Utils.FastGraphs
{
    public class SegmentProterties
    {
        private Rectangle rect;
        private Point center;
        private Color avgColor;

        private string id;

        private List<BorderInfo> path;

        private InputTraceInfo traceInfoCore;

        /// <summary>
        /// These are internal running totals and bounds for code elsewhere in the assembly; this
        /// class never reads or writes them itself.
        /// </summary>
        internal double sR;
        internal double sG;
        internal double sB;
        internal double sX;
        internal double sY;
        internal int count;
        internal int minX;
        internal int minY;
        internal int maxX;
        internal int maxY;
        internal int agregationStep;

        public SegmentProterties()
        {
            path = new List<BorderInfo>();
        }

        /// <summary>
        /// The list reference is stored as given, so a null path stays null on reads unless
        /// TraceInfo is set.
        /// </summary>
        public SegmentProterties(string id, Point center, Color avgColor, Rectangle rect, List<BorderInfo> path)
        {
            this.id = id;
            this.center = center;
            this.avgColor = avgColor;
            this.rect = rect;
            this.path = path;
        }

        public Rectangle Rect
        {
            get { return rect; }
            set { rect = value; }
        }
        public Color AvgColor
        {
            get { return avgColor; }
            set { avgColor = value; }
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        public Point CenterPoint
        {
            get { return center; }
            set { center = value; }
        }

        public List<BorderInfo> Path
        {
            // With TraceInfo set, a null or empty path is replaced by the units of
            // SimplePathFinder.Default's path and kept, so an empty result is looked up again on
            // the next read.
            get
            {
                if (traceInfoCore != null)
                {
                    if (path == null || path.Count == 0)
                        path = SimplePathFinder.Default.GetPath(traceInfoCore).GetUnits();
                }
                return path; 
            }
            set { path = value; }
        }

        public InputTraceInfo TraceInfo
        {
            get { return traceInfoCore; }
            set { traceInfoCore = value; }
        }
    }
}
