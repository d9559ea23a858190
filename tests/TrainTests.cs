/*
 * Plays the Son and Vibration levels by commands and timed waits, checking the train run, its
 * sound and waves, the passage counter, saving, warnings and victory. A pass is over within 3.1
 * seconds, so tests wait 1.5 to look mid-pass and 3.1 for a finished one. Warning and Passages
 * read the warning panel and the passage text, and saved files are looked for in the temporary
 * Desktop that Play sets up for each test.
 */
using System.IO;
using SonVibration;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrainTests : Play
{
	static string Warning { get { return PanelAvertissement.Instance.mText.text; } }
	static string Passages { get { return Get< Text >( "TextePassages" ).text; } }

	[Fact]
	public void SonTrainRunsWithItsSoundFivePassagesAtMost()
	{
		Run( "level Son", "click Envoyer", "wait 1.5" );
		// Halfway through the pass the train is near x = 0 and the sound mask about half scaled,
		// and Envoyer stays disabled until the pass ends.
		Assert.InRange( GameObject.Find( "Train" ).transform.position.x, -2, 2 );
		Assert.InRange( GameObject.Find( "MasqueSon" ).transform.localScale.x, 0.4f, 0.6f );
		Assert.False( Get< Button >( "Envoyer" ).interactable );
		Run( "wait 1.6" );
		Assert.Equal( "Nombre de passages du train : 1", Passages );
		Assert.True( Get< Button >( "Envoyer" ).interactable );
		// Four more passes make five; the sixth click plays no sound, and Reinitialiser clears the
		// count so the next send counts 1.
		for( int i = 0; i < 4; i++ )	Run( "click Envoyer", "wait 3.1" );
		Run( "click Envoyer" );
		Assert.False( TrainController.Instance.mAudioSource.isPlaying );
		Run( "click Reinitialiser", "click Envoyer" );
		Assert.Equal( "Nombre de passages du train : 1", Passages );
	}

	[Fact]
	public void SonWaveOfTheProtectionShowsWhileTheTrainPasses()
	{
		Run( "level Son", "click EcranAntibruit", "click Envoyer", "wait 1.5" );
		// The shake moves Tremblement off this rest position only while the train passes.
		Vector2 rest = new Vector2( 960, 700 );
		Assert.True( GameObject.Find( "OndeEcran" ) != null && GameObject.Find( "OndeNormale" ) == null );
		Assert.NotEqual( rest, ( (RectTransform)GameObject.Find( "Tremblement" ).transform ).anchoredPosition );
		Run( "wait 1" );
		Assert.Null( GameObject.Find( "OndeEcran" ) );
		Assert.Equal( rest, ( (RectTransform)GameObject.Find( "Tremblement" ).transform ).anchoredPosition );
	}

	[Fact]
	public void SonSaveWritesTheClipAsWav()
	{
		// Validating with no name leaves the save panel open at full scale.
		Run( "level Son", "click Sauvegarder", "click Valider" );
		Assert.Equal( Vector3.one, GameObject.Find( "PanelSauvegarde" ).transform.localScale );
		Run( "type InputFieldSaveName essai", "click Valider" );
		byte[] wav = File.ReadAllBytes( Path.Combine( Desktop, "essai.wav" ) );
		Assert.Equal( "RIFF", System.Text.Encoding.ASCII.GetString( wav, 0, 4 ) );
		// The file is the 44-byte WAV header plus the clip data, 48044 bytes in all.
		Assert.Equal( 44 + 3 * 8000 * 2, wav.Length );
		Assert.Equal( "Son sauvegardé !", Warning );
		// Nothing but that one file is written to the Desktop.
		Assert.Single( Directory.GetFileSystemEntries( Desktop ) );
	}

	[Fact]
	public void VibrationParametersResetPassagesAndShowConsequences()
	{
		// Moving the height slider after a pass resets the passage count to 0.
		Run( "level Vibration", "click Envoyer", "wait 3.1", "slide Hauteur 1.5" );
		Assert.Equal( "Nombre de passages du train : 0", Passages );
		Assert.Equal( "FeuVert", Get< Image >( "Feux" ).sprite.name );
		Run( "click ConsequencesMaison" );
		Assert.True( Get< Text >( "FissuresMaison" ).enabled );
		Assert.False( Get< Text >( "BallastInstable" ).enabled );
		// Sand shows the unstable ballast text under the rail consequences; closing hides the
		// texts again.
		Run( "click Sable", "click ConsequencesRail" );
		Assert.True( Get< Text >( "BallastInstable" ).enabled );
		Run( "click FermerConsequences" );
		Assert.False( Get< Text >( "FissuresMaison" ).enabled );
	}

	[Fact]
	public void VibrationTrainStopsForTheRailWarnsForTheHouse()
	{
		// Sand stops the train before it runs: red light, rail warning and no sound.
		Run( "level Vibration", "click Sable", "click Envoyer" );
		Assert.Equal( "FeuRouge", Get< Image >( "Feux" ).sprite.name );
		Assert.Equal( "Probleme sur les rails, interdiction de circulation !", Warning );
		Assert.False( TrainController.Instance.mAudioSource.isPlaying );
		Run( "click FermerAvertissement", "click Calcaire", "click Envoyer", "wait 3.1" );
		Assert.Equal( "Probleme sur la maison.", Warning );
		Run( "click FermerAvertissement", "click DevantLaMaison", "click Granit", "click Envoyer", "wait 1.5" );
		Assert.Equal( "Aucun probleme.", Warning );
		Assert.Equal( "DevantLaMaison_Granit_2", GameManagerVibration.Instance.mOnde.sprite.name );
		Assert.NotEqual( new Vector3( 0, 5, -20 ), GameObject.Find( "Camera" ).transform.position );
	}

	[Fact]
	public void VibrationWaveCracksALowHouse()
	{
		// Granite with the height at 1.5 cracks the house while the wave shows; the next send puts
		// the normal material back.
		Run( "level Vibration", "click Granit", "slide Hauteur 1.5", "click Envoyer", "wait 1.5" );
		Assert.NotNull( GameObject.Find( "OndeVibration" ) );
		Assert.Equal( "MaisonFissuree", GameObject.Find( "Maison" ).renderer.material.name );
		Run( "wait 1.6" );
		Assert.Null( GameObject.Find( "OndeVibration" ) );
		Run( "click Envoyer" );
		Assert.Equal( "MaisonNormale", GameObject.Find( "Maison" ).renderer.material.name );
	}

	[Fact]
	public void VibrationSaveCopiesTheWaveFiles()
	{
		// Validating without a name writes nothing; with one, the wave files go into a folder of
		// that name on the Desktop.
		Run( "level Vibration", "click Granit", "click Envoyer", "wait 3.1", "click Sauvegarder", "click Valider" );
		Assert.Empty( Directory.GetFileSystemEntries( Desktop ) );
		Run( "click Sauvegarder", "type InputFieldSaveName mesure", "click Valider" );
		Assert.True( File.Exists( Path.Combine( Desktop, "mesure", "PresDuRail_Granit_2.wav" ) ) );
		Assert.Equal( "Vibrations sauvegardées !", Warning );
	}

	[Fact]
	public void VictoryAtCollegeWithGraniteAtTwo()
	{
		Run( "level Vibration", "click Granit", "click Envoyer", "wait 3.1" );
		Assert.Null( GameObject.Find( "Victoire" ) );
		// Granite alone gives no victory; the same run with College selected does.
		Run( "click College", "click FermerAvertissement", "click Envoyer", "wait 3.1" );
		Assert.NotNull( GameObject.Find( "Victoire" ) );
	}
}
