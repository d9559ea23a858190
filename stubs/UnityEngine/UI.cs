// Stand-in for the Unity engine, which can't be had here: the UI parts and events. Nothing is drawn;
// the example's show prints what they hold, and its commands give them the input.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public class TextGenerator
	{
		public int fontSizeUsedForBestFit;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction< T >( T arg );

	[Serializable]
	public class UnityEvent
	{
		List< UnityAction > mCalls = new List< UnityAction >();
		public void AddListener( UnityAction call ) { mCalls.Add( call ); }
		public void Invoke() { foreach( UnityAction call in mCalls.ToArray() )	call(); }
	}

	[Serializable]
	public class UnityEvent< T >
	{
		List< UnityAction< T > > mCalls = new List< UnityAction< T > >();
		public void AddListener( UnityAction< T > call ) { mCalls.Add( call ); }
		public void Invoke( T arg ) { foreach( UnityAction< T > call in mCalls.ToArray() )	call( arg ); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public int fontSize = 14;
		/// <summary>Draws at its own font size.</summary>
		public TextGenerator cachedTextGenerator { get { return new TextGenerator { fontSizeUsedForBestFit = fontSize }; } }
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class RawImage : Behaviour
	{
		public Texture texture;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Selectable
	{
		bool mbIsOn;
		public UnityEvent< bool > onValueChanged = new UnityEvent< bool >();
		public bool isOn
		{
			get { return mbIsOn; }
			set { if( mbIsOn != value ) { mbIsOn = value; onValueChanged.Invoke( value ); } }
		}
	}

	public class Slider : Selectable
	{
		float mfValue;
		public float minValue = 0, maxValue = 1;
		public UnityEvent< float > onValueChanged = new UnityEvent< float >();
		public float value
		{
			get { return mfValue; }
			set
			{
				value = Math.Clamp( value, minValue, maxValue );
				if( mfValue != value ) { mfValue = value; onValueChanged.Invoke( value ); }
			}
		}
	}

	public class InputField : Selectable
	{
		public string text = "";
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public enum InputButton { Left, Right, Middle }
		public InputButton button;
		public Vector2 delta;
	}

	public interface IBeginDragHandler { void OnBeginDrag( PointerEventData eventData ); }
	public interface IDragHandler { void OnDrag( PointerEventData eventData ); }
	public interface IEndDragHandler { void OnEndDrag( PointerEventData eventData ); }

	/// <summary>Runs its click listeners on a click.</summary>
	public class EventTrigger : MonoBehaviour
	{
		/// <summary>
		/// Unity's EventTrigger has no onClick; it holds a list of entries, one for each event
		/// type.
		/// </summary>
		public UnityEvent onClick = new UnityEvent();
	}
}
