/*
 * Singleton that shows feuVert on its Image when canGo is set to true and feuRouge when it is
 * false; the Image is fetched in Awake, so canGo cannot be set before then.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SonVibration
{
	public class Feux : Singleton<Feux>
	{

		public Sprite feuVert, feuRouge;

		private bool _canGo = false;

		public bool canGo
		{
			get{
				return _canGo;
			}

			set{
				_canGo = value;
				if(value)
				{
					thisImage.sprite = feuVert;
				}
				else{
					thisImage.sprite = feuRouge;
				}
			}
		}

		private Image thisImage;

		void Awake()
		{
			thisImage = this.GetComponent<Image>();
		}
	}
}
