/*
 * Lists three game phases in order: Choosing, Playing, then Ending.
 */
namespace Management
{
	public enum GameState
	{
		Choosing,
		Playing,
		Ending
	}
}
