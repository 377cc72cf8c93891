using System;
using System.Collections;
using System.Drawing;
using Utils.GraphStructures;

namespace Utils.GraphAlgorithms
{
    /// <summary>
    /// Description of GraphAlgorithms.
    /// </summary>
    public static class GraphAlgorithms
    {
        #region Clusterization
        /// <summary>
        /// Uses a minimum cluster size of 60 vertices. Segments with fewer vertices are folded flat
        /// into a neighbour instead of becoming their own node in the hierarchy.
        /// </summary>
        public static ICollection GetClusterization(FastGraph graph, Size sz)
        {
            return GetClusterization(graph, sz, 60);
        }

        /// <summary>
        /// These fields are shared by every call. GetClusterizationCore replaces clusters and
        /// tempClusters when it starts, so two calls must not overlap. counter is never reset, so
        /// IDs keep growing across calls.
        /// </summary>
        static ArrayList clusters;
        
        static ArrayList tempClusters;
        static int counter;
        /// <summary>
        /// Builds a hierarchy of merged regions in up to 16 weight stages and returns the top-level
        /// nodes created at each stage.
        /// </summary>
        public static ICollection GetClusterization(FastGraph graph, Size sz, int minClusterSize)
        {
            // Отсортируем рёбра GraphStructures.Edge по их весу
            ArrayList edges = new ArrayList(graph.FE);
            // The stage arithmetic in GetClusterizationCore takes the first edge as the lightest
            // and the last as the heaviest, so this order must be kept.
            edges.Sort(new EdgesComparer());

            // Сформируем оболочку для быстрого доступа
            // Создаётся начальная сегментация для частных случаев
            // Для remapper-а в каждой ячейке находится подграф,
            // состоящий из одной вершины, т.е. все рёбра находятся "вне" ячеек 
            GraphStoreHelper prevClusterization = new GraphStoreHelper(sz.Width, sz.Height);
            // Each vertex starts as its own one-vertex graph, stored at its pixel position. Every
            // edge therefore starts out linking two different graphs.
            foreach (Vertex v in graph.FV)
            {
                FastGraph g = new FastGraph();
                g.FV.Add(v);
                prevClusterization.Set(v.Point, g);
            }

            return GetClusterizationCore(prevClusterization, edges, minClusterSize);
        }

        public static ICollection GetClusterizationCore(GraphStoreHelper prevClusterization, ArrayList edges, int minClusterSize)
        {
            clusters = new ArrayList();
            tempClusters = new ArrayList();
            // На картинке нет ни одного пикселя или только один пиксель,
            // вообще говоря, такого не должно быть, 
            // но рисунок-то пользователь рисует, поэтому здесь в таком случае просто выходим.
            if (edges.Count == 0)
                return null;

            // The weight range is cut into 16 equal steps. Each step the threshold passes starts a
            // new stage.
            int n = 16; // количество этапов кластеризации
            int min = ((Edge)edges[0]).Weight;
            int max = ((Edge)edges[edges.Count - 1]).Weight;
            // For example, weights from 0 to 195075 give a step of 12192. A range narrower than 16
            // gives 0, which is raised to 1 so the threshold still moves.
            int edgeClFactor = (max-min)/n;
            if (edgeClFactor == 0)
                edgeClFactor = 1;

            // Distance never returns a negative weight, so stage 0 covers only zero-weight edges,
            // meaning identical colours. The first positive weight moves to stage 1.
            int treshValue = 0;
            int edgeClTreshold = 0;

            // Проходимся по рёбрам и формируем итоговый результат.
            for (int k = 0; k < edges.Count; k++)
            {
                Edge e = (Edge)edges[k];

                // Выясняем в какие сегментации входят вершины
                FastGraph g2 = (FastGraph)prevClusterization.Get(e.V2.Point);
                FastGraph g1 = (FastGraph)prevClusterization.Get(e.V1.Point);

                // Если вес данного ребра достаточно большой, то выполняем ряд действий.
                // Это позволяет объединять маленькие сегменты 
                // и выделять на рисунке перья.
                if (e.Weight > edgeClTreshold)
                { //Если прошел порог по локальным пикселям - сильноблагоприятно для кластеризации
                    // Flushes the graphs built in the stage just finished before the stage number
                    // changes.
                    CheckClusters();
                    // The threshold rises by only one step per edge. After a large jump in weight,
                    // several following edges each raise it again and fail the weight test until
                    // it catches up.
                    edgeClTreshold += edgeClFactor;
                    treshValue++;
                    tempClusters.Clear();
                }

                if (CanMergeClusterization(e, g1, g2, edgeClTreshold, treshValue))
                {
                    MergeClusterization(e, g1, g2, prevClusterization, treshValue, minClusterSize);
                }
            }

            // The last stage never crosses a threshold inside the loop, so it is flushed here.
            CheckClusters();
            tempClusters.Clear();
            return clusters;
        }

        /// <summary>
        /// Keeps each graph from the current stage unless a graph in tempClusters reports it
        /// through Contains. The inner loop also tests each graph against itself.
        /// </summary>
        public static void CheckClusters()
        {
            foreach (FastGraph g in tempClusters)
            {
                bool contained = false;
                foreach (FastGraph other in tempClusters)
                {
                    if (other.Contains(g))
                    {
                        contained = true;
                        break;
                    }
                }
                if (!contained)
                    clusters.Add(g);
            }
        }

        /// <summary>
        /// Stage 0 uses the segmentation rule. Later stages accept an edge only if its weight is at
        /// most the current threshold and it joins two different, non-null graphs.
        /// </summary>
        public static bool CanMergeClusterization(Edge e, FastGraph g1, FastGraph g2, int threshold, int stage)
        {
            if (stage == 0)
                return CanMerge(e, g1, g2);

            // Stops the same pair from being wrapped in a second parent node within one stage.
            foreach (FastGraph g in tempClusters)
            {
                if (g.ChildGraphs.Contains(g1) && g.ChildGraphs.Contains(g2))
                    return false;
            }

            if (g1 == null || g2 == null)
                return false;

            // ребро проходит по одному и тому же сегменту -> не годится
            if (g1 == g2)
                return false;

            if (e.Weight <= threshold)
                return true;

            return false;
        }

        /// <summary>
        /// Takes the flat path at stage 0, or when either side is a non-empty segment under
        /// minClusterSize, because &amp;&amp; binds tighter than ||. Hierarchy nodes have no
        /// vertices of their own, so their FV.Count is 0, and the != 0 tests keep them out of the
        /// flat path.
        /// </summary>
        public static void MergeClusterization(Edge e, FastGraph g1, FastGraph g2, GraphStoreHelper prevsegmentation, int clusterizationStage, int minClusterSize)
        {
            // нужно для того, чтобы объединялись маленькие сегменты на первой стадии.
            // - у маленького сегмента не совпадает MSTw, так как вес ребра там еще нет.
            if (clusterizationStage == 0 || (g1.FV.Count != 0 && g1.FV.Count < minClusterSize || g2.FV.Count != 0 && g2.FV.Count < minClusterSize))
            {
                Merge(e, g1, g2, prevsegmentation);
                return;
            }

            // Because a hierarchy node has FV.Count 0, this swap puts a flat segment before a
            // node. The next swap then reverses that.
            if (g1.FV.Count < g2.FV.Count)
            {
                FastGraph tmp = g1;
                g1 = g2;
                g2 = tmp;
            }

            // объединим сегменты
            int MSTw = g1.MSTw;
            int MSTw2 = g2.MSTw;
            if (g1.FV.Count == 1)
                MSTw = e.Weight;
            if (g2.FV.Count == 1)
                MSTw2 = e.Weight;

            // If exactly one side is already a hierarchy node, that side goes into g1.
            if (g1.TreshValue == 0 && g2.TreshValue > 0)
            {
                FastGraph tmp = g1;
                g1 = g2;
                g2 = tmp;
            }
            if (g1.TreshValue > 0 && g2.TreshValue == 0)
            {
                // A flat segment is attached as a child of the existing node instead of creating a
                // new parent.
                g1.ChildGraphs.Add(g2);

                // g2 is flat here, so its own vertices are all of its pixels.
                foreach (Vertex v in g2.FV)
                    prevsegmentation.Set(v.Point, g1);

                g1.FE.Add(e);
                g1.MSTw = Math.Max(MSTw, MSTw2);
                return;
            }
            // Both sides become children of a new node, tagged with the stage that created it.
            FastGraph g = new FastGraph();
            g.ChildGraphs.Add(g1);
            g.ChildGraphs.Add(g2);
            g.TreshValue = clusterizationStage;
            g.ID = (counter++).ToString();
            ArrayList allChildren = new ArrayList();
            // Every pixel in the whole subtree is pointed at the new node, so later lookups return
            // the top of the hierarchy.
            g.GetFlatChildrenList(allChildren);
            foreach (FastGraph gg in allChildren)
            {
                foreach (Vertex v in gg.FV)
                    prevsegmentation.Set(v.Point, g);
            }

            g.FE.Add(e);
            g.MSTw = Math.Max(MSTw, MSTw2);

            // Registering the node here lets CheckClusters keep it at the end of the stage and
            // lets CanMergeClusterization refuse the same pair again.
            tempClusters.Add(g);
        }
        #endregion

        #region Segmentation
        /// <summary>
        /// Flat variant: greedily merges regions along edges in ascending weight order and builds
        /// no hierarchy.
        /// </summary>
        public static ICollection GetSegmentation(FastGraph graph, Size sz)
        {
            // Отсортируем рёбра GraphStructures.Edge по их весу
            ArrayList edges = new ArrayList(graph.FE);
            edges.Sort(new EdgesComparer());

            // Сформируем оболочку для быстрого доступа
            // Создаётся начальная сегментация для частных случаев
            // Для remapper-а в каждой ячейке находится подграф,
            // состоящий из одной вершины, т.е. все рёбра находятся "вне" ячеек 
            GraphStoreHelper prevSegmentation = new GraphStoreHelper(sz.Width, sz.Height);
            foreach (Vertex v in graph.FV)
            {
                FastGraph g = new FastGraph();
                g.FV.Add(v);
                prevSegmentation.Set(v.Point, g);
            }

            return GetSegmentationCore(prevSegmentation, edges);
        }

        public static ICollection GetSegmentationCore(GraphStoreHelper prevSegmentation, ArrayList edges)
        {
            // Проходимся по рёбрам и формируем итоговый результат.
            for (int k = 0; k < edges.Count; k++)
            {
                Edge e = (Edge)edges[k];
                FastGraph g2 = (FastGraph)prevSegmentation.Get(e.V2.Point);
                FastGraph g1 = (FastGraph)prevSegmentation.Get(e.V1.Point);

                if (CanMerge(e, g1, g2))
                {
                    Merge(e, g1, g2, prevSegmentation);
                }
            }

            // Many pixels point to the same graph, so the hashtable keeps one copy. state 0
            // filters out graphs already absorbed by Merge.
            ArrayList result = prevSegmentation.GetValues();
            Hashtable resultHash = new Hashtable(result.Count);
            foreach (Object res in result)
            {
                if (!resultHash.Contains(res) && ((Graph)res).state == 0)
                    resultHash.Add(res, res);
            }
            return resultHash.Values;
        }

        /// <summary>
        /// Merges when the edge is no heavier than the internal weight of either side plus 1. The
        /// looser side decides.
        /// </summary>
        public static bool CanMerge(Edge e, FastGraph g1, FastGraph g2)
        {
            int p1 = g1.FV.Count;
            int p2 = g2.FV.Count;

            p1 = p1 >> 4;
            p2 = p2 >> 4;

            int cost1 = 1;
            int cost2 = 1;

            if (g1 == null || g2 == null)
                return false;

            // ребро проходит по одному и тому же сегменту -> не годится
            if (g1 == g2)
                return false;

            // For example, with MSTw 10 and 3 and cost 1, an edge of weight 11 merges (11 <= 11)
            // and one of weight 12 does not.
            if (e.Weight <= g1.MSTw + cost1 || e.Weight <= g2.MSTw + cost2)
                return true;

            return false;
        }

        /// <summary>
        /// The larger graph absorbs the smaller one, so fewer pixel cells need remapping.
        /// </summary>
        public static void Merge(Edge e, FastGraph g1, FastGraph g2, GraphStoreHelper prevsegmentation)
        {
            // объединим сегменты

            if (g1.FV.Count < g2.FV.Count)
            {
                FastGraph tmp = g1;
                g1 = g2;
                g2 = tmp;
            }

            int MSTw = g1.MSTw;
            int MSTw2 = g2.MSTw;
            // A one-vertex graph has no internal edge yet, so the joining edge stands in for its
            // weight. For example, a single vertex with MSTw 5 on the other side and an edge of 8
            // gives 8.
            if (g1.FV.Count == 1)
                MSTw = e.Weight;
            if (g2.FV.Count == 1)
                MSTw2 = e.Weight;

            g1.FE.AddRange(g2.FE);
            g1.FV.AddRange(g2.FV);

            // Runs after AddRange, but only g2's own vertices are remapped.
            foreach (Vertex v in g2.FV)
                prevsegmentation.Set(v.Point, g1);

            g1.FE.Add(e);
            g1.MSTw = System.Math.Max(MSTw, MSTw2);

            // Marks g2 as absorbed so GetSegmentationCore leaves it out. Its lists are not
            // cleared.
            g2.state = 1;
        }
        #endregion

        
        /// <summary>
        /// City-block colour distance, ranging from 0 to 765.
        /// </summary>
        public static int Distance_fast(Color c1, Color c2)
        {
            int r = Math.Abs(c1.R - c2.R);
            int g = Math.Abs(c1.G - c2.G);
            int b = Math.Abs(c1.B - c2.B);
            return r + b + g;
        }

        /// <summary>
        /// Squared Euclidean colour distance, ranging from 0 to 195075. With no square root, it
        /// ranks colours in the same order as true distance.
        /// </summary>
        public static int Distance(Color c1, Color c2)
        {
            int r = (c1.R - c2.R);
            int g = (c1.G - c2.G);
            int b = (c1.B - c2.B);
            return r * r + b * b + g * g;
        }

#region CreateGraphFromImage

        #region  Заполнение конкретного рёбра
        /// <summary>
        ///  Для того чтобы заполнить конкретное ребро необходимо указать вершину которую будем связывать
        /// и две координаты для указания второй вершины.
        /// </summary>
        /// <param name="result"> Граф по которому строим картинку </param>
        /// <param name="image"> Картинка из которой строим граф </param>
        /// <param name="v1"> Вершина которую будем связывать</param>
        /// <param name="x2"> Куда в ширину </param>
        /// <param name="y2"> Куда в длину</param>
        /// <param name="vertexArray"> Массив для получения связываемой вершины по координатам</param>
        /// <returns>
        ///  True: если нужно добавить ребро
        ///  False: если не нужно</returns>
        public static bool AddEdge(FastGraph result, byte[] image,
                                   Vertex v1, int x2, int y2,
                                   Vertex[,] vertexArray, Size size)
        {
            // true: если нужно добавить ребро
            // false: если не нужно
            Edge e = new Edge();
            
            e.V1 = v1;
            e.V2 = vertexArray[x2, y2];
            if (e.V1 == null | e.V2 == null)
                return false;

            // Ребра с одной и той же вершиной для Kruskal-а вызывают ошибку.
            if (e.V1 == e.V2)
                return false;

            // The weight comes from the pixel bytes, not from Vertex.color.
            e.Weight = Distance(GetPixel(e.V1.Point.X, e.V1.Point.Y, image, size),
                                  GetPixel(x2, y2, image, size));
            result.FE.Add(e);
            return true;
        }

        /// <summary>
        /// Every pixel gets its own vertex, because this returns 1.
        /// </summary>
        public static int CalcDetalizeStep(int x, int y, byte[] img, Size size)
        {
            return 1;
        }

        /// <summary>
        /// Coordinates outside the image return Color.Empty, whose R, G and B are 0.
        /// </summary>
        public static Color GetPixel(int x, int y, byte[] image, Size size)
        {
            if (x < 0 || y < 0 || x >= size.Width || y >= size.Height)
                return Color.Empty;

            // The array holds 3 bytes per pixel in B, G, R order, row by row with no padding. For
            // example, x=2, y=1 at width 4 gives offset 18, so bytes 18, 19 and 20 are B, G and R.
            int base_ofs = 3*(size.Width*y + x);
            return Color.FromArgb(
                image[base_ofs + 2],
                image[base_ofs + 1],
                image[base_ofs]);

        }
        #endregion          

        /// <summary>
        /// With k, n and mm all 1, the nested loops place exactly one vertex per pixel.
        /// </summary>
        public static FastGraph CreateGraphFromImageold(Bitmap image)
        {
            // задаём шаг алгоритма
            int k = 1;
            int n = 1;

            // Массив для хранения ссылок построенных вершин,
            // чтобы можно было связь их рёбрами
            Vertex[,] vertexArray;
            // создаём граф
            FastGraph result = new FastGraph(image.Width * image.Height);
            vertexArray = new Vertex[image.Width, image.Height];
            // байт зашит для картинки 3 байта на пиксел
            int bitmapData = image.Width * image.Height * 3;
            byte[] pixelData = new byte[bitmapData];
            // current - указатель массива
            int current = 0;
            // делаем массив с пикселами
            for (int y = 0; y < image.Height; y++)
                for (int x = 0; x < image.Width; x++)
                {
                    Color c = image.GetPixel(x, y);
                    pixelData[current] = c.B;
                    pixelData[current + 1] = c.G;
                    pixelData[current + 2] = c.R;
                    current += 3;
                }
            // Построение вершин

            for (int y = 0; y < image.Height; y = y + n)
                for (int x = 0; x < image.Width; x = x + k)
                {

                    int mm = CalcDetalizeStep(x, y, pixelData, image.Size);
                    // mm3 offsets a block's vertex to its centre. It is 0 when mm is 1.
                    int mm3 = mm / 2;
                    for (int n2 = 0; n2 < n; n2+=mm)
                        for (int k2 = 0; k2 < k; k2+=mm)
                        {
                            int xx = x + k2 + mm3;
                            int yy = y + n2 + mm3;
                            if (xx > image.Width-1)
                                xx = image.Width-1;
                            if (yy > image.Height-1)
                                yy = image.Height-1;
                            Vertex v = new Vertex(new Point(xx, yy));
                            v.color = GetPixel(xx, yy, pixelData, image.Size);
                            v.radius = mm;
                            result.FV.Add(v);
                            // Every cell of the mm by mm block, clamped to the image, points to
                            // the same vertex. AddEdge therefore skips self-links between such
                            // cells.
                            for (int zon1 = 0; zon1 < mm; zon1++)
                                for (int zon2 = 0; zon2 < mm; zon2++)
                                {
                                    int xxx = x + k2 + zon1;
                                    int yyy = y + n2 + zon2;
                                    if (xxx > image.Width - 1)
                                        xxx = image.Width - 1;
                                    if (yyy > image.Height - 1)
                                        yyy = image.Height - 1;
                                    vertexArray[xxx, yyy] = v;
                                }
                            }
                }
            for (int y = 0; y < image.Height; y ++)
                for (int x = 0; x < image.Width; x ++)
                {
                    Vertex v1 = vertexArray[x, y];
                    if (v1 == null)
                        continue;
                    int n1 = 1;
                    // Мы делаем так, чтобы граф был связным
                    if ((x - n1) >= 0)
                        AddEdge(result, pixelData, v1, x - n1, y, vertexArray, image.Size);
                    if ((y - n1) >= 0)
                        AddEdge(result, pixelData, v1, x, y - n1, vertexArray, image.Size);
                    
                    if ((x - n1) >= 0 && (y - n1) >= 0)
                        AddEdge(result, pixelData, v1, x - n1, y - n1, vertexArray, image.Size);
                    if (x<image.Width - n1&&x>=0&& (y - n1) >= 0)
                        AddEdge(result, pixelData, v1, x + n1, y - n1, vertexArray, image.Size);
                }
            return result;
        }

        /// <summary>
        /// Produces the B, G, R layout that GetPixel reads. Alpha is dropped.
        /// </summary>
        private static byte[] CreateImageByteArray(Bitmap image)
        {
            int bitmapData = image.Width * image.Height * 3;
            byte[] result = new byte[bitmapData];
            int current = 0;

            for (int y = 0; y < image.Height; y++)
                for (int x = 0; x < image.Width; x++)
                {
                    Color c = image.GetPixel(x, y);
                    result[current] = c.B;
                    result[current + 1] = c.G;
                    result[current + 2] = c.R;
                    current += 3;
                }

            return result;
        }

        /// <summary>
        /// Builds one vertex per pixel, added to FV in row order, and links each pixel to its 8
        /// neighbours by colour distance.
        /// </summary>
        public static FastGraph CreateGraphFromImage(Bitmap image)
        {
            FastGraph result = new FastGraph(image.Width * image.Height);
            Vertex[,] vertexArray = new Vertex[image.Width, image.Height];

            byte[] pixelData = CreateImageByteArray(image);

            // Построение вершин

            for (int y = 0; y < image.Height; y++)
                for (int x = 0; x < image.Width; x ++)
                {
                    Vertex v = new Vertex(new Point(x, y));
                    v.color = GetPixel(x, y, pixelData, image.Size);
                    v.radius = 1;
                    result.FV.Add(v);
                    vertexArray[x, y] = v;
                }

            for (int y = 0; y < image.Height; y ++)
                for (int x = 0; x < image.Width; x ++)
                {
                    Vertex v1 = vertexArray[x, y];
                    if (v1 == null)
                        continue;
                    int n1 = 1;
                    // Мы делаем так, чтобы граф был связным
                    if ((x - n1) >= 0)
                        AddEdge(result, pixelData, v1, x - n1, y, vertexArray, image.Size);
                    if ((y - n1) >= 0)            
                        AddEdge(result, pixelData, v1, x, y - n1, vertexArray, image.Size);
                    
                    if ((x - n1) >= 0 && (y - n1) >= 0)
                        AddEdge(result, pixelData, v1, x - n1, y - n1, vertexArray, image.Size);
                    // The up-right neighbour exists only before the last column.
                    if (x < image.Width - n1 && x >= 0 && (y - n1) >= 0)
                        AddEdge(result, pixelData, v1, x + n1, y - n1, vertexArray, image.Size);
                }
            return result;
        }

#endregion

        #region Common MST_Kruskal
        /// <summary>
        /// Выбирает из кол-ции ребер минимальное/максимальное
        /// </summary>
        /// <param name="source"></param>
        /// <param name="findMin"></param>
        /// <returns></returns>
        public static Edge FindEdge(ICollection source, bool findMin)
        {
            // Returns null for an empty collection. On ties, the first edge enumerated wins.
            int min = int.MaxValue;
            int max = int.MinValue;
            Edge edge = null;
            foreach (Edge _edge in source)
            {
                if (findMin)
                {
                    if (_edge.Weight < min)
                    {
                        min = _edge.Weight;
                        edge = _edge;
                    }
                }
                else
                {
                    if (_edge.Weight > max)
                    {
                        max = _edge.Weight;
                        edge = _edge;
                    }
                }
            }
            return edge;
        }

        #endregion

        #region Clustering

        public static int CalcVertexDistance(Vertex v1, Vertex v2)
        {
            Point p1 = v1.Point;
            Point p2 = v2.Point;

            // The same point returns -1, not 0, so it can be told apart from any real squared
            // distance.
            if (p1 == p2)
                return -1;

            int x = p1.X - p2.X;
            int y = p1.Y - p2.Y;

            return x * x + y * y;
        }

        /// <summary>
        /// Pairwise scan, so time grows with the square of the vertex count. Neighbours are
        /// vertices within one pixel in x and y.
        /// </summary>
        public static ArrayList GetBorderVertexes(Graph g)
        {
            ArrayList result = new ArrayList();
            ArrayList currentNeightbours = new ArrayList();

            int cnt = 0;
            // Go throught every vertex in the image to find if it has neightbour or not
            foreach (Vertex v1 in g.V.Values)
            {
                // Clear map every time
                currentNeightbours.Clear();

                foreach (Vertex v2 in g.V.Values)
                {
                    // Check that we are talking about different vertexes
                    if (v1 == v2)
                        continue;

                    // Are our points near to each other?
                    if (Math.Abs(v1.Point.X - v2.Point.X) <= 1 && Math.Abs(v1.Point.Y - v2.Point.Y) <= 1)
                    {
                        // So count them as neightbours
                        cnt++;
                        currentNeightbours.Add(v2);
                    }
                }

                // if we have less then 8 neightbours then we have
                // border vertex
                // we also skip pixels with a single neightbour
                if (cnt < 8 && cnt != 1)
                {
                    // A vertex with fewer than 8 neighbours is a border vertex, except one with
                    // exactly 1. Isolated vertices with 0 are kept. Neighbours are appended to
                    // whatever Neightbours already holds.
                    result.Add(v1);
                    // Save neightbours
                    v1.Neightbours.AddRange(currentNeightbours);
                }
                
                // Clean counter
                cnt = 0;
            }

            return result;
        }

        /// <summary>
        /// Depth-first search from current to start. The returned path runs from start back to
        /// current, or is null. Only the first unvisited neighbour is followed. If that branch
        /// fails, null is returned without trying the others. Recursion depth equals path length.
        /// </summary>
        public static ArrayList GetContur(ArrayList done, Vertex current, Vertex start)
        {
            // If we found a path to start then add him to path!
            if (current == start)
            {
                ArrayList result = new ArrayList();
                result.Add(current);
                return result;
            }

            // Iterate neightbours
            foreach (Vertex neightbour in current.Neightbours)
            {
                if (neightbour == current)
                    continue;

                // Process every element only once
                // for current item
                if (!done.Contains(neightbour))
                {
                    // Add current to done list
                    // for next iteration
                    done.Add(neightbour);

                    // Try to find path from current neightbour base
                    ArrayList nextResult = GetContur(done, neightbour, start);

                    // If we found some small path then do add current item to result too
                    if (nextResult != null)
                        nextResult.Add(current);

                    // And return our path now
                    return nextResult;
                }
            }

            // we haven't found considerable path
            return null;
        }

        /// <summary>
        /// Computes k cosine coefficients over a 10000 by 10000 grid. Each vertex adds 100 times
        /// the product of the same-frequency cosines of its X and Y.
        /// </summary>
        public static ArrayList TransformBorderToFourier(ArrayList vertexes, int k)
        {
            ArrayList result = new ArrayList();
            double current;
            double alpha;

            int size = 10000;
            for (int i = 0; i < k; i++)
            {
                current = 0;
                if (i == 0)
                {
                    // At i = 0 every cosine is 1. The coefficient becomes 0.01 times 100 times the
                    // vertex count, which equals the vertex count.
                    alpha = Math.Sqrt(1.0 / size);
                }
                else
                {
                    alpha = Math.Sqrt(2.0 / size);
                }
                foreach (Vertex v in vertexes)
                {
                    current +=
                        100 * Math.Cos((Math.PI * (2.0 * v.Point.X + 1.0) * i) / (2.0 * size)) *
                        Math.Cos((Math.PI * (2.0 * v.Point.Y + 1.0) * i) / (2.0 * size));
                }
                result.Add(alpha * current);
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the picture from the coefficients on the same basis. The result goes in the red
        /// channel, green and blue are fixed at 50, and values are clamped to 0..255.
        /// </summary>
        public static void TransformFourierToBitmap(ArrayList koefficients, Bitmap bmp)
        {
            double current;
            int size = 10000;

            for (int j = 0; j < bmp.Width; j++)
            {
                for (int i = 0; i < bmp.Height; i++)
                {
                    current = 0;
                    for (int k1 = 0; k1 < koefficients.Count; k1++)
                    {
                        current += ((double)koefficients[k1])
                        * Math.Cos((Math.PI * (2.0 * j + 1.0) * k1) / (2.0 * size)) * Math.Cos((Math.PI * (2.0 * i + 1.0) * k1) / (2.0 * size));
                    }
                    // For example, with only coefficient 0 set to 5000, every pixel gets 5000 / 50
                    // = 100.
                    current = (current) / 50;
                    if (current > 255)
                        current = 255;
                    if (current < 0)
                        current = 0;


                    Color c = Color.FromArgb((int)current, 50, 50);
                    bmp.SetPixel(j, i, c);
                }
            }
        }

        public static GraphProperties GetGraphProperties(Graph g, Graph big)
        {
            GraphProperties r = new GraphProperties();
            ArrayList borderVertexes = GetBorderVertexes(g);

            // Do correct up child refferences
            foreach (Vertex v in borderVertexes)
            {
                ArrayList ns = new ArrayList(v.Neightbours);

                foreach (Vertex v2 in ns)
                {
                    if (!borderVertexes.Contains(v2))
                        v.Neightbours.Remove(v2);
                }

                // GetBorderVertexes appends at most 7 neighbours, and filtering only removes
                // entries. A count above 7 therefore means Neightbours held entries before that
                // call.
                if (v.Neightbours.Count > 7)
                {
                    throw new Exception("You are wrong!");
                }
            }


            if (borderVertexes.Count == 0)
                return null;

            BorderElement border;
            // We have a list of verteces to build contur for.
            // We begin from first one
            Vertex first = (Vertex)borderVertexes[0];

            // The first border vertex must keep at least one border neighbour, or this index
            // throws.
            Vertex second = (Vertex)first.Neightbours[0];
            
            // Dropping the direct link makes the search reach second by going around the border
            // rather than in one step.
            first.Neightbours.Remove(first.Neightbours[0]);

            // No contour is found when the search cannot get round to second; the border stays empty.
            ArrayList conture = GetContur(new ArrayList(), first, second);
            if (conture != null)
            {
                // So now we have contur in conture list we just add them to borders
                foreach (Vertex ve in conture)
                {
                    border = new BorderElement();
                    border.Color = ve.color;
                            border.Point = ve.Point;
                            border.NeightbourID = string.Empty;
                    r.BorderElements.Add(border);
                }
            }

            return r;
        }
        #endregion

        /// <summary>
        /// Collects the edges of big that have one end in g1 and the other in g2, together with
        /// their end vertices.
        /// </summary>
        public static Graph FindBorderGraph(Graph g1, Graph g2, Graph big)
        {
            Graph result = new Graph();
            foreach (Edge e in big.E.Values)
            {
                if ((g1.V.Contains(e.V1) && g2.V.Contains(e.V2)) || (g1.V.Contains(e.V2) && g2.V.Contains(e.V1)))
                {
                    result.E.Add(e, e);

                    if (!result.V.Contains(e.V1))
                        result.V.Add(e.V1, e.V1);
                    if (!result.V.Contains(e.V2))
                        result.V.Add(e.V2, e.V2);
                }
            }
            return result;
        }

        public static Graph MinimumSpanningTree_Kruskal(Graph source)
        {
            Graph result = new Graph();

            // The count is taken before the loop, because every pass removes an edge from source.
            // The source graph ends up with no edges.
            int numOfEdges = source.E.Count;
            // Each vertex of the result points to the vertex list of its tree.
            Hashtable trees = new Hashtable(ComparerHelper.Comparer);

            for (int i = 0; i < numOfEdges; i++)
            {
                // Выбор минимального ребра
                Edge min = FindEdge(source.E.Values, true);
                if (min == null)
                {
                    return result;
                }
                // Удаляем его из графа
                source.E.Remove(min);
                // Если оно не цикл, то оставляем его, в противном случае удаляем

                // Проверяем не лежат ли обе вершины уже в одном дереве нашего MST
                ArrayList tree1 = (ArrayList)trees[min.V1] ?? new ArrayList(new Vertex[] { min.V1 });
                ArrayList tree2 = (ArrayList)trees[min.V2] ?? new ArrayList(new Vertex[] { min.V2 });
                if (tree1 != tree2)
                {
                    result.E.Add(min, min);

                    if (!result.V.Contains(min.V1))
                        result.V.Add(min.V1, min.V1);
                    if (!result.V.Contains(min.V2))
                        result.V.Add(min.V2, min.V2);

                    // The two trees become one.
                    trees[min.V1] = tree1;
                    foreach (Vertex v in tree2)
                    {
                        tree1.Add(v);
                        trees[v] = tree1;
                    }
                }
            }
            return result;
        }
    }
}
