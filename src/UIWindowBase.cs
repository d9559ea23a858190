using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// While enabled, a drag moves its object with the pointer.
/// </summary>
public class UIWindowBase : MonoBehaviour, IDragHandler
{
	public void OnDrag( PointerEventData eventData )
	{
		transform.position += (Vector3)eventData.delta;
	}
}
