/*
 * Checks the Menu level and the sound and vibration code: menu output and errors, the video
 * controls, the train camera and the two wave lookups. The command tests read Screen, where the
 * shell writes both the object tree and its errors, while the lookup tests call OndeSon.GetOndeFor
 * and OndeVibration.GetOndeFor directly on small lists, with no level loaded.
 */
using System.Collections.Generic;
using SonVibration;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void MenuShowsItsButtonsAndLoadsAGame()
	{
		Run( "level Menu", "show", "jump", "click Nothing" );
		// Removing carriage returns lets the expected tree, the button at its position with its
		// text indented below, match on any line ending.
		Assert.Contains( "  Management (960, 800, 0)\n    Text (960, 800, 0) \"Management\"", Screen.ToString().Replace( "\r", "" ) );
		// A bad command or name writes an error line to Screen and the run goes on to the next
		// command.
		Assert.Contains( "error: unknown command jump", Screen.ToString() );
		Assert.Contains( "error: no active object named Nothing", Screen.ToString() );
		Run( "click Management" );
		Assert.Equal( "Management", Application.loadedLevelName );
	}

	[Fact]
	public void VideoPlaysPausesStopsAndSetsItsVolume()
	{
		// LectureFilm toggles: the first click plays film and sound and swaps the play icon for
		// the pause icon, the next click pauses both.
		Run( "level Menu", "click OuvrirFilm", "click LectureFilm" );
		AudioSource sound = GameObject.Find( "Video" ).GetComponent< AudioSource >();
		MovieTexture film = (MovieTexture)GameObject.Find( "Video" ).GetComponent< UnityEngine.UI.RawImage >().texture;
		Assert.True( film.isPlaying && sound.isPlaying && GameObject.Find( "IconePause" ) != null && GameObject.Find( "IconeLecture" ) == null );
		Run( "click LectureFilm" );
		Assert.False( film.isPlaying || sound.isPlaying );
		Assert.NotNull( GameObject.Find( "IconeLecture" ) );
		// Stop also rewinds the sound to time 0.
		Run( "click LectureFilm", "wait 1", "click StopFilm" );
		Assert.False( film.isPlaying || sound.isPlaying );
		Assert.Equal( 0, sound.time );
		Run( "slide VolumeFilm 0.25" );
		Assert.Equal( 0.25f, sound.volume );
	}

	[Fact]
	public void TrainCameraKeepsItsAspectAndLooksAtTheHouse()
	{
		Run( "level Son", "wait 0.1" );
		Camera camera = GameObject.Find( "Camera" ).GetComponent< Camera >();
		// The last argument is a precision of three decimal places for the field of view.
		Assert.Equal( 40, camera.fieldOfView, 3 );
		Vector3 toHouse = GameObject.Find( "Maison" ).transform.position - camera.transform.position;
		// Vector3 equality is approximate, so the forward vector only has to match the direction
		// to the house closely.
		Assert.Equal( toHouse.normalized, camera.transform.forward );
	}

	[Fact]
	public void OndeSonMatchesTheProtectionOnlyBeforeTheHouse()
	{
		OndeSon rail = new OndeSon { mPriseDeSon = PriseDeSon.PresDuRail, mProtection = MoyenProtection.MerlonAcoustique };
		OndeSon wall = new OndeSon { mPriseDeSon = PriseDeSon.DevantLaMaison, mProtection = MoyenProtection.EcranAntibruit };
		List< OndeSon > list = new List< OndeSon > { rail, wall };
		// Near the rail the stored wave's protection is not compared: a request with Rien still
		// finds the wave stored with MerlonAcoustique.
		Assert.Same( rail, OndeSon.GetOndeFor( list, MoyenProtection.Rien, PriseDeSon.PresDuRail ) );
		Assert.Same( wall, OndeSon.GetOndeFor( list, MoyenProtection.EcranAntibruit, PriseDeSon.DevantLaMaison ) );
		// Before the house the protection must match, and no matching wave gives null.
		Assert.Null( OndeSon.GetOndeFor( list, MoyenProtection.Rien, PriseDeSon.DevantLaMaison ) );
		Assert.Null( OndeSon.GetOndeFor( list, MoyenProtection.Rien, PriseDeSon.DansLesAirs ) );
	}

	[Fact]
	public void OndeVibrationMatchesPointGranulometrieAndExactHeight()
	{
		OndeVibration wave = new OndeVibration { mPriseDeSon = MesureDeVibration.Loin, granulo = OndeVibration.Granulometrie.Sable, hauteur = 1.5f };
		List< OndeVibration > list = new List< OndeVibration > { wave };
		Assert.Same( wave, OndeVibration.GetOndeFor( list, MesureDeVibration.Loin, OndeVibration.Granulometrie.Sable, 1.5f ) );
		// Height is compared exactly: 1.51 misses the wave stored at 1.5.
		Assert.Null( OndeVibration.GetOndeFor( list, MesureDeVibration.Loin, OndeVibration.Granulometrie.Sable, 1.51f ) );
		Assert.Null( OndeVibration.GetOndeFor( list, MesureDeVibration.Loin, OndeVibration.Granulometrie.Granit, 1.5f ) );
		Assert.Null( OndeVibration.GetOndeFor( list, MesureDeVibration.PresDuRail, OndeVibration.Granulometrie.Sable, 1.5f ) );
	}
}
