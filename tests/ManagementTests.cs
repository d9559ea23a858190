/*
 * Drives the Management level through text commands and checks author selection, dealing, card
 * placement, popups, scoring and restarts. Begin loads the level, selects every author and starts,
 * so the context deck is dealt before any card is moved. Top is read again from the deck on each
 * use, so loops that place Top stop once the deck's stored card is null. Line picks the right or a
 * wrong line for a card from its associated author cards, and Place turns that line into a drag
 * onto the first free, non-author magnet of that line.
 */
using System;
using System.Linq;
using Management;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ManagementTests : Play
{
	static GameManager Manager { get { return GameManager.Instance; } }
	static Card Top { get { return Manager.mContextDeck.mStoredCard; } }
	static string StartText { get { return GameObject.Find( "BoutonCommencer" ).transform.FindChild( "Text" ).GetComponent< Text >().text; } }

	/// <summary>The first line (1 to 4) whose author the card names, or does not name.</summary>
	static int Line( Card card, bool right = true )
	{
		return Manager.maSelectedAuthors.FindIndex( a => card.mAssociatedCards.Any( c => c.name == a.name ) == right ) + 1;
	}

	void Place( Card card, int line )
	{
		// First throws when the line has no empty card magnet left, so the line needs a free slot
		// before a card is placed on it.
		Vector3 spot = UnityEngine.Object.FindObjectsOfType< CardMagnet >().First( m => m.miLine == line && !m.mbIsAuthorSlot && m.mStoredCard == null ).transform.position;
		// Invariant formatting keeps the decimal point a dot whatever the culture, so the drag
		// command gets coordinates it can read.
		Run( FormattableString.Invariant( $"drag {card.name} {spot.x} {spot.y}" ), "wait 0.2" );
	}

	void Begin() { Run( "level Management", "click ToutSelectionner", "click BoutonCommencer", "wait 0.2" ); }

	void PlayToEnd()
	{
		Begin();
		while( Top != null )	Place( Top, Line( Top ) );
		Run( "click BoutonFin" );
	}

	[Fact]
	public void ChoosingAuthorsUnlocksTheStartFromFour()
	{
		// Three authors are one short of the four the start button needs.
		Run( "level Management", "level Menu", "level Management", "click Fayol", "click Taylor", "click Mayo" );
		Assert.Equal( "Quatre auteurs requis", StartText );
		Assert.False( Get< Button >( "BoutonCommencer" ).interactable );
		Run( "click Weber" );
		Assert.Equal( "Commencer", StartText );
		// A second click on the same author deselects it, dropping back to three and disabling the
		// start again.
		Run( "click Weber" );
		Assert.False( Get< Button >( "BoutonCommencer" ).interactable );
		Run( "click ToutSelectionner" );
		Assert.Equal( 6, Manager.maSelectedAuthors.Count );
		Run( "click ToutDeselectionner" );
		Assert.Empty( Manager.maSelectedAuthors );
	}

	[Fact]
	public void StartSavesTheChoiceKeepsFourAuthorsAndDealsTheDeck()
	{
		Begin();
		// The saved choice keeps all six selected names, split on '|' with empty pieces dropped.
		Assert.Equal( 6, PlayerPrefs.GetString( "LastSelectedAuthors" ).Split( '|', StringSplitOptions.RemoveEmptyEntries ).Length );
		Assert.All( Manager.maAuthorsSlots, s => Assert.Contains( s.mStoredCard, Manager.maSelectedAuthors ) );
		Assert.Equal( 10, Manager.maContextCards.Count );
		Assert.True( Top.mDraggingScript.enabled );
		Assert.All( Manager.mContextDeck.mDeck, c => Assert.False( c.mDraggingScript.enabled ) );
		// With a card count above the matching cards, all of them are dealt.
		Run( "level Management", "wait 0.1" );
		// The count is set after the reload but before the start, so the deal uses it; 20 is more
		// than the matching cards, so every prefab whose Line is above 0 is expected in play.
		Manager.miCardsCount = 20;
		Run( "click BoutonCommencer", "wait 0.2" );
		int matching = Resources.LoadAll< GameObject >( "Prefabs/Management/CartesContexte" ).Count( p => Line( p.GetComponent< Card >() ) > 0 );
		Assert.Equal( matching, Manager.maContextCards.Count );
	}

	[Fact]
	public void PlacedCardsSnapToLinesOrGoBack()
	{
		Begin();
		Card buried = Manager.mContextDeck.mDeck[ 0 ];
		// Only the top card has dragging enabled, so dragging a buried card far away leaves it in
		// the deck.
		Run( "drag " + buried.name + " 5000 5000", "wait 0.2" );
		Assert.Equal( Manager.mContextDeck, buried.mOwner );
		Assert.NotNull( Top );
		Card card = Top;
		// 5000, 5000 lands on no magnet, so the dropped top card goes back to the deck.
		Run( "drag " + card.name + " 5000 5000", "wait 0.2" );
		Assert.Equal( Manager.mContextDeck, card.mOwner );
		Place( card, Line( card ) );
		Assert.Equal( Line( card ), card.mOwner.miLine );
		Assert.True( card.mIcon.enabled && card.mbFirstTryCorrect );
		Assert.True( Top != card && Top.mDraggingScript.enabled );
		// Moving the same card onto a wrong line afterwards clears its first-try flag.
		Place( card, Line( card, false ) );
		Assert.False( card.mbFirstTryCorrect );
		Vector3 spot = card.mOwner.transform.position;
		// Releasing the grab through unfocus, away from any magnet, returns the card to the magnet
		// it already sat on.
		Run( "grab " + card.name + " 5000 5000", "unfocus", "wait 0.2" );
		Assert.Equal( spot, card.transform.position );
	}

	[Fact]
	public void PopupsOpenOnlyWhilePlaying()
	{
		// Before the start, clicking an author leaves its popup closed.
		Run( "level Management", "click Mayo" );
		Assert.Equal( PopupState.Closed, PopupAuteur.Instance.mState );
		Begin();
		Run( "click " + Top.name );
		Assert.Equal( Top.GetComponent< Image >().sprite, PopupCarteContexte.Instance.mPicture.sprite );
		Assert.True( DarkBackground.Instance.isActive );
		Run( "click FermerContexte", "click " + Manager.maSelectedAuthors[ 0 ].name );
		Assert.Equal( PopupState.Open, PopupAuteur.Instance.mState );
		Run( "click FermerAuteur" );
		Assert.Equal( PopupState.Closed, PopupAuteur.Instance.mState );
		Assert.False( DarkBackground.Instance.isActive );
	}

	[Fact]
	public void EndScoresEveryCard()
	{
		Begin();
		// One card goes to a wrong line first, so the first-try count below is 9 of the 10 dealt.
		Place( Top, Line( Top, false ) );
		while( Top != null )	Place( Top, Line( Top ) );
		Assert.Equal( 24, GameObject.Find( "BoutonFin" ).transform.FindChild( "Text" ).GetComponent< Text >().fontSize );
		Run( "click BoutonFin" );
		int right = Manager.maContextCards.Count( c => c.mIcon.GetComponent< Animator >().runtimeAnimatorController.name == "Juste" );
		// The test accepts 9 or 10 cards whose icon ends on the Juste controller.
		Assert.InRange( right, 9, 10 );
		Assert.Equal( "Score : " + right, Get< Text >( "Score" ).text );
		Assert.Equal( "Du premier coup : 9", Get< Text >( "PremierCoup" ).text );
		Assert.StartsWith( "Temps : ", Get< Text >( "Temps" ).text );
	}

	[Fact]
	public void RestartsDealTheSameCardsNewCardsOrReloadWithTheCardCount()
	{
		PlayToEnd();
		string[] dealt = Manager.maContextCards.Select( c => c.name ).OrderBy( n => n ).ToArray();
		Run( "click MemesCartes" );
		Assert.Equal( dealt, Manager.maContextCards.Select( c => c.name ).OrderBy( n => n ).ToArray() );
		// The top card is out of the deck list, so the 10 dealt cards show as 9 in the deck plus
		// one.
		Assert.Equal( 10, Manager.mContextDeck.mDeck.Count + 1 );
		Run( "click NouvellesCartes" );
		Assert.Equal( 9, Manager.mContextDeck.mDeck.Count );
		// The count is changed during play so the reload can be seen to keep it.
		Manager.miCardsCount = 8;
		while( Top != null )	Place( Top, Line( Top ) );
		Run( "click BoutonFin", "click Recharger", "wait 0.1" );
		Assert.Equal( 8, Manager.miCardsCount );
		Assert.Null( GameObject.Find( "SettingsSaver(Clone)" ) );
	}

	[Fact]
	public void MenuButtonLoadsTheMenu()
	{
		PlayToEnd();
		Run( "click Menu" );
		Assert.Equal( "Menu", Application.loadedLevelName );
	}

	[Fact]
	public void LastChoiceComesBackSelected()
	{
		Run( "level Management", "click Fayol", "click Taylor", "click Mayo", "click Weber", "click BoutonCommencer", "level Management", "wait 0.1" );
		// Only the four names chosen before the start come back selected after reloading.
		Assert.Equal( new[] { "Fayol", "Mayo", "Taylor", "Weber" }, Manager.maSelectedAuthors.Select( c => c.name ).OrderBy( n => n ) );
		Assert.Equal( "Commencer", StartText );
	}
}
