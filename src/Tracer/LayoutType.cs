/*
 * Two layout directions, horizontal and vertical, for the tracer.
 */
namespace Utils.Tracer
{
	public enum LayoutType
	{
		Horizontal,
		Vertical
	}
}
