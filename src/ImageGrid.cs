/*
 * A WinForms control that shows a bitmap enlarged as a grid of cells, one per pixel. Setting
 * TargetImage rebuilds the matrix walker and the image graph. On each paint the walker calls back
 * per cell to outline it and fill it with the pixel's colour, as enabled, and then the graph's
 * edges, endpoints and weights are drawn on top. The paint arguments sit in a field only during
 * PaintCore so the per-cell callbacks can reach Graphics.
 */
using System.Drawing;
using System.Windows.Forms;
using Utils.FastGraphs;


public class ImageGrid: System.Windows.Forms.Control
{
  System.Drawing.Bitmap targetImage;
  Utils.FastGraphs.Graph graph;
  Utils.FastGraphs.MatrixWalker walker;

  Size pixelSizeCore = new Size( 20,20);
  bool paintLinesCore = true;
  bool paintPixelsCore = true;
  bool processOnlyDirrectNeightboursCore = false;
  bool paintGraphCore = false;
  bool paintGraphWeightsCore = false;

  System.Windows.Forms.PaintEventArgs localPE;

  public ImageGrid()
  {
    // A 2x2 bitmap is installed so the walker and graph exist before the first paint.
    TargetImage = new System.Drawing.Bitmap( 2,2 );
  }

  public ImageGrid( System.Drawing.Bitmap source )
  {
    TargetImage = source;
  }

  /// <summary>
  /// Image that need to be explored in grid
  /// </summary>
  public System.Drawing.Bitmap TargetImage
  {
    get{return this.targetImage;}
    set{targetImage = value;UpdateImage();}
  }

  public Size PixelSize
  {
    get{return pixelSizeCore;}
    set{pixelSizeCore = value;Invalidate();}
  }

  /// <summary>
  /// Draws lines
  /// </summary>
  public bool EnablePaintLines
  {
    get{return paintLinesCore;}
    set{paintLinesCore = value;Invalidate();}
  }

  /// <summary>
  /// Draws pixels
  /// </summary>
  public bool EnablePaintPixels
  {
    get{return paintPixelsCore;}
    set{paintPixelsCore = value;Invalidate();}
  }

  /// <summary>
  /// Set true if u wanna see image graph
  /// </summary>
  public bool EnablePaintGraph
  {
    get{return this.paintGraphCore;}
    set{paintGraphCore = value;Invalidate();}
  }

  public bool EnablePaintGraphWeigths
  {
    get{return paintGraphWeightsCore;}
    set{paintGraphWeightsCore = value;Invalidate();}
  }

  public bool ProcessOnlyDirrectNeightbours
  {
    get{return processOnlyDirrectNeightboursCore;}
    // Unlike the other switches, this neither repaints nor rebuilds. It takes effect on the next
    // TargetImage assignment, because UpdateImage reads it.
    set{processOnlyDirrectNeightboursCore = value;}
  }

  protected void UpdateImage()
  {
    walker = new MatrixWalker( targetImage.Size );

    ImageGraphCreator gc = new ImageGraphCreator();
    gc.ProcessOnlyDirrectNeightbours = ProcessOnlyDirrectNeightbours;

    graph = gc.CreateGraphFromImage( targetImage,null );

    Invalidate();
  }

  protected void PaintCore( PaintEventArgs e )
  {
    try
    {
      localPE = e;
      walker.Walk( new Utils.FastGraphs.MatrixWalkerDelegate( PaintElementCore ) );
      PaintImageGraph();
    }
    finally
    {
      // Cleared in finally so no callback keeps a stale Graphics after painting ends, even if
      // drawing throws.
      localPE = null;
    }
  }

  protected void PaintElementCore( int x, int y )
  {
    if( EnablePaintLines )
    {
      PaintLines( x,y );
    }
    if( EnablePaintPixels )
    {
      PaintPixels( x,y );
    }
  }

  /// <summary>
  /// Cell (x, y) starts at x times the cell width and y times the cell height; with the default
  /// 20x20 size, cell (3,2) starts at (60,40).
  /// </summary>
  protected Rectangle CalcPixelRect( int x,int y )
  {
    return new Rectangle(
      x*PixelSize.Width,y*PixelSize.Height,
      PixelSize.Width,PixelSize.Height
      );
  }

  protected void PaintLines(int x, int y )
  {
    localPE.Graphics.DrawRectangle( Pens.Red,CalcPixelRect( x,y ) );
  }

  protected void PaintPixels(int x, int y )
  {
    // A new brush for every pixel on every paint, disposed once the cell is filled.
    Brush br = new SolidBrush( targetImage.GetPixel( x,y ) );
    Rectangle pixelRect = CalcPixelRect( x,y );
    // Shrinking the rectangle by one pixel on each side keeps the red grid outline visible around
    // the fill.
    pixelRect.Inflate( -1,-1 );
    localPE.Graphics.FillRectangle( br,pixelRect ); 
    br.Dispose();

  }

  public System.Drawing.Size ImageSize
  {
    get
    {
      return targetImage.Size;
    }
  }

  protected void PaintImageGraph()
  {
    Point v1Pos,v2Pos;
    Size relSize;

    foreach( Utils.FastGraphs.Edge e in this.graph.EdgesList )
    {
      v1Pos = e.P1;
      v2Pos = e.P2;

      // Each endpoint moves to its cell's centre: with 20x20 cells, point (3,2) becomes (70,50).
      v1Pos = new Point( 
        v1Pos.X*PixelSize.Width + PixelSize.Width/2,
        v1Pos.Y*PixelSize.Height  + PixelSize.Height/2);

      v2Pos = new Point( 
        v2Pos.X*PixelSize.Width + PixelSize.Width/2,
        v2Pos.Y*PixelSize.Height + PixelSize.Height/2);

      if( EnablePaintGraph )
      {
        localPE.Graphics.DrawLine( Pens.MediumPurple, v1Pos,v2Pos );
        // Endpoint dots are a quarter of the cell size and centred on the edge ends.
        relSize = new Size( PixelSize.Width/4, PixelSize.Height/4 ); 
        localPE.Graphics.FillEllipse( Brushes.Aqua, new Rectangle( new Point( v1Pos.X - relSize.Width/2,  v1Pos.Y - relSize.Height/2 ) , relSize ) );
        localPE.Graphics.FillEllipse( Brushes.Aqua, new Rectangle( new Point( v2Pos.X - relSize.Width/2,  v2Pos.Y - relSize.Height/2 ) , relSize ) );
      }

      Point textPoint = new Point( (v1Pos.X + v2Pos.X)/2, (v1Pos.Y + v2Pos.Y)/2 );

        if( EnablePaintGraphWeigths )
      {
        // The weight is printed at the edge midpoint after integer division by 1000, so a weight
        // of 2500 shows as 2.
        localPE.Graphics.DrawString ( (e.Weight/1000).ToString(), Font, Brushes.Black,  textPoint );
      }
    }

  }

  protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
  {
    base.OnPaint( e );

    PaintCore( e );
  }

}
