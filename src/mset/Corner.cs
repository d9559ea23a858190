/*
 * Names the four corners of a rectangle, top row first.
 */
namespace mset
{
	public enum Corner
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
	}
}
