// The Son and Vibration levels: a train sent past a house, with the sound or the vibration waves.
using System;
using System.Collections.Generic;
using SonVibration;
using UnityEngine;
using UnityEngine.UI;

static partial class Levels
{
	/// <summary>The track heights that the Vibration level has waves for.</summary>
	static readonly float[] WaveHeights = { 1.5f, 2 };

	/// <summary>
	/// Placeholder material that carries only a name.
	/// </summary>
	static Material Material( string name ) { return Named< Material >( name ); }

	static GameObject Wave( string name, Transform parent )
	{
		// Waves sit at local (0, 2) inside their zone and stay inactive until something turns them
		// on.
		GameObject wave = Make( name, parent, 0, 2, typeof( Renderer ) );
		wave.renderer.material = Material( name );
		wave.SetActive( false );
		return wave;
	}

	/// <summary>Toggles of which one is on: turning one on turns the others off and chooses its index.</summary>
	static List< Toggle > Choice( Transform parent, float y, string[] names, Action< int > choose )
	{
		List< Toggle > toggles = new List< Toggle >();
		for( int i = 0; i < names.Length; i++ )
		{
			// Each lambda captures its own index. toggle starts as null so that the lambda may
			// refer to the variable it is being assigned to.
			int index = i;
			Toggle toggle = null;
			// The first toggle starts on. The others follow at x 1700, 1900 and so on.
			toggle = Toggle( names[ i ], parent, 1500 + 200 * i, y, i == 0, on =>
			{
				// Turning the other toggles off calls their listeners with false. They return here
				// at once, so choose runs only for the toggle turned on.
				if( !on )	return;
				foreach( Toggle other in toggles )		other.isOn = other == toggle;
				choose( index );
			} );
			toggles.Add( toggle );
		}
		return toggles;
	}

	static void Train( bool vibration )
	{
		Transform world = Make( "Monde", null, 0, 0 ).transform;
		Transform canvas = UI( "Canvas", null, 0, 0 ).transform;
		// The house stands at z 10. The camera, at (0, 5, -20), is aimed at it.
		GameObject house = Make( "Maison", world, 0, 0, typeof( Renderer ) );
		house.transform.localPosition = new Vector3( 0, 0, 10 );
		house.renderer.material = Material( "MaisonNormale" );
		GameObject camera = Make( "Camera", world, 0, 5, typeof( Camera ), typeof( KeepAspect ), typeof( LookAtObject ), typeof( CameraShake ) );
		camera.transform.localPosition = new Vector3( 0, 5, -20 );
		camera.GetComponent< LookAtObject >().mTarget = house.transform;

		// The train runs from Depart at x -30 to Arrivee at x 30, through the trigger zone around
		// the origin.
		GameObject train = Make( "Train", world, -30, 0, typeof( Collider ), typeof( AudioSource ) );
		train.tag = "Train";
		train.GetComponent< Collider >().size = new Vector3( 4, 2, 2 );
		// 8000 * 3 samples at 8000 Hz mono: three seconds of sound.
		train.GetComponent< AudioSource >().clip = AudioClip.Create( "Train", 8000 * 3, 1, 8000, false, false );
		TrainController controller = train.AddComponent< TrainController >();
		controller.mAudioSource = train.GetComponent< AudioSource >();
		controller.mBeginPos = Make( "Depart", world, -30, 0 ).transform;
		controller.mEndPos = Make( "Arrivee", world, 30, 0 ).transform;
		controller.nbPassagesText = Label( "TextePassages", canvas, 960, 1000, "Nombre de passages du train : 0" );
		GameObject zone = Make( vibration ? "ZoneVibration" : "ZoneOndes", world, 0, 0, typeof( Collider ) );
		zone.GetComponent< Collider >().isTrigger = true;
		// The zone is 10 wide, a stretch of track between the start and the end.
		zone.GetComponent< Collider >().size = new Vector3( 10, 4, 4 );

		Feux feux = UI( "Feux", canvas, 100, 900, typeof( Image ) ).AddComponent< Feux >();
		feux.feuVert = Named< Sprite >( "FeuVert" );
		feux.feuRouge = Named< Sprite >( "FeuRouge" );
		GameObject warning = UI( "PanelAvertissement", canvas, 960, 540, typeof( Image ) );
		PanelAvertissement panel = warning.AddComponent< PanelAvertissement >();
		panel.mText = Label( "Message", warning.transform, 0, 0, "" );
		Button( "FermerAvertissement", warning.transform, 0, -100, "Fermer", panel.Close );
		Make( "GameChooser", null, 0, 0 ).AddComponent< GameChooser >().mGameType = vibration ? GameChooser.GameType.Vibration : GameChooser.GameType.Son;

		GameObject saveScreen = UI( "PanelSauvegarde", canvas, 960, 540, typeof( SaveScreen ) );
		UI( "InputFieldSaveName", saveScreen.transform, 0, 0, typeof( InputField ) );
		// The save panel's confirm button calls the save method for this level's mode.
		Button( "Valider", saveScreen.transform, 0, -100, "Sauvegarder", vibration ? controller.SaveVibrations : controller.SaveSound );
		// maButtons gathers the save, send and reset buttons. In Vibration the granulometry
		// buttons are added as well.
		controller.maButtons.Add( Button( "Sauvegarder", canvas, 1700, 60, "Sauvegarder", saveScreen.GetComponent< SaveScreen >().Open ) );
		controller.maButtons.Add( Button( "Envoyer", canvas, 200, 60, "Envoyer le train", controller.SendTrain ) );
		controller.maButtons.Add( Button( "Reinitialiser", canvas, 450, 60, "Remettre à zéro", controller.ResetPassageCount ) );
		Button( "CacherMasque", canvas, 700, 60, "Cacher", controller.HideMask );
		Button( "FermerConsequences", canvas, 950, 60, "Fermer les conséquences", controller.CloseConsequences );
		Button( "ConsequencesMaison", canvas, 1200, 60, "Maison", () => controller.UpdateConsequences( "Maison" ) );
		Button( "ConsequencesRail", canvas, 1450, 60, "Rail", () => controller.UpdateConsequences( "Rail" ) );

		if( !vibration )
		{
			GameManagerSon manager = Make( "GameManagerSon", null, 0, 0 ).AddComponent< GameManagerSon >();
			MoyenProtection[] protections = { MoyenProtection.Rien, MoyenProtection.EcranAntibruit, MoyenProtection.MerlonAcoustique };
			// The toggles are named after the enum values, and each index picks the value at the
			// same place in protections.
			controller.maToggles = Choice( canvas, 900, Array.ConvertAll( protections, p => p.ToString() ), i => manager.mProtection = protections[ i ] );
			WaveTrigger waves = zone.AddComponent< WaveTrigger >();
			waves.mDefaultWave = Wave( "OndeNormale", zone.transform );
			waves.mWallWave = Wave( "OndeEcran", zone.transform );
			waves.mMerlonWave = Wave( "OndeMerlon", zone.transform );
			waves.tremblable = UI( "Tremblement", canvas, 960, 700, typeof( Image ) ).AddComponent< Tremblable >();
			controller.mSonMask = UI( "MasqueSon", canvas, 960, 800, typeof( Image ) ).AddComponent< MaskingBar >();
			// The Son level has a single wave entry. The return skips all of the vibration setup.
			controller.maOndes.Add( new OndeVibration { mstrName = "Son" } );
			return;
		}

		GameManagerVibration vibrations = Make( "GameManagerVibration", null, 0, 0 ).AddComponent< GameManagerVibration >();
		vibrations.mOnde = UI( "Onde", canvas, 960, 800, typeof( Image ) ).GetComponent< Image >();
		MesureDeVibration[] points = { MesureDeVibration.PresDuRail, MesureDeVibration.DevantLaMaison, MesureDeVibration.Loin };
		// Changing the measurement point also calls LaunchParamEvent, as the granulometry buttons
		// and the height slider do.
		controller.maToggles = Choice( canvas, 900, Array.ConvertAll( points, p => p.ToString() ), i => { vibrations.mMesureDeVibration = points[ i ]; controller.LaunchParamEvent(); } );
		// This second row is its own Choice with its own list, so it never turns off the first
		// row. The index is cast straight to GameLevel, so the names must follow that enum's
		// order.
		controller.maToggles.AddRange( Choice( canvas, 800, new[] { "Lycee", "College" }, i => vibrations.gameType = (GameLevel)i ) );

		TextGranulometrie granulometrie = UI( "Granulometrie", canvas, 1700, 700 ).AddComponent< TextGranulometrie >();
		granulometrie.thisText = Label( "TexteGranulometrie", granulometrie.transform, 0, 0, "Calcaire" );
		foreach( OndeVibration.Granulometrie g in Enum.GetValues( typeof( OndeVibration.Granulometrie ) ) )
		{
			// One button per granulometry value, 200 apart from x 1500. A click writes the value's
			// name into the shared text.
			controller.maButtons.Add( Button( g.ToString(), canvas, 1500 + 200 * (int)g, 600, g.ToString(), () => { granulometrie.thisText.text = g.ToString(); controller.LaunchParamEvent(); } ) );
		}

		GameObject track = Make( "Voie", world, 0, 0, typeof( RailwayEditor ), typeof( SettableHeight ) );
		RailwayEditor railway = track.GetComponent< RailwayEditor >();
		SettableHeight settable = track.GetComponent< SettableHeight >();
		railway.D = 50;
		railway.d = 20;
		controller.heightSlider = UI( "Hauteur", canvas, 1700, 500 ).AddComponent< Slider >();
		controller.heightSlider.minValue = 1;
		controller.heightSlider.maxValue = 3;
		// The chained assignment gives 2 to settable.height, then to railway.h, then to the
		// slider. It runs before the listener is added, so no event fires during the build.
		controller.heightSlider.value = railway.h = settable.height = 2;
		// The slider keeps both track heights equal, anywhere between 1 and 3.
		controller.heightSlider.onValueChanged.AddListener( v => { railway.h = settable.height = v; controller.LaunchParamEvent(); } );

		// These four rules start hidden as labels: house ones at x 300, rail ones at x 1600.
		Consequence( canvas, "FissuresMaison", "Fissures sur la maison", ConsequenceLocation.Maison, ConsequenceCause.HeightIsLowerThan, 1.7f );
		Consequence( canvas, "VibrationsMaison", "Vibrations ressenties dans la maison", ConsequenceLocation.Maison, ConsequenceCause.GranulometrieIsDifferentThan, 0, OndeVibration.Granulometrie.Granit );
		Consequence( canvas, "BallastInstable", "Ballast instable sous les rails", ConsequenceLocation.Rail, ConsequenceCause.GranulometrieIs, 0, OndeVibration.Granulometrie.Sable );
		Consequence( canvas, "BallastTropFin", "Ballast trop fin", ConsequenceLocation.Rail, ConsequenceCause.BigDIsLowerThan, 40 );

		VibrationWaveTrigger trigger = zone.AddComponent< VibrationWaveTrigger >();
		trigger.thisWave = Wave( "OndeVibration", zone.transform );
		trigger.waveIntensity = 0.8f;
		trigger.rendererMaison = house.renderer;
		// The house's current material is kept as the normal one, next to the cracked material.
		trigger.maisonNormale = house.renderer.material;
		trigger.maisonFissure = Material( "MaisonFissuree" );
		controller.mVibrationMask = UI( "MasqueVibration", canvas, 960, 700, typeof( Image ) ).AddComponent< MaskingBar >();
		controller.victoryScreen = Label( "Victoire", canvas, 960, 540, "Victoire !", 40 ).gameObject;
		controller.victoryScreen.SetActive( false );
		// One wave per measurement point, granulometry value and height. Each height is written
		// with InvariantCulture, so 1.5 always gives "1.5" and 2 gives "2", whatever the locale.
		foreach( MesureDeVibration point in points )
		{
			foreach( OndeVibration.Granulometrie g in Enum.GetValues( typeof( OndeVibration.Granulometrie ) ) )
			{
				foreach( float height in WaveHeights )
				{
					string name = point + "_" + g + "_" + height.ToString( System.Globalization.CultureInfo.InvariantCulture );
					controller.maOndes.Add( new OndeVibration { mstrName = name, mPriseDeSon = point, granulo = g, hauteur = height, fichiersVibrations = new[] { name }, msOndeSprite = Named< Sprite >( name ) } );
				}
			}
		}
	}

	/// <summary>
	/// Builds a hidden label that carries the rule's place, cause and threshold. granulometrie
	/// defaults to 0 for rules that do not test it.
	/// </summary>
	static void Consequence( Transform canvas, string name, string text, ConsequenceLocation location, ConsequenceCause cause, float value, OndeVibration.Granulometrie granulometrie = 0 )
	{
		Text label = Label( name, canvas, location == ConsequenceLocation.Maison ? 300 : 1600, 400, text );
		label.enabled = false;
		Consequence consequence = label.gameObject.AddComponent< Consequence >();
		consequence.location = location;
		consequence.cause = cause;
		consequence.value = value;
		consequence.granulometrie = granulometrie;
	}
}
