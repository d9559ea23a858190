/*
 * Lists sound recording spots, with explicit int values 10, 20 and 30.
 */
namespace SonVibration
{
	public enum PriseDeSon
	{
		PresDuRail = 10,
		DevantLaMaison = 20,
		DansLesAirs = 30
	}
}
