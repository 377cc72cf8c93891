/*
 * Simplifies a traced Path by keeping only the points where the straight line from the last kept
 * point starts to deviate too much. ThinPath walks the path greedily, CalcError sums the squared
 * distances of the skipped points from that line, and CalcLine2PointDistance gives one squared
 * distance.
 */
using System;
using System.Drawing;

namespace Utils.Tracer
{
    public class PathThinner
    {
        protected static double CalcError(Path path, int start, int current)
        {
            double error = 0;
            Point po = path[start].P1;
            Point pt = path[current].P1;
            if ((current - start) <= 1)
            {
                return 0;
            }
            Point p;
            // Points start + 1 through current - 2 are measured, so when current - start equals 2
            // the sum is still 0.
            for (int i = start + 1; i < current - 1; i++)
            {
                p = path[i].P1;
                error += CalcLine2PointDistance(po, pt, p);
            }
            return error;
        }

        protected static double CalcLine2PointDistance(Point l1, Point l2, Point p)
        {
            //y = ax+b
            if (l2.X - l1.X == 0)
            {
                // Vertical line, also used when both ends share an X: the squared horizontal
                // offset is returned.
                return (l1.X - p.X) * (l1.X - p.X);
            }

            //calculating line
            double aa, bb, cc, a, b;

            a = (l2.Y - l1.Y) / ((double)l2.X - l1.X);
            b = l1.Y - (a * l1.X);

            //aa,bb,cc - line equation
            aa = a;
            bb = -1;
            cc = b;
            //es. aax+bby+cc=0

            //calculating distance
            double l = aa * p.X + bb * p.Y + cc;
            l *= l;
            double m = aa * aa + bb * bb;
            // Squared perpendicular distance: for the line (0,0)-(2,2) and point (0,2), l = -2, so
            // l² = 4 and m = 2, giving 2.
            return l / m;
        }

        public static Path ThinPath(Path path, int maxError)
        {
            if (path.Count <= 2)
            {
                //nothing to do
                return path;
            }

            Path res = new Path();
            //calculate for each
            int inc, start;

            inc = 0;
            start = 0;
            res.Add(path[start]);
            while (inc < path.Count)
            {
                if (inc == start)
                {
                    inc++;
                }
                else
                {
                    // When the error reaches maxError, the point at inc is kept and becomes the
                    // new start. With maxError 0 nothing passes the test, so every point is kept.
                    if (CalcError(path, start, inc) < maxError)
                    {
                        inc++;
                    }
                    else
                    {
                        res.Add(path[inc]);
                        start = inc;
                    }

                }

            }

            return res;
        }
    }
}
