using UnityEngine;
using UnityEngine.UI;

namespace Management
{
	/// <summary>
	/// Shows a card's picture in its panel over the DarkBackground. The panel is hidden by scaling
	/// it to zero, as the DarkBackground is, so its singleton can still be found.
	/// </summary>
	public class CardPopup< T > : Singleton< T > where T : MonoBehaviour
	{
		public PopupState		mState;
		public Image			mPicture;
		
		void Awake()
		{
			transform.localScale = Vector3.zero;
		}
		
		protected void Open( Card card )
		{
			mPicture.sprite = card.GetComponent< Image >().sprite;
			transform.localScale = Vector3.one;
			DarkBackground.Instance.isActive = true;
			mState = PopupState.Open;
		}
		
		/// <summary>
		/// Called by the panel's close button.
		/// </summary>
		public void Close()
		{
			transform.localScale = Vector3.zero;
			DarkBackground.Instance.isActive = false;
			mState = PopupState.Closed;
		}
	}
}
