/*
 * Holds a boolean grid marking which cells count as foreground for the border tracer. The grid is
 * built from an image, from a copy of another grid, from the OR of two grids, or from the vertices
 * of a segment. The constructors fill it through MatrixWalker callbacks that each write one cell
 * for the coordinates they receive, using source fields that are set only for the duration of the
 * walk. Reads past the grid edges return false, so neighbours of border cells look like
 * background.
 */
using System;
using System.Drawing;
using System.Collections;
using Utils.FastGraphs;

namespace Utils.Tracer
{
    /// <summary>
    /// класс, отвечающий за генерацию входных данных для поиска границ
    /// </summary>
    public class InputTraceInfo
    {
        private Size infoSize;
        private bool[,] data;
        private Bitmap image;

        /// <summary>
        /// Set only while the copy constructor walks the grid and cleared afterwards; source1 and
        /// source2 play the same role for the CopyOr callback.
        /// </summary>
        private InputTraceInfo source;

        private InputTraceInfo source1;
        private InputTraceInfo source2;


        /// <summary>
        /// создание исходного объекта на основе изображения
        /// </summary>
        public InputTraceInfo(Bitmap img)
        {
            data = new bool[img.Width, img.Height];
            infoSize = img.Size;
            image = img;
            MatrixWalker walker = new MatrixWalker(infoSize);
            walker.Walk(new MatrixWalkerDelegate(InputDataCreatorImage));
        }

        public InputTraceInfo(Rectangle rect, InputTraceInfo ti1, InputTraceInfo ti2)
        {
            // The grid is two cells larger than rect in each direction, but the sources are read
            // at the same x and y, not shifted by rect's origin.
            infoSize = new Size(rect.Size.Width + 2, rect.Size.Height + 2);
            data = new bool[infoSize.Width, infoSize.Height];

            MatrixWalker walker = new MatrixWalker(infoSize);

            source1 = ti1;
            source2 = ti2;
            walker.Walk(new MatrixWalkerDelegate(Cleaner));
            walker.Walk(new MatrixWalkerDelegate(InputDataCreatorCopyOr));
            source1 = null;
            source2 = null;
        }

        /// <summary>
        /// создание входного объекта для последующего поиска путей на куске исходного объекта
        /// </summary>
        public InputTraceInfo(SegmentInfo info, Rectangle rect, Hashtable points)
        {
            //setting new dimensions
            data = new bool[rect.Size.Width + 2, rect.Size.Height + 2];
            infoSize = new Size(rect.Size.Width + 2, rect.Size.Height + 2);

            //cleaning
            MatrixWalker walker = new MatrixWalker(infoSize);
            walker.Walk(new MatrixWalkerDelegate(Cleaner));

            //copying
            foreach (Vertex v in info.Vertexes)
            {
                // Each vertex must have an entry in points; a missing one unboxes null and throws.
                Point point = (Point)points[v];
                if (rect.Contains(point))
                {
                    // Points are moved by rect's origin plus one, leaving a one-cell false frame:
                    // with rect at (10, 20), point (10, 20) sets cell (1, 1).
                    data[point.X - rect.X + 1, point.Y - rect.Y + 1] = true;
                }
            }

        }

        /// <summary>
        /// копирование исходного объекта для последующего изменения
        /// </summary>
        public InputTraceInfo(InputTraceInfo source)
        {
            data = new bool[source.Size.Width, source.Size.Height];
            infoSize = source.Size;
            this.source = source;
            MatrixWalker walker = new MatrixWalker(infoSize);
            walker.Walk(new MatrixWalkerDelegate(InputDataCreatorCopy));
            this.source = null;
        }

        public void InputDataCreatorImage(int x, int y)
        {

            Color c = image.GetPixel(x, y);
            // Any non-zero red, green or blue makes a cell true; alpha is ignored, so only pure
            // black counts as background.
            data[x, y] = ((c.R != 0) || (c.B != 0) || (c.G != 0));
        }
        public void InputDataCreatorCopy(int x, int y)
        {
            data[x, y] = source[x, y];
        }

        public void InputDataCreatorCopyOr(int x, int y)
        {
            data[x, y] = source1[x, y] | source2[x, y];

        }

        public void Cleaner(int x, int y)
        {
            data[x, y] = false;

        }
        public Size Size
        {
            get { return infoSize; }
        }
        public bool this[Point p]
        {
            get
            {
                return this[p.X, p.Y];
            }
        }
        public bool this[int x, int y]
        {
            get
            {
                // Out-of-range coordinates, including -1, read as false instead of throwing;
                // SimplePathFinder relies on this when it looks at neighbours of edge cells.
                return (x >= 0) && (y >= 0) && (x < data.GetLength(0)) && (y < data.GetLength(1)) && data[x, y];
            }
        }

        public InputTraceInfo Clone(InputTraceInfo source)
        {

            // Copies the argument, not this instance.
            return new InputTraceInfo(source);
        }
    }
}
