// The levels, built in code as Unity's saved scenes would hold them: objects, components, field
// values and the wiring of buttons, toggles, sliders and event triggers. The art is placeholders:
// sprites, materials and controllers that have only a name.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static partial class Levels
{
	/// <summary>
	/// Maps each level name to the method that builds it. Son and Vibration share Train and differ
	/// only by its flag. The menu loads levels by these same names, so the two lists must stay in
	/// step.
	/// </summary>
	public static void Register()
	{
		Application.AddLevel( "Menu", Menu );
		Application.AddLevel( "Management", Management );
		Application.AddLevel( "Son", () => Train( false ) );
		Application.AddLevel( "Vibration", () => Train( true ) );
	}

	/// <summary>
	/// Every object built here goes through this helper. It creates the object with its components,
	/// parents it (a null parent leaves it at the root) and places it at local (x, y) with z at 0.
	/// </summary>
	static GameObject Make( string name, Transform parent, float x, float y, params Type[] components )
	{
		GameObject go = new GameObject( name, components );
		go.transform.SetParent( parent );
		go.transform.localPosition = new Vector3( x, y );
		return go;
	}

	static GameObject UI( string name, Transform parent, float x, float y, params Type[] components )
	{
		// The RectTransform is given at creation, so each UI object has it before the other
		// components are added one by one.
		GameObject go = Make( name, parent, x, y, typeof( RectTransform ) );
		foreach( Type type in components )		go.AddComponent( type );
		return go;
	}

	/// <summary>
	/// Placeholder assets: a fresh instance that carries nothing but its name.
	/// </summary>
	static T Named< T >( string name ) where T : UnityEngine.Object, new() { return new T { name = name }; }

	static Text Label( string name, Transform parent, float x, float y, string text, int fontSize = 14 )
	{
		Text label = UI( name, parent, x, y ).AddComponent< Text >();
		label.text = text;
		label.fontSize = fontSize;
		return label;
	}

	static Button Button( string name, Transform parent, float x, float y, string text, UnityAction onClick )
	{
		Button button = UI( name, parent, x, y, typeof( Image ) ).AddComponent< Button >();
		button.onClick.AddListener( onClick );
		// The caption child must stay named "Text": the Management level finds it by that name to
		// change its font size.
		Label( "Text", button.transform, 0, 0, text );
		return button;
	}

	static Toggle Toggle( string name, Transform parent, float x, float y, bool isOn, UnityAction< bool > onValueChanged )
	{
		Toggle toggle = UI( name, parent, x, y ).AddComponent< Toggle >();
		// isOn is set before the listener is added, so the starting value calls nothing.
		toggle.isOn = isOn;
		toggle.onValueChanged.AddListener( onValueChanged );
		// The caption sits 30 to the right of the box and shows the toggle's own name.
		Label( "Label", toggle.transform, 30, 0, name );
		return toggle;
	}

	static void Menu()
	{
		Transform canvas = UI( "Canvas", null, 0, 0 ).transform;
		Label( "Titre", canvas, 960, 1000, "Choisissez un jeu", 40 );
		string[] games = { "Management", "Son", "Vibration" };
		// The game buttons go down 120 apart: at y 800, 680 and 560.
		for( int i = 0; i < games.Length; i++ )
		{
			// Each lambda captures this per-pass copy. Capturing the loop's single i would leave
			// every button with 3, which is past the end of the array.
			string game = games[ i ];
			Button( game, canvas, 960, 800 - 120 * i, game, () => Application.LoadLevel( game ) );
		}

		GameObject video = UI( "Video", canvas, 960, 250, typeof( RawImage ), typeof( AudioSource ), typeof( HandheldVideoPlayer ) );
		MovieTexture film = Named< MovieTexture >( "Film" );
		// 8000 * 10 samples on one channel at 8000 Hz gives ten seconds of mono sound.
		film.audioClip = AudioClip.Create( "SonFilm", 8000 * 10, 1, 8000, false, false );
		video.GetComponent< RawImage >().texture = film;
		VideoControls controls = video.AddComponent< VideoControls >();
		// Listeners run in the order they were added, so the video object is already active when
		// Initialize gets the film.
		Button( "OuvrirFilm", canvas, 960, 420, "Voir le film", () => video.SetActive( true ) ).onClick.AddListener( () => controls.Initialize( film ) );
		Button playPause = Button( "LectureFilm", video.transform, -200, -150, "", controls.TogglePlayPause );
		// Both icons sit at the same spot inside the play/pause button.
		controls.mPlayIcon = UI( "IconeLecture", playPause.transform, 0, 0, typeof( Image ) );
		controls.mPlayIcon.GetComponent< Image >().sprite = Named< Sprite >( "Lecture" );
		controls.mPauseIcon = UI( "IconePause", playPause.transform, 0, 0, typeof( Image ) );
		controls.mPauseIcon.GetComponent< Image >().sprite = Named< Sprite >( "Pause" );
		// Only the play icon shows at start.
		controls.mPauseIcon.SetActive( false );
		Button( "StopFilm", video.transform, -100, -150, "Stop", controls.Stop );
		controls.mVolumeSlider = UI( "VolumeFilm", video.transform, 100, -150 ).AddComponent< Slider >();
		// The start volume is set before the listener, so building the level calls no
		// UpdateVolume.
		controls.mVolumeSlider.value = 1;
		controls.mVolumeSlider.onValueChanged.AddListener( v => controls.UpdateVolume() );
		// The video stays hidden until the Voir le film button turns it on.
		video.SetActive( false );
	}
}
