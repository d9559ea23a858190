/*
 * Defines two quality levels, Mobile and Standard, for this namespace.
 */
namespace AmplifyColor
{
	public enum Quality
	{
		Mobile,
		Standard
	}
}
