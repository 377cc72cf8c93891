/*
 * Turns a bitmap into segments plus a merge hierarchy: it builds a graph from the image, runs
 * segment aggregation with the configured minimum size and colour difference, copies every
 * resulting segment into the result, then records each merge as parent-child rows in
 * AgregateGraph.
 */
using Utils.GraphStructures;

namespace Utils.FastGraphs
{
  public class PropertiesExtractor
  {

    public int MinimumSegmentSize
    {
      get { return minimumSegmentSize; }
      set { minimumSegmentSize = value; }
    }

    private int minimumSegmentSize = 60;
    private int minSegmentColorDifferenceCore = 60;

    public int MinSegmentColorDifference
    {
      get { return minSegmentColorDifferenceCore; }
      set { minSegmentColorDifferenceCore = value; }
    }

    public ImageProperties Extract( System.Drawing.Bitmap bmp, ProgressDelegate progressDelegate )
    {
      ImageProperties ret = new ImageProperties();
      //step1 - agregate image
      Graph gr = Graph.FromImage( bmp, progressDelegate );
      SegmentsAgregator graphAgregator = new SegmentsAgregator( gr, 1000 );
      graphAgregator.MinSegmentSize = MinimumSegmentSize;
      graphAgregator.MinSegmentColorDifference = MinSegmentColorDifference;
      graphAgregator.DoAgregation( progressDelegate );

      ret.Segments.AddRange( graphAgregator.segments.Values );

      HieraicalStorageItem item;

      // Each merge yields two rows, one for MegredSmall and one for MegredLarge, both with the
      // Result segment's id as parent and the merge step as stage, so N merges give 2N rows.
      foreach( MergeInfo mi in graphAgregator.MergedSegments )
      {
        item =new HieraicalStorageItem();
        item.ParentId = ((SegmentProterties) graphAgregator.segments[ mi.Result ] ).Id;
        item.Id = ((SegmentProterties) graphAgregator.segments[ mi.MegredSmall ] ).Id;
        item.Stage = mi.Step;
        ret.AgregateGraph.Add( item );

        item =new HieraicalStorageItem();
        item.ParentId = ((SegmentProterties) graphAgregator.segments[ mi.Result ] ).Id;
        item.Id = ((SegmentProterties) graphAgregator.segments[ mi.MegredLarge ] ).Id;
        item.Stage = mi.Step;
        ret.AgregateGraph.Add( item );
      }

      return ret;
    }
  }
}
