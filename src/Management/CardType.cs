/*
 * Lists four card kinds: Context, Character, Other and Indifferent.
 */
namespace Management
{
	public enum CardType
	{
		Context,
		Character,
		Other,
		Indifferent
	}
}
