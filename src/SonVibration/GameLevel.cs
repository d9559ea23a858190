/*
 * Lists two game levels, Lycee and College, with default numbering.
 */
namespace SonVibration
{
	public enum GameLevel
	{
		Lycee,
		College
	}
}
