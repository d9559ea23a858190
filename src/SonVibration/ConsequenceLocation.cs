/*
 * Lists the two places a consequence can apply: Maison or Rail.
 */
namespace SonVibration
{
	public enum ConsequenceLocation
	{
		Maison,
		Rail
	}
}
