/*
 * Keeps vertices and edges in hashtables keyed by themselves. V uses the point-based Comparer, so
 * vertices at the same point share one entry. Both tables are created on first use.
 */
using System.Collections;

namespace Utils.GraphStructures
{
  public class Graph
  {
    public Graph(){}

    public Graph( int capasity)
    {
      this.capasity = capasity;
    }

    protected Hashtable v;
    protected Hashtable e;
    private int capasity = 10;
    public int MSTw;
    public string ID = string.Empty;
    public int state;

    public Hashtable E
    {
      get
      {
        if( e==null )
        {
          e = new Hashtable( capasity );
        }
        return e;
      }
    }

    public Hashtable V
    {
      get
      {
        if( v==null )
        {
          v = new Hashtable( new Comparer() );
        }
        return v;
      }
    }

    public virtual void AddEdge( Edge e )
    {
      // A repeated edge object is skipped. Otherwise each endpoint is replaced by the vertex
      // already stored at its point, so edges that meet share one vertex object.
      if( !E.Contains( e ) )
      {
        Vertex v1 = (V[ e.V1 ] as Vertex);

        if( v1 == null )
        {
          V.Add( e.V1, e.V1 );
        }
        else
        {
          e.V1 = v1;
        }

        // Looked up after V1 is stored, so two endpoints at one point share one vertex.
        Vertex v2 = (V[ e.V2 ] as Vertex);

        if( v2 == null )
        {
          V.Add( e.V2, e.V2 );
        }
        else
        {
          e.V2 = v2;
        }

        E.Add( e, e );
      }
    }

  }
}
