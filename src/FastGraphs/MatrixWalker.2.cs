using System.Drawing;

namespace Utils.FastGraphs
{
  public delegate void MatrixWalkerDelegate( int x,int y );

	/// <summary>
	/// Do some actions for every pixel in the image
	/// </summary>
	public class MatrixWalker
	{
    Size imageSize;
    public MatrixWalker( Size imageSize )
    {
      this.imageSize = imageSize;
    }

    /// <summary>
    /// Visits pixels row by row, left to right; an empty size calls nothing.
    /// </summary>
    public void Walk( MatrixWalkerDelegate theDelegate )
    {
      for( int y = 0; y<imageSize.Height; y += 1)
      {
        for( int x = 0; x<imageSize.Width; x+= 1 )
        {
          theDelegate(x,y );
        }
      }
    }

	}
}
