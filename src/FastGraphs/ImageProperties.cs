using System.Collections;
using Utils.GraphStructures;

namespace Utils.FastGraphs
{
  /// <summary>
  /// Result of extraction: segments plus flat parent/child lists standing in for the hierarchies.
  /// </summary>
  public class ImageProperties
  {
    public ImageProperties()
    {
      segments = new ArrayList();
      agregateGraph = new ArrayList();
      layoutGraph = new ArrayList();
    }

    ArrayList segments;
    ArrayList agregateGraph;
    ArrayList layoutGraph;

    public ArrayList Segments
    {
      get{return segments;}
      set{segments = value;}
    }

    /// <summary>
    /// Hierachial structure for agregate graph
    /// </summary>
    public ArrayList AgregateGraph
    {
      get{return agregateGraph;}
      set{agregateGraph = value;}
    }

    /// <summary>
    /// Hierachial structure for markup graph
    /// </summary>
    public ArrayList LayoutGraph
    {
      get{return layoutGraph;}
      set{layoutGraph = value;}
    }

    /// <summary>
    /// Linear scan returning the first row with a matching child Id, or null.
    /// </summary>
    public HieraicalStorageItem FindInAgregateGraph( string ID )
    {
      foreach( HieraicalStorageItem item in AgregateGraph )
      {
        if( item.Id == ID )
        {
          return item;
        }
      }
      return null;
    }

    /// <summary>
    /// Walks up from the first row's Id and returns the Id one level below the last one found.
    /// Throws if AgregateGraph is empty.
    /// </summary>
    public string FindRootID()
    {
      string ID = ((HieraicalStorageItem) AgregateGraph[0]).Id;
      // temporary ID is here becasue we need to hang on one level above current
      // so we "sacrifice" one level above initial ID
      string temporaryID = ID;

      HieraicalStorageItem par = FindInAgregateGraph( ID );

      // The loop ends when a parent is empty or has no row of its own.
      while( par != null && par.ParentId != string.Empty )
      {
        // temporaryID trails ID by one step, which gives the one level below the top.
        temporaryID = ID;
        ID = par.ParentId;
        par = FindInAgregateGraph( ID );
      }

      return temporaryID;
    }

    /// <summary>
    /// Linear scan by Id; returns null when no segment matches.
    /// </summary>
    public SegmentProterties FindInSegments( string ID )
    {
      foreach( SegmentProterties sp in Segments)
      {
        if( sp.Id == ID )
        {
          return sp;
        }
      }
      return null;
    }

  }
}
