/*
 * Lists protection options from Rien upward, numbered 10, 20 and 30.
 */
namespace SonVibration
{
	public enum MoyenProtection
	{
		Rien = 10,
		EcranAntibruit = 20,
		MerlonAcoustique = 30
	}
}
