// The Management level and its card prefabs.
using System.Collections.Generic;
using Management;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

static partial class Levels
{
	const string ContextCardsPath = "Prefabs/Management/CartesContexte";
	/// <summary>
	/// These names serve as prefab names and sprite names. Their indices are the numbers used in
	/// AuthorPairs.
	/// </summary>
	static readonly string[] Authors = { "Fayol", "Taylor", "Mayo", "Weber", "Drucker", "Mintzberg" };
	/// <summary>The authors that the two-author context cards name; each author is in two pairs.</summary>
	static readonly int[,] AuthorPairs = { { 0, 1 }, { 2, 3 }, { 4, 5 }, { 0, 3 }, { 1, 4 }, { 2, 5 } };
	/// <summary>
	/// This is static, so it outlives level loads. It is built on the first Management load and
	/// reused after that, with its indices matching Authors.
	/// </summary>
	static List< GameObject > sAuthorPrefabs;

	/// <summary>
	/// Builds one card: an Image whose sprite has the card's name, a Card of the given type and an
	/// icon child at (40, 40). A click selects character cards and opens the popup for every other
	/// card.
	/// </summary>
	static GameObject CardObject( string name, CardType type )
	{
		GameObject go = UI( name, null, 0, 0, typeof( Image ), typeof( Selectable ), typeof( Animator ), typeof( UIWindowBase ), typeof( EventTrigger ) );
		go.GetComponent< Image >().sprite = Named< Sprite >( name );
		Card card = go.AddComponent< Card >();
		card.mType = type;
		card.mIcon = UI( "Icone", go.transform, 40, 40, typeof( Image ), typeof( Animator ) ).GetComponent< Image >();
		// The cast gives the conditional operator a delegate type, which two bare method groups do
		// not have.
		go.GetComponent< EventTrigger >().onClick.AddListener( type == CardType.Character ? (UnityAction)card.SelectCard : card.OpenContextePopup );
		return go;
	}

	/// <summary>Six authors, each named by two context cards of their own and two shared ones: any
	/// four of them get at least thirteen cards to draw ten from.</summary>
	static void MakeCardPrefabs()
	{
		sAuthorPrefabs = new List< GameObject >();
		foreach( string author in Authors )
		{
			// Author prefabs are tagged "Author" and kept both in Resources and in sAuthorPrefabs.
			GameObject prefab = CardObject( author, CardType.Character );
			prefab.tag = "Author";
			Resources.Add( "Prefabs/Management/Auteurs", prefab );
			sAuthorPrefabs.Add( prefab );
		}
		List< int[] > named = new List< int[] >();
		// i / 2 gives every author two single-author cards. For example, i = 4 and 5 both name
		// author 2. That makes twelve cards.
		for( int i = 0; i < Authors.Length * 2; i++ )	named.Add( new[] { i / 2 } );
		// The six pairs add six shared cards, for eighteen in all.
		for( int i = 0; i < AuthorPairs.GetLength( 0 ); i++ )	named.Add( new[] { AuthorPairs[ i, 0 ], AuthorPairs[ i, 1 ] } );
		for( int i = 0; i < named.Count; i++ )
		{
			// "00" zero-pads the number, so card 9 is named "Contexte09".
			GameObject prefab = CardObject( "Contexte" + ( i + 1 ).ToString( "00" ), CardType.Other );
			// The associations point at the prefabs' Card components, not at the instances placed
			// in the level.
			foreach( int author in named[ i ] )		prefab.GetComponent< Card >().mAssociatedCards.Add( sAuthorPrefabs[ author ].GetComponent< Card >() );
			Resources.Add( ContextCardsPath, prefab );
		}
	}

	static CardMagnet Magnet( string name, Transform parent, float x, float y, CardType accepted, int line )
	{
		CardMagnet magnet = UI( name, parent, x, y ).AddComponent< CardMagnet >();
		magnet.mAcceptedType = accepted;
		// The slot's role follows from its accepted type: only a Character slot is an author slot.
		magnet.mbIsAuthorSlot = accepted == CardType.Character;
		magnet.miLine = line;
		return magnet;
	}

	static void Management()
	{
		// The prefabs are built only on the first load, because sAuthorPrefabs is static.
		if( sAuthorPrefabs == null )	MakeCardPrefabs();
		Transform canvas = UI( "Canvas", null, 0, 0 ).transform;
		GameManager manager = Make( "GameManager", null, 0, 0 ).AddComponent< GameManager >();
		manager.mDefaultCardParent = (RectTransform)UI( "Cartes", canvas, 0, 0 ).transform;

		manager.mContextDeck = Magnet( "Pioche", canvas, 1750, 540, CardType.Other, 0 );
		manager.mContextDeck.mbIsDeck = true;
		Transform lines = UI( "Lignes", canvas, 0, 0 ).transform;
		// The four rows sit at y 800, 600, 400 and 200. Each row has an author slot at x 100, then
		// miCardsCount card slots at x 350, 480, 610 and so on. The count is whatever the manager
		// holds when this loop runs.
		for( int line = 1; line <= 4; line++ )
		{
			float y = 1000 - 200 * line;
			manager.maAuthorsSlots.Add( Magnet( "Ligne" + line + "_Auteur", lines, 100, y, CardType.Character, line ) );
			// The card slots are not kept in any list. Only their row number ties them to the
			// row's author slot.
			for( int i = 1; i <= manager.miCardsCount; i++ )	Magnet( "Ligne" + line + "_" + i, lines, 220 + 130 * i, y, CardType.Other, line );
		}
		Transform authors = UI( "Auteurs", canvas, 0, 0 ).transform;
		for( int i = 0; i < sAuthorPrefabs.Count; i++ )
		{
			// The author cards are instances of the prefabs, laid out at y 950 from x 300 in steps
			// of 250. Each one is renamed back to its prefab's name, so it can be found by the
			// author's name.
			GameObject author = (GameObject)Object.Instantiate( sAuthorPrefabs[ i ] );
			author.name = sAuthorPrefabs[ i ].name;
			author.transform.SetParent( authors );
			author.transform.localPosition = new Vector3( 300 + 250 * i, 950 );
		}

		// Both instructions share one spot. The manager's lists below group each of them with the
		// objects that go on or off along with it.
		Text consigne = Label( "Consigne", canvas, 960, 1050, "Choisissez au moins quatre auteurs" );
		Text consigneJeu = Label( "ConsigneJeu", canvas, 960, 1050, "Glissez chaque carte sur la ligne de son auteur" );
		manager.maDeactivateOnStart.AddRange( new[] { manager.mContextDeck.gameObject, lines.gameObject, consigneJeu.gameObject } );
		manager.maDeactivateOnEnd.Add( consigneJeu.gameObject );
		manager.maActivateOnStart.AddRange( new[] { consigne.gameObject,
			Button( "ToutSelectionner", canvas, 1500, 60, "Tout sélectionner", () => manager.SelectAllAuthors( true ) ).gameObject,
			Button( "ToutDeselectionner", canvas, 1750, 60, "Tout désélectionner", () => manager.SelectAllAuthors( false ) ).gameObject } );

		manager.mStartButton = Button( "BoutonCommencer", canvas, 960, 60, "", () => manager.StartGame() );
		// Only the start button's caption gets size 24. The end button's caption copies it through
		// CopyFontSize.
		manager.mStartButton.transform.FindChild( "Text" ).GetComponent< Text >().fontSize = 24;
		manager.mEndButton = Button( "BoutonFin", canvas, 960, 60, "Terminer", manager.EndGame );
		manager.mEndButton.transform.FindChild( "Text" ).gameObject.AddComponent< CopyFontSize >().mTextToCopy = manager.mStartButton.transform.FindChild( "Text" ).GetComponent< Text >();
		// The start button, the end button and the end group all share x 960, y 60.
		manager.mEndButtonsGroup = UI( "BoutonsFin", canvas, 960, 60 );
		// From left to right, the restart buttons pass 0, 1 and 2 to RestartGame.
		Button( "MemesCartes", manager.mEndButtonsGroup.transform, -450, 0, "Rejouer les mêmes cartes", () => manager.RestartGame( 0 ) );
		Button( "NouvellesCartes", manager.mEndButtonsGroup.transform, -150, 0, "Nouvelles cartes", () => manager.RestartGame( 1 ) );
		Button( "Recharger", manager.mEndButtonsGroup.transform, 150, 0, "Recommencer", () => manager.RestartGame( 2 ) );
		Button( "Menu", manager.mEndButtonsGroup.transform, 450, 0, "Menu", manager.LoadMenu );
		// Fills slots 0 to 2 with the controllers Icone, Juste and Faux, so maIconSprites must
		// already hold at least three slots.
		for( int i = 0; i < 3; i++ )	manager.maIconSprites[ i ] = Named< RuntimeAnimatorController >( new[] { "Icone", "Juste", "Faux" }[ i ] );

		manager.mScorePanel = UI( "PanelScore", canvas, 960, 540 );
		ScorePanel score = manager.mScorePanel.AddComponent< ScorePanel >();
		// The three score lines are stacked 50 apart, at y 50, 0 and -50.
		score.mScoreText = Label( "Score", manager.mScorePanel.transform, 0, 50, "" );
		score.mBestScoreText = Label( "PremierCoup", manager.mScorePanel.transform, 0, 0, "" );
		score.mTimeText = Label( "Temps", manager.mScorePanel.transform, 0, -50, "" );

		// The dark background is added before the popups, so the popups come later among the
		// canvas children. The popups find it through its singleton.
		UI( "FondSombre", canvas, 960, 540, typeof( Image ), typeof( DarkBackground ) );
		manager.mPanelCarteContexte = UI( "PopupCarteContexte", canvas, 960, 540, typeof( Image ) );
		PopupCarteContexte contextPopup = manager.mPanelCarteContexte.AddComponent< PopupCarteContexte >();
		// The popup shows the card's sprite on the panel's own Image.
		contextPopup.mPicture = manager.mPanelCarteContexte.GetComponent< Image >();
		Button( "FermerContexte", manager.mPanelCarteContexte.transform, 300, 300, "Fermer", contextPopup.Close );
		manager.mPanelCarteAuteur = UI( "PopupAuteur", canvas, 960, 540, typeof( Image ) );
		PopupAuteur authorPopup = manager.mPanelCarteAuteur.AddComponent< PopupAuteur >();
		authorPopup.mPicture = manager.mPanelCarteAuteur.GetComponent< Image >();
		Button( "FermerAuteur", manager.mPanelCarteAuteur.transform, 300, 300, "Fermer", authorPopup.Close );
	}
}
