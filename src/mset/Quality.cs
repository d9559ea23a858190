/*
 * Lists quality presets from ultra down to low, plus custom.
 */
namespace mset
{
	public enum Quality
	{
		ultra,
		high,
		medium,
		low,
		custom
	}
}
