/*
 * While active, this jitters a UI element around the anchored position recorded in Awake every
 * frame, and deactivating it snaps the element back there.
 */
using UnityEngine;

public class Tremblable : MonoBehaviour
{
	RectTransform thisTransform;
	Vector2 oriPos;

	bool _isActive;
	public bool isActive {
		get {return _isActive;}
		set {
			if (value) {
				_isActive = true;
			}
			else {
				_isActive = false;
				thisTransform.anchoredPosition = oriPos;
			}
		}
	}
	public float delta = .1f;

	void Awake ()
	{
		thisTransform = transform as RectTransform;
		oriPos = thisTransform.anchoredPosition;
	}

	void Update ()
	{
		if (isActive) {
			// Each axis is picked on its own within delta of the start, so with x = 5 and delta
			// 0.1 the new x lies between 4.9 and 5.1.
			thisTransform.anchoredPosition = new Vector2 (Random.Range (oriPos.x - delta, oriPos.x + delta), Random.Range (oriPos.y - delta, oriPos.y + delta));
		}
	}
}
