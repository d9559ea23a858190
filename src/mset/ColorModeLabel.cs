/*
 * Gives two colour mode labels, LDR and HDR, with default numbering.
 */
namespace mset
{
	public enum ColorModeLabel
	{
		LDR,
		HDR
	}
}
