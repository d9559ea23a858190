/*
 * Lists comparison conditions on height, big D, small D and granulometrie.
 */
namespace SonVibration
{
	public enum ConsequenceCause
	{
		HeightIsGreaterThan,
		HeightIsLowerThan,
		BigDIsGreaterThan,
		BigDIsLowerThan,
		SmallDIsGreaterThan,
		SmallDIsLowerThan,
		GranulometrieIs,
		GranulometrieIsDifferentThan
	}
}
