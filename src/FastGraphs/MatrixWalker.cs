using System;
using System.Drawing;
namespace Utils.FastGraphs
{
	public delegate void MatrixWalkerDelegate( int x,int y );

	/// <summary>
	/// Represents traversing logics of every cell of a matrix.
	/// </summary>
	public class MatrixWalker
	{
		private Size sizeCore;
		private ProgressDelegate progressDelegateCore;

		/// <summary>
		/// Constructor, initializes the walker without progress notification.
		/// </summary>
		/// <param name="size"></param>
		public MatrixWalker(Size size)
			: this(size, null)
		{
		}

		/// <summary>
		/// Constructor, initializes all necessary fields.
		/// </summary>
		/// <param name="size"></param>
		/// <param name="progressDelegate"></param>
		public MatrixWalker(Size size, ProgressDelegate progressDelegate)
		{
			sizeCore = size;
			progressDelegateCore = progressDelegate;
		}

		/// <summary>
		/// Calls the specified <paramref name="representor"/> for each cell,
		/// column by column, and reports the progress after each column.
		/// </summary>
		/// <param name="representor"></param>
		public void Walk(MatrixWalkerDelegate representor)
		{
			// Walks column by column: x is the outer loop, so every cell of a column is visited
			// before the next column starts. Progress is reported once per column as x * 100 /
			// Width, so it starts at 0 and never reaches 100; for a width of 200 the last report
			// is 99.
			for (int x = 0; x < sizeCore.Width; x++)
			{
				for (int y = 0; y < sizeCore.Height; y++)
					representor(x, y);
				if (progressDelegateCore != null)
					progressDelegateCore(x * 100 / sizeCore.Width);
			}
		}
	}

	/// <summary>
	/// Representses vertexes and edges creation logics.
	/// </summary>
	public class ImageGraphCreator
	{
		private Graph result;
		private Bitmap bitmapCore;
		private Rectangle bitmapRect;

		private bool processOnlyDirrectNeightboursCore = false;

		private Array edgeTypeValues = System.Enum.GetValues(typeof(EdgeType));


		public ImageGraphCreator()
		{
		}

		/// <summary>
		/// Creates the graph from the <see cref="Bitmap"/> image.
		/// </summary>
		/// <param name="bmp"></param>
		/// <param name="progressDelegate"></param>
		/// <returns></returns>
		public Graph CreateGraphFromImage(Bitmap bmp, ProgressDelegate progressDelegate)
		{
			// These fields are overwritten on every call and read by the walker callbacks, so one
			// instance must build only one graph at a time.
			result = new Graph(bmp.Size);
			bitmapCore = bmp;
			bitmapRect = new Rectangle(Point.Empty, bitmapCore.Size);
			// Two full passes are needed. EdgesCreator reads the colour of the neighbour vertex,
			// and in column order that vertex may not exist yet during a single pass.
			MatrixWalker walker = new MatrixWalker(bmp.Size, progressDelegate);

			//first create all vertexes
			walker.Walk(new MatrixWalkerDelegate(VertexesCreator));
			//then create edges
			walker.Walk(new MatrixWalkerDelegate(EdgesCreator));
			return result;
		}

		/// <summary>
		/// Gets or sets a value indicating what we should calculate
		/// only neigbours of the next pixel and skip diagonal neigbours
		/// </summary>
		public bool ProcessOnlyDirrectNeightbours
		{
			get { return processOnlyDirrectNeightboursCore; }
			set { processOnlyDirrectNeightboursCore = value; }
		}


		/// <summary>
		/// Creates a new vertex.
		/// </summary>
		/// <param name="x">The x coords.</param>
		/// <param name="y">The y coords.</param>
		public void VertexesCreator(int x, int y)
		{
			Color color = bitmapCore.GetPixel(x, y);
			result.Vertexes[x, y] = new Vertex(color);
		}

		/// <summary>
		/// Gets the neigbour's coords for the specified <paramref name="eType"/>
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="eType"></param>
		/// <returns></returns>
		public static Point GetPoint(int x, int y, EdgeType eType)
		{
			// Moves one step on each axis that the type names. Y grows downward, so Top means y -
			// 1. The result can lie outside the bitmap; callers check it with AllowProcess.
			Point newp = new Point(x, y);
			if (eType == EdgeType.BottomLeft || eType ==
				EdgeType.Left || eType == EdgeType.TopLeft)
				newp.X--;
			if (eType == EdgeType.BottomRight || eType == EdgeType.Right
				|| eType == EdgeType.TopRight)
				newp.X++;
			if (eType == EdgeType.BottomRight || eType ==
				EdgeType.Bottom || eType == EdgeType.BottomLeft)
				newp.Y++;
			if (eType == EdgeType.TopRight || eType == EdgeType.Top
				|| eType == EdgeType.TopLeft)
				newp.Y--;
			return newp;
		}

		/// <summary>
		/// Gets an opposite value for the specified <paramref name="eType"/>.
		/// Opposite values corresponds to direction of the vertex traversing.
		/// </summary>
		/// <param name="eType"></param>
		/// <returns></returns>
		protected EdgeType GetOpositeValue(EdgeType eType)
		{
			// Each direction maps to its mirror. An edge stored under a type at one pixel is
			// therefore found under the opposite type at the neighbour.
			switch (eType)
			{
				case EdgeType.Bottom:
					return EdgeType.Top;
				case EdgeType.BottomLeft:
					return EdgeType.TopRight;
				case EdgeType.BottomRight:
					return EdgeType.TopLeft;
				case EdgeType.Left:
					return EdgeType.Right;
				case EdgeType.Right:
					return EdgeType.Left;
				case EdgeType.Top:
					return EdgeType.Bottom;
				case EdgeType.TopLeft:
					return EdgeType.BottomRight;
				case EdgeType.TopRight:
					return EdgeType.BottomLeft;
				default:
					return EdgeType.Left;
			}
		}

		/// <summary>
		/// Indicates what we can traverse throw the specified <paramref name="p"/> 
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		protected bool AllowProcess(Point p)
		{
			return bitmapRect.Contains(p);
		}

		/// <summary>
		/// Calculate the squared euclidian distance between two colors.
		/// </summary>
		/// <param name="c1"></param>
		/// <param name="c2"></param>
		/// <returns></returns>
		protected int CalcDistance(Color c1, Color c2)
		{
			int r = c1.R - c2.R;
			int g = c1.G - c2.G;
			int b = c1.B - c2.B;
			// The result ranges from 0 to 3 * 255 * 255 = 195075, so it fits easily in an int.
			return r * r + b * b + g * g;
		}

		/// <summary>
		/// Creates edges for the specified pixel.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public void EdgesCreator(int x, int y)
		{
			Point p = new Point(x, y);
			if (!AllowProcess(p))
				return;

			// EdgesInfo slots are created lazily, by whichever of the two pixels reaches them
			// first.
			EdgesInfo currentEdges = result.Edges[x, y];
			if (currentEdges == null)
				result.Edges[x, y] = currentEdges= new EdgesInfo();
			foreach (EdgeType type in edgeTypeValues)
			{
				// Enum.GetValues returns the values in ascending order. Returning at the first
				// value above 3 therefore drops all later types. This relies on the direct
				// neighbours being the values 0 to 3.
				if(ProcessOnlyDirrectNeightbours && (int)type > 3)
					return;
				Point tp = ImageGraphCreator.GetPoint(x, y, type);
				if (AllowProcess(tp))
				{
					EdgesInfo neiEdges = result.Edges[tp.X, tp.Y];
					if (neiEdges == null)
						result.Edges[tp.X, tp.Y] = neiEdges = new EdgesInfo();

					//we still does not process this edge
					Edge tempCurrentEdge = currentEdges.GetEdge(type);
					Edge tempNextEdge = neiEdges.GetEdge(GetOpositeValue(type));
					
					//that can ocure the for cases:
					//either we had already processed curren or neigbour edge
					//or both current and neigbour edges was processed yet
					if (tempNextEdge == null || tempCurrentEdge == null)
					{
						//if wann't, than has to be the edge created
						if (tempNextEdge != null)
							currentEdges.SetEdge(type, tempNextEdge);
						if (tempCurrentEdge != null)
							neiEdges.SetEdge(GetOpositeValue(type), tempCurrentEdge);
						// A new edge is built only when neither side has one. Each pixel pair gets
						// a single Edge object, shared by both EdgesInfo slots and added to
						// EdgesList once. Its weight is the squared colour distance of the two
						// pixels.
						if (tempNextEdge == null && tempCurrentEdge == null)
						{
							//else creat it
							Edge gEdge = new Edge(CalcDistance(result.Vertexes[x, y].Color,
								result.Vertexes[tp.X, tp.Y].Color), p, tp);
							currentEdges.SetEdge(type, gEdge);
							neiEdges.SetEdge(GetOpositeValue(type), gEdge);
							result.EdgesList.Add(gEdge);
						}
					}
				}
			}
		}

	}
}
