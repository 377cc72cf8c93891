/*
 * Defines the point-based vertex and the equality used to key it. Vertex hashes by its Point, and
 * Comparer treats two vertices, or two boxed Points, as equal when their coordinates match.
 * ComparerHelper creates one shared Comparer on first use.
 */
using System;
using System.Drawing;
using System.Collections;

namespace Utils.GraphStructures
{
  public class Vertex
  {
    public Vertex(){}

    public override int GetHashCode()
    {
      return point.GetHashCode();
    }

    public Vertex( Point point )
    {
      this.point = point;
    }
    Point point;
    public Color color = Color.Empty;
    public int radius = 1;

    public Point Point
    {
      get{return point;}
      set{point = value;}
    }

    ArrayList neightbours;

    public ArrayList Neightbours
    {
      get
      {
        if( neightbours==null )
        {
          neightbours = new ArrayList();
        }
        return neightbours;
      }
      set{neightbours = value;}
    }

  }

  public class Comparer : IEqualityComparer
  {
    bool IEqualityComparer.Equals( object x, object y)
    {
      if(x == y)
      {
        return true;
      }

      Point v1P,v2P;
      Vertex v1 = x as Vertex,v2 = y as Vertex;
      // A value that is not a Point keeps the (-1,-1) marker, which makes the final test false.
      // Comparing a Vertex with a Point therefore returns false.
      v1P = v2P = empty;

      if( x is Point )
      {
        v1P = (Point)x;
      }

      if( y is Point )
      {
        v2P = (Point)y;
      }

      if( v1 != null && v2 != null )
      {
        // Two vertices recurse with their Points boxed, so they are equal exactly when their
        // coordinates match; this agrees with Vertex hashing by its Point.
        return ((IEqualityComparer)this).Equals( v1.Point, v2.Point );
      }

      return v1P != empty && v2P != empty && v1P.X == v2P.X && v1P.Y == v2P.Y;
    }

    public int GetHashCode(object obj)
    {
      return obj.GetHashCode();
    }

    Point empty = new Point(-1,-1);
  }

  internal static class ComparerHelper
  {
    static IEqualityComparer comparer;

    public static IEqualityComparer Comparer
    {
      get
      {
        if( comparer == null )
        {
          comparer = new Comparer();
        }

        return comparer;
      }
    }
  }
}
