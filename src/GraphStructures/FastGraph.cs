/*
 * Extends Graph with staging lists and a tree of child graphs. Edges added here go into the FE and
 * FV lists rather than the base hashtables, and Purge later moves them into V and E. Child graphs
 * form a tree that GetFlatChildrenList and Contains walk recursively. Every list property creates
 * its list on first use.
 */
using System.Collections;

namespace Utils.GraphStructures
{
  public class FastGraph: Graph
  {
    protected internal ArrayList fv;
    protected internal ArrayList fe;
    protected internal ArrayList fg;

    protected int treshValue;
    public object tag;

	  public FastGraph() : base(0){}

    public FastGraph( int capasity):base( capasity) { }

    protected ArrayList childGraps;

    /// <summary>
    /// Adds all direct children first, then each child's descendants in turn; the null check lets
    /// leaf graphs return without allocating a list.
    /// </summary>
    public void GetFlatChildrenList( ArrayList list )
    {
      if( childGraps != null )
      {
        list.AddRange( ChildGraphs );
        foreach( FastGraph child in ChildGraphs )
        {
          child.GetFlatChildrenList( list );
        }
      }
    }

    /// <summary>
    /// Checks current graph has as parent graph in the list of childs
    /// </summary>
    public bool Contains( FastGraph fg )
    {
      if( fg == this )
      {
        return false;
      }
      // A graph with a different TreshValue is never reported, and because each child repeats this
      // test, a subtree under such a child is not searched.
      if( TreshValue!=fg.TreshValue )
      {
        return false;
      }
      if( childGraps != null )
      {
        if( ChildGraphs.Contains( fg ) ) 
        {
          return true;
        }

        foreach( FastGraph child in ChildGraphs)
        {
          if( child.Contains( fg ) )
          {
            return true;
          }
        }
      }
      return false;
    }

    public ArrayList ChildGraphs
    {
      get
      {
        if( childGraps == null )
        {
          childGraps = new ArrayList();
        }

        return this.childGraps;
      }
    }

    public ArrayList FE
    {
      get
      {
        if( fe == null ) 
        {
          fe = new ArrayList();
        }
        return fe;
      }
    }

    public override void AddEdge( Edge e )
    {
      // A repeated edge object is ignored. Vertices are found with IndexOf, which falls back to
      // reference equality because Vertex keeps the default Equals, and are added only when
      // absent.
      if( !FE.Contains( e ) )
      {
        int v1ind = FV.IndexOf( e.V1 );
        int v2ind = FV.IndexOf( e.V2 );

        if( v1ind < 0 )
        {
          FV.Add( e.V1 );
        }

        if( v2ind < 0 )
        {
          FV.Add( e.V2 );
        }

        FE.Add( e );
      }

    }
    public ArrayList FG
    {
      get
      {
        if( fg==null )
        {
          fg = new ArrayList();
        }
        return this.fg;
      }
    }

    public ArrayList FV
    {
      get
      {
        if( fv==null )
        {
          fv = new ArrayList();
        }
        return this.fv;
      }
    }

    public int TreshValue
    {
      get{return treshValue;}
      set{treshValue = value;}
    }

    public void Purge()
    {

      // The count is taken first because each pass removes index 0. Entries already present in V
      // or E are skipped, so repeated Purge calls add no duplicates.
      int count = FV.Count;

      for( int i =0; i<count; i++ )
      {
        if( !V.Contains( fv[ 0 ] ) )
        {
          V.Add( fv[ 0 ],fv[ 0 ] );
        }

        fv.Remove( fv[ 0 ] );
      }

      count = FE.Count;

      for( int i =0; i<count; i++ )
      {
        if( !E.Contains( fe[ 0 ] ) )
        {
          E.Add( fe[ 0 ],fe[ 0 ] );
        }

        fe.Remove( fe[ 0 ] );
      }
    }
  }
}
