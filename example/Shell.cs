// The part of Unity's player that the stand-in leaves to the example: it loads the levels, runs
// frames, turns typed commands into the input that Unity's event system would deliver (to active,
// shown objects, enabled behaviours and interactable selectables) and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds the output writer and the object grabbed between a grab and its drop. It drives every
/// command through Application.RunFrame.
/// </summary>
public class Shell
{
	readonly TextWriter mOut;
	/// <summary>
	/// Set by Grab and cleared by Drop. It outlives single commands, so a grab, some waits and a
	/// drop can be typed one after another.
	/// </summary>
	GameObject mGrabbed;

	public Shell( TextWriter output )
	{
		mOut = output;
		// The levels are registered here so that Start, or any later level command, can load them
		// by name.
		Levels.Register();
	}

	public void Start( string level )
	{
		// Starting a level is the same as typing "level" and the level's name.
		Run( "level " + level );
	}

	/// <summary>Runs one command in a frame (wait in as many frames as it lasts). False once the
	/// command is quit.</summary>
	public bool Run( string line )
	{
		// Empty entries are dropped, so runs of spaces and a blank line are harmless.
		string[] words = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
		if( words.Length == 0 )		return true;
		if( words[ 0 ] == "quit" )	return false;
		// Stays at 1 if Do throws, so a failed command still uses exactly one frame.
		int frames = 1;
		Application.RunFrame( () =>
		{
			try
			{
				frames = Do( words );
			}
			catch( Exception e )
			{
				// A missing argument (index out of range) or a bad number (format) prints the
				// usage with the typed line. Any other error prints its message.
				mOut.WriteLine( "error: " + ( e is FormatException || e is IndexOutOfRangeException ? "usage: " + line : e.Message ) );
			}
		} );
		// The first frame ran the command itself; this loop adds the rest.
		for( int i = 1; i < frames; i++ )	Application.RunFrame();
		// The screen is printed after all the frames, so it shows their result.
		if( words[ 0 ] == "show" )	Show();
		return true;
	}

	/// <summary>Gives the input, and says how many frames the command lasts.</summary>
	int Do( string[] words )
	{
		switch( words[ 0 ] )
		{
			case "click":	Click( Target( words[ 1 ] ) ); break;
			case "drag":	Grab( words ); Drop(); break;
			case "grab":	Grab( words ); break;
			case "drop":	Drop(); break;
			case "unfocus":
				// Every object found gets the message, whether or not anything handles it.
				foreach( GameObject go in UnityEngine.Object.FindObjectsOfType< GameObject >() )	go.SendMessage( "OnApplicationFocus", false );
				break;
			case "slide":	Usable< Slider >( Target( words[ 1 ] ) ).value = Number( words[ 2 ] ); break;
			// The words after the name are joined back with single spaces, so runs of spaces in
			// the typed text collapse to one.
			case "type":	Usable< InputField >( Target( words[ 1 ] ) ).text = string.Join( " ", words.Skip( 2 ) ); break;
			// Seconds are turned into frames, with at least one. For example, "wait 0.5" with a
			// deltaTime of 0.02 gives 25 frames.
			case "wait":	return (int)Math.Max( 1, Math.Round( Number( words[ 1 ] ) / Time.deltaTime ) );
			case "level":	Application.LoadLevel( words[ 1 ] ); break;
			case "show":	break;
			default:	throw new InvalidOperationException( "unknown command " + words[ 0 ] );
		}
		return 1;
	}

	static float Number( string word ) { return float.Parse( word, CultureInfo.InvariantCulture ); }

	/// <summary>An active object that is not hidden under a panel scaled to zero.</summary>
	static GameObject Target( string name )
	{
		// GameObject.Find only finds active objects. An object under a zero-scaled ancestor, such
		// as a closed popup, is refused as well.
		GameObject go = GameObject.Find( name );
		if( go == null )	throw new InvalidOperationException( "no active object named " + name );
		for( Transform t = go.transform; t != null; t = t.parent )
		{
			if( t.localScale == Vector3.zero )	throw new InvalidOperationException( name + " is hidden" );
		}
		return go;
	}

	static T Usable< T >( GameObject go ) where T : Selectable
	{
		T selectable = go.GetComponent< T >();
		// Fails unless the component exists, is enabled and is interactable.
		if( selectable == null || !selectable.enabled || !selectable.interactable )
			throw new InvalidOperationException( go.name + " is not an interactable " + typeof( T ).Name );
		return selectable;
	}

	static void Click( GameObject go )
	{
		EventTrigger trigger = go.GetComponent< EventTrigger >();
		// A Button takes the click first, then a Toggle, then an enabled EventTrigger. A disabled
		// Button throws in Usable instead of passing the click on to the trigger.
		if( go.GetComponent< Button >() != null )		Usable< Button >( go ).onClick.Invoke();
		else if( go.GetComponent< Toggle >() != null )
		{
			Toggle toggle = Usable< Toggle >( go );
			// Flipping isOn runs the toggle's listeners, as a real click would.
			toggle.isOn = !toggle.isOn;
		}
		else if( trigger != null && trigger.enabled )	trigger.onClick.Invoke();
		else	throw new InvalidOperationException( go.name + " takes no click" );
	}

	static IEnumerable< T > Handlers< T >( GameObject go )
	{
		// Keeps only enabled behaviours. ToArray fixes the list before any handler runs.
		return go.GetComponents< MonoBehaviour >().Where( b => b.enabled ).OfType< T >().ToArray();
	}

	/// <summary>Presses on the object and moves it to the world point (X, Y).</summary>
	void Grab( string[] words )
	{
		GameObject go = Target( words[ 1 ] );
		Vector2 point = new Vector2( Number( words[ 2 ] ), Number( words[ 3 ] ) );
		PointerEventData data = new PointerEventData { button = PointerEventData.InputButton.Left };
		foreach( IBeginDragHandler h in Handlers< IBeginDragHandler >( go ) )		h.OnBeginDrag( data );
		// The drag delta is the whole move from the object's current world position. For example,
		// an object at (100, 200) grabbed to 300 250 gets a delta of (200, 50).
		data.delta = point - (Vector2)go.transform.position;
		foreach( IDragHandler h in Handlers< IDragHandler >( go ) )		h.OnDrag( data );
		mGrabbed = go;
	}

	void Drop()
	{
		// A drop needs an earlier grab. drag does both in the same frame.
		if( mGrabbed == null )	throw new InvalidOperationException( "nothing is grabbed" );
		PointerEventData data = new PointerEventData { button = PointerEventData.InputButton.Left };
		foreach( IEndDragHandler h in Handlers< IEndDragHandler >( mGrabbed ) )		h.OnEndDrag( data );
		mGrabbed = null;
	}

	void Show()
	{
		// Starts from the root objects and prints each tree under them.
		foreach( GameObject go in UnityEngine.Object.FindObjectsOfType< GameObject >().Where( g => g.transform.parent == null ) )	Show( go.transform, "" );
	}

	void Show( Transform t, string indent )
	{
		// An inactive object is skipped together with all of its children.
		if( !t.gameObject.activeSelf )	return;
		GameObject go = t.gameObject;
		string line = indent + go.name + " " + t.position;
		// The scale is printed only when it is not one, which shows panels hidden at zero.
		if( t.localScale != Vector3.one )		line += " scale " + t.localScale;
		Text text = go.GetComponent< Text >();
		if( text != null )		line += text.enabled ? " \"" + text.text + "\"" : " (text hidden)";
		Image image = go.GetComponent< Image >();
		if( image != null && !image.enabled )	line += " (image hidden)";
		else if( image != null && image.sprite != null )		line += " [" + image.sprite + "]";
		RawImage raw = go.GetComponent< RawImage >();
		if( raw != null )	line += " [" + raw.texture + "]";
		Renderer renderer = go.GetComponent< Renderer >();
		if( renderer != null )		line += " material " + renderer.material;
		Animator animator = go.GetComponent< Animator >();
		if( animator != null && ( animator.runtimeAnimatorController != null || animator.trigger != null ) )
			line += " <" + ( animator.runtimeAnimatorController ?? (object)animator.trigger ) + ">";
		Toggle toggle = go.GetComponent< Toggle >();
		if( toggle != null )	line += toggle.isOn ? " [x]" : " [ ]";
		Slider slider = go.GetComponent< Slider >();
		if( slider != null )	line += " = " + slider.value.ToString( CultureInfo.InvariantCulture );
		InputField input = go.GetComponent< InputField >();
		if( input != null )		line += " input \"" + input.text + "\"";
		Selectable selectable = go.GetComponent< Selectable >();
		if( selectable != null && !selectable.interactable )	line += " (not interactable)";
		mOut.WriteLine( line );
		// Each level of depth indents by two more spaces.
		for( int i = 0; i < t.childCount; i++ )		Show( t.GetChild( i ), indent + "  " );
	}
}
