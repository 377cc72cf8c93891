/*
 * Models an image as a grid graph. Graph keeps one Vertex slot and one EdgesInfo slot per cell,
 * indexed [x, y] with width first, plus a flat edge list. FromImage hands the bitmap and progress
 * callback to ImageGraphCreator, and DoSegmentation passes this graph to a GraphSegmentator, so
 * both work through the arrays and list exposed here. A Vertex joins a segment by assignment, and
 * each EdgesInfo holds up to eight edges keyed by EdgeType.
 */
using System.Drawing;
using System.Collections;
using Utils.Tracer;

namespace Utils.FastGraphs
{
    public class Graph
    {
        private Vertex[,] vertexes;
        private EdgesInfo[,] edges;
        private ArrayList edgesList;
        private Size sizeCore;

        public Graph(Size size)
        {
            // Both arrays start with every cell null, and the properties hand out the live arrays,
            // so callers fill them in place.
            vertexes = new Vertex[size.Width, size.Height];
            edges = new EdgesInfo[size.Width, size.Height];
            edgesList = new ArrayList();

            sizeCore = size;
        }

        public Size Size
        {
            get { return sizeCore; }
        }

        public Vertex[,] Vertexes
        {
            get { return vertexes; }
        }

        public EdgesInfo[,] Edges
        {
            get { return edges; }
        }

        public ArrayList EdgesList
        {
            get { return edgesList; }
        }

        public void DoSegmentation()
        {
            GraphSegmentator segmentator = new GraphSegmentator(this);
            segmentator.DoSegmentation();
        }

        public static Graph FromImage(Bitmap bmp, ProgressDelegate progressDelegate)
        {
            ImageGraphCreator creator = new ImageGraphCreator(); 
            return creator.CreateGraphFromImage(bmp, progressDelegate);
        }
    }

    public class Vertex
    {
        protected Color color;
        protected SegmentInfo parentSegment;

        public Vertex(Color color)
        {
            Color = color;
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public SegmentInfo ParentSegment
        {
            get
            {
                return parentSegment;
            }
            // Assigning a non-null segment also calls its AddVertex, so each assignment registers
            // the vertex again; assigning null only clears the reference.
            set
            {
                parentSegment = value;
                if (parentSegment != null)
                    parentSegment.AddVertex(this);
            }
        }
    }

    public class Edge
    {
        protected int weight;
        protected Point p1;
        protected Point p2;

        public Edge(int weight, Point p1, Point p2)
        {

            this.weight = weight;
            this.p1 = p1;
            this.p2 = p2;
        }

        public int Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        public Point P1
        {
            get { return p1; }
        }
        public Point P2
        {
            get { return p2; }
        }

    }

    public class EdgesInfo
    {
        private Edge[] edges;
        public EdgesInfo()
        {
            // GetEdge and SetEdge index by the EdgeType's integer value, which must lie in 0..7 or
            // the array access throws.
            edges = new Edge[8];
        }

        public Edge GetEdge(EdgeType eType)
        {
            return edges[(int)eType];
        }

        public void SetEdge(EdgeType eType, Edge value)
        {
            edges[(int)eType] = value;
        }
    }

}
