/*
 * Gives the context-card popup a public opener that passes the card to CardPopup's Open.
 */
namespace Management
{
	public class PopupCarteContexte : CardPopup< PopupCarteContexte >
	{
		public void OpenPopupCarteContexte( Card card )
		{
			Open( card );
		}
	}
}
