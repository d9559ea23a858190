/*
 * Lists three eight-bit colour encodings: RGB8, RGBM8 and RGBE8.
 */
namespace mset
{
	public enum ColorMode
	{
		RGB8,
		RGBM8,
		RGBE8
	}
}
