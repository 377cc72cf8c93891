/*
 * Traces the boundary between true and false cells of an InputTraceInfo grid and returns it as a
 * closed Path of BorderInfo steps, each step being a pair of neighbouring cells with different
 * values. GetPath first lets GetBorder find a starting pair by walking the grid, then repeatedly
 * asks GetNextPos for the next pair until the start pair comes round again. The tracing state
 * lives in the current, prev, startPos and inputInfo fields, so one instance, including the shared
 * Default one, traces one grid at a time.
 */
using System;
using System.Drawing;
using Utils.FastGraphs;


namespace Utils.Tracer
{
    /// <summary>
    /// класс, находящий пути по бинарному входному массиву
    /// </summary>
    public class SimplePathFinder
    {
        private static SimplePathFinder defaultCore;

        protected Rectangle inputInfoRect;
        private InputTraceInfo inputInfo;

        public static SimplePathFinder Default
        {
            get
            {
                if (defaultCore == null)
                {
                    defaultCore = new SimplePathFinder();
                }
                return defaultCore;
            }
        }

        protected BorderInfo current = BorderInfo.Illegal;
        protected BorderInfo prev = BorderInfo.Illegal;
        protected BorderInfo startPos = BorderInfo.Illegal;

        public SimplePathFinder()
        {
        }

        public Path GetPath(InputTraceInfo inputInfo)
        {
            inputInfoRect = new Rectangle(new Point(0, 0), inputInfo.Size);
            this.inputInfo = inputInfo;
            GetBorder();
            // GetBorder leaves current Illegal when no two neighbouring cells differ, for example
            // on an all-false grid, and then there is no path.
            if (current == BorderInfo.Illegal)
            {
                return null;
            }
            if (inputInfo[current.P1] == inputInfo[current.P2])
            {
                throw new Exception("incorect border");
            }

            startPos = current;
            BorderInfo bi;
            Path path = new Path();
            int watchDog;
            // Upper bound on steps: a trace that has not closed after 50000 steps throws instead
            // of looping forever.
            watchDog = 50000;
            do
            {
                path.Add(current);
                bi = GetNextPos();
                prev = current;
                current = bi;
                watchDog--;
                if (watchDog < 0)
                {
                    throw new Exception("watchDog");
                }
            }
            while (startPos != current);
            // Reset so the GetBorder callback searches again on the next call; it returns early
            // while current is set.
            current = BorderInfo.Illegal;
            return path;
        }

        protected BorderInfo GetNextPos()
        {
            BorderInfo res = BorderInfo.Illegal;
            Point p1 = current.P1;
            Point p2 = current.P2;

            bool vecP1 = inputInfo[p1];
            bool vecP2 = inputInfo[p2];

            //vecP1 may equal vecP2
            Point ol, or, tl, tr;

            // ol and or are the cells one step ahead of P1 and P2 on one side of the edge, and tl
            // and tr are the cells on the other side. A Horizontal edge looks at the row above
            // first; otherwise the column to the right is tried first.
            if (current.LayoutType == LayoutType.Horizontal)
            {
                ol = new Point(p1.X, p1.Y - 1);
                or = new Point(p2.X, p2.Y - 1);

                tl = new Point(p1.X, p1.Y + 1);
                tr = new Point(p2.X, p2.Y + 1);
            }
            else
            {
                ol = new Point(p1.X + 1, p1.Y);
                or = new Point(p2.X + 1, p2.Y);

                tl = new Point(p1.X - 1, p1.Y);
                tr = new Point(p2.X - 1, p2.Y);
            }

            bool vecol, vecor, vectl, vectr;

            vecol = inputInfo[ol];
            vecor = inputInfo[or];
            vectl = inputInfo[tl];
            vectr = inputInfo[tr];

            // Later cases overwrite earlier ones. Take a Horizontal edge with P1 = (2, 5) true and
            // P2 = (3, 5) false, where (2, 4) is true and (3, 4) is false: only the third case
            // holds, and the edge moves straight up to ((2, 4), (3, 4)).
            if ((vecP1 == vecor) && (vecol == vecP1))
            {
                res = new BorderInfo(or, current.P2);
            }

            // This condition reduces to vecP1 != vecol. When P1 and P2 differ, one of the three
            // cases always holds, so the fallback below runs only when the chosen step equals
            // prev.
            if ((vecP1 != vecol) && (vecP1 == vecor) || (vecP1 != vecol) && (vecP1 != vecor))
            {
                res = new BorderInfo(current.P1, ol);
            }

            if ((vecP1 == vecol) && (vecP2 == vecor))
            {
                res = new BorderInfo(ol, or);
            }

            // Going back to prev would reverse the trace, so the cells on the other side are tried
            // with the same three rules.
            if ((res == prev) || (res == BorderInfo.Illegal))
            {
                if ((vecP1 == vectr) && (vectl == vecP1))
                {
                    res = new BorderInfo(tr, current.P2);
                }

                if ((vecP1 != vectl) && (vecP1 == vectr) || (vecP1 != vectl) && (vecP1 != vectr))
                {
                    res = new BorderInfo(current.P1, tl);
                }

                if ((vecP1 == vectl) && (vecP2 == vectr))
                {
                    res = new BorderInfo(tl, tr);
                }
            }

            return res;
        }

        protected void GetBorder()
        {
            MatrixWalker walker = new MatrixWalker(inputInfo.Size);

            walker.Walk(new MatrixWalkerDelegate(GetBorder));
        }

        protected bool AllowProcess(Point p)
        {
            return AllowProcess(p.X, p.Y);
        }
        protected bool AllowProcess(int x, int y)
        {

            return inputInfoRect.Contains(new Point(x, y));
        }
        public void GetBorder(int x, int y)
        {
            // current is set only once, so the first differing pair in the walker's visiting order
            // becomes the start and later cells are ignored.
            if (current != BorderInfo.illegal)
            {
                return;
            }

            // Only the right and lower neighbours are checked, so each neighbouring pair is seen
            // once; if both differ, the lower one wins because it is checked last.
            Point[] points = new Point[] { new Point(x + 1, y), new Point(x, y + 1) };

            for (int i = 0; i < points.Length; i++)
            {

                bool vec = inputInfo[x, y];
                bool vec2 = inputInfo[points[i].X, points[i].Y];

                // AllowProcess keeps the neighbour inside the grid, so a cell is never paired with
                // the false value read past the last row or column.
                if (AllowProcess(points[i]) && (vec != vec2))
                {
                    current = new BorderInfo(new Point(x, y), points[i]);
                }
            }
        }
    }
}
