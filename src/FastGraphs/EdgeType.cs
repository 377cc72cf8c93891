/*
 * Lists four sides and four corners, eight edge directions in all.
 */
namespace Utils.FastGraphs
{

  public enum EdgeType
  {
    Top,
    Bottom,
    Left,
    Right,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight
  }
}
