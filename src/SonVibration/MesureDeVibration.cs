/*
 * Lists vibration measuring spots, numbered 10, 20 and 30 as int.
 */
namespace SonVibration
{
	public enum MesureDeVibration
	{
		PresDuRail = 10,
		DevantLaMaison = 20,
		Loin = 30
	}
}
