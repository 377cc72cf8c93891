/*
 * Static drawing helpers for grids and graphs on a GDI+ Graphics surface. CreatePens must run
 * first, because both graph painters pick a pen from the shared pens array by a random index below
 * 170. The fixed seed makes the colour sequence repeat on every run.
 */
using System;
using System.Drawing;
using Utils.GraphStructures;
using Utils.GraphAlgorithms;

namespace Utils.Paint
{
    public static class PaintHelper
    {
        static Random rnd = new Random(11);
        public static Pen[] pens;

        public static void CreatePens()
        {
            Array colors = Enum.GetValues(typeof(KnownColor));

            pens = new Pen[colors.Length];
            int n = 0;
            foreach (KnownColor col in colors)
            {
                pens[n] = new Pen(Color.FromKnownColor(col));
                n++;
            }
        }

        public static void PaintMesh(int step, int maxValue, Graphics g)
        {
            Pen greenP = new Pen(Color.Green);
            // Lines are drawn at 0, step, 2·step and so on below maxValue, each spanning the full
            // 0..maxValue square; step 10 with maxValue 25 gives lines at 0, 10 and 20.
            for (int i = 0; i < maxValue; i += step)
            {
                g.DrawLine(greenP, new Point(0, i), new Point(maxValue, i));
                g.DrawLine(greenP, new Point(i, 0), new Point(i, maxValue));
            }
            greenP.Dispose();
        }

        public static void PaintGraphEdges(FastGraph graph, Graphics g)
        {
            const int offset = 2;
            Point p1;
            Point p2;
            // One pen is chosen per call, so all edges of a graph share a colour.
            Pen p = pens[rnd.Next(170)];
            foreach (Edge e in graph.FE)
            {
                p1 = e.V1.Point;
                // Shifting by offset 2 multiplies each coordinate by 4, so vertex point (3, 5) is
                // drawn at (12, 20).
                p1 = new Point(p1.X << offset, p1.Y << offset);
                p2 = e.V2.Point;
                p2 = new Point(p2.X << offset, p2.Y << offset);
                g.DrawLine(p, p1, p2);
            }

        }

        public static void PaintGraph(FastGraph graph, Graphics g)
        {
            // Pen.Brush hands out a new brush on every call.
            using (Brush br = pens[rnd.Next(170)].Brush)
                PaintGraph(graph, g, br);
        }

        public static void PaintGraph(FastGraph graph, Graphics g, Brush br)
        {
            const int offset = 0;
            Point p;
            int rad;
            foreach (Vertex v in graph.FV)
            {
                p = v.Point;
                rad = v.radius;
                // Squares wider than one pixel are centred on the vertex point: radius 5 at (10,
                // 10) fills from (8, 8). Radius 0 or 1 draws from the point itself.
                if (rad > 1)
                {
                    p = new Point(p.X - (rad / 2), p.Y - (rad / 2));
                }

                // offset is 0 here, so these shifts leave the values unchanged.
                p = new Point(p.X << offset, p.Y << offset);
                rad = (rad << offset);

                g.FillRectangle(br, new Rectangle(p, new Size(rad, rad)));
            }
        }
        #region vital stuff

        /// <summary>
        /// Clamps to the byte range: 300 gives 255, -4 gives 0, and values in between pass through.
        /// </summary>
        private static int NormalizeColorComponent(int component)
        {
            if (component > 255)
            {
                component = 255;
            }
            if (component < 0)
            {
                component = 0;
            }
            return component;
        }

        #endregion
    }
}
