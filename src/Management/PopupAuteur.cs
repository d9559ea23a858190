/*
 * Gives the author popup a public opener that passes the card to CardPopup's Open.
 */
namespace Management
{
	public class PopupAuteur : CardPopup< PopupAuteur >
	{
		public void OpenPopupAuteur( Card card )
		{
			Open( card );
		}
	}
}
