/*
 * Joins two vertices with an integer weight; the weight field is internal, so code in this
 * assembly can set it directly.
 */
namespace Utils.GraphStructures
{
  public class Edge
  {

    public Edge()
    { }

    public Edge( Vertex v1, Vertex v2, int weight)
    {
      this.v1 = v1;
      this.v2 = v2;

      this.weight = weight;
    }

    private Vertex v1;
    private Vertex v2;
    internal int weight;

    public Vertex V1
    {
      get{return v1;}
      set{v1 = value;}
    }

    public Vertex V2
    {
      get{return v2;}
      set{v2 = value;}
    }

    public int Weight
    {
      get{return weight;}
      set{weight = value;}
    }

  }
}
