/*
 * Drives a session through GameState. While choosing, author cards toggle membership of
 * maSelectedAuthors, and CheckAuthorCounts enables the start button once four or more are chosen.
 * StartGame saves the chosen names, keeps four random authors, builds a deck of context card
 * copies on mContextDeck, sends each author to its slot and switches to Playing, after which every
 * finished card move calls CheckContextDeck. Once the deck is empty the end button appears, and
 * EndGame scores each context card and passes the time to ScorePanel. RestartGame replays the
 * deck, draws a new one, or reloads the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Extensions;

namespace Management
{
	internal static class ManagementExtensions
	{
		/// <summary>
		/// Matches by GameObject name rather than by reference; an empty list gives false.
		/// </summary>
		public static bool ContainsNameOf( this List< Card > list, Card card )
		{
			foreach( Card current in list )
			{
				if( current.name == card.name )		return true;
			}
			
			return false;
		}
	}
	
	public class GameManager : Singleton< GameManager > 
	{
		public GameState				mGameState;
		/// <summary>
		/// Last card whose move completed, set by Card.Update just before OnCardMoved.
		/// </summary>
		public Card						mMovedCard;
		public RectTransform			mDefaultCardParent;
		
		/// <summary>
		/// Slots in line order: at start, maAuthorsSlots[i] receives maSelectedAuthors[i].
		/// </summary>
		public List< CardMagnet >		maAuthorsSlots = new List< CardMagnet >();
		public CardMagnet				mContextDeck;
		
		public List< Card >				maSelectedAuthors = new List< Card >();
		/// <summary>
		/// Context card instances in play; if it is non-empty when StartGame runs, the same prefabs
		/// are chosen again by name, so a restart replays the deck.
		/// </summary>
		public List< Card >				maContextCards = new List< Card >();

		public Button					mStartButton;
		public Button					mEndButton;
		
		/// <summary>
		/// Target deck size for SelectContextCards; the deck is smaller when the pool runs out.
		/// </summary>
		public int						miCardsCount = 10;

		public List< GameObject >		maDeactivateOnStart = new List< GameObject >();
		public List< GameObject >		maActivateOnStart = new List< GameObject >();
		public List< GameObject >		maDeactivateOnEnd = new List< GameObject >();

        /// <summary>
        /// Card uses index 0 after a card leaves the deck, 1 for a correct line and 2 for a wrong
        /// one.
        /// </summary>
        public RuntimeAnimatorController[]   maIconSprites = new RuntimeAnimatorController[3];
		
		public GameObject				mScorePanel;
		public GameObject				mEndButtonsGroup;
		
		public GameObject				mPanelCarteContexte;
		public GameObject				mPanelCarteAuteur;
		
		/// <summary>
		/// Seconds spent in Playing; RestartGame resets it to zero.
		/// </summary>
		private float					mfGameTime;
		
		void Awake()
		{
			mPanelCarteContexte.SetActive( true );
			mPanelCarteAuteur.SetActive( true );
			mScorePanel.SetActive( false );
			mStartButton.interactable = false;
			mEndButton.gameObject.SetActive( false );
			mEndButtonsGroup.SetActive( false );
			
			// Unsubscribed in StartGame, so changes to the selection after that no longer refresh
			// the start button, and in OnDestroy if the level is left before a start.
			Card.OnAuthorSelected += CheckAuthorCounts;
			
			// Objects in maDeactivateOnStart are hidden while authors are chosen and shown by
			// StartGame; maActivateOnStart does the reverse.
			foreach( GameObject current in this.maDeactivateOnStart )
			{
				current.SetActive( false );
			}
			foreach( GameObject current in maActivateOnStart )
			{
				current.SetActive( true );
			}
			
		}
		
		// Use this for initialization
		void Start () 
		{
            // Sets the start button for the initial selection; later changes arrive through
            // OnAuthorSelected.
            CheckAuthorCounts();
		}
		
		// Update is called once per frame
		void Update () 
		{
			if( mGameState == GameState.Playing )		mfGameTime += Time.deltaTime;
		}
		
		void OnDestroy()
		{
			Card.OnAuthorSelected -= CheckAuthorCounts;
		}
		
		private void CheckAuthorCounts()
		{
			// Four or more selected authors enable the button; StartGame later keeps exactly four.
			if( this.maSelectedAuthors.Count >= 4 )
			{
				this.mStartButton.interactable = true;
				this.mStartButton.transform.FindChild( "Text" ).GetComponent< Text >().text = "Commencer";
			}
			else
			{
				this.mStartButton.interactable = false;
				this.mStartButton.transform.FindChild( "Text" ).GetComponent< Text >().text = "Quatre auteurs requis";
			}
		}
		
		/// <summary>
		/// Runs after each finished card move during play: once the deck has no stored card and
		/// nothing queued, the end button appears and the first object in maDeactivateOnStart is
		/// hidden.
		/// </summary>
		private void CheckContextDeck()
		{
			if( mContextDeck.mStoredCard == null 
			    && mContextDeck.mDeck.Count == 0 )
			{
				mEndButton.gameObject.SetActive( true );
				maDeactivateOnStart[ 0 ].SetActive( false );
			}
		}
		
		/// <summary>
		/// Without cardsToCopy, builds a fresh selection from the context prefabs in Resources;
		/// with it, takes the prefab of the same name for each listed card. Returns shuffled
		/// prefabs, not instances, or null when a selected author has no card.
		/// </summary>
		private List< Card > SelectContextCards( List< Card > cardsToCopy = null )
		{
			List< Card >			selectedCards = new List< Card >();
			GameObject[] 			availableCards = Resources.LoadAll< GameObject >( "Prefabs/Management/CartesContexte" );
            if(cardsToCopy == null)
            {
                List<Card>				potentialCards = new List<Card>();
                for (var i = 0; i < availableCards.Length; i++)
                {
                    Card current = availableCards[i].GetComponent<Card>();
                    for (var j = 0; j < current.mAssociatedCards.Count; j++)
                    {
                        if (maSelectedAuthors.ContainsNameOf(current.mAssociatedCards[j]))
                        {
                            potentialCards.Add(current);
                            // Setting j to the count ends the loop, so a prefab is added once even
                            // when it matches several authors.
                            j = current.mAssociatedCards.Count;
                        }
                    }
                }

                potentialCards.Shuffle();
                potentialCards.Shuffle();

                Debug.Log("There's " + potentialCards.Count.ToString() + " potential context cards associated with given authors");

                // Each selected author gets the first shuffled card that matches it; a card
                // already picked for an earlier author is not added twice.
                foreach (Card currentAuthor in maSelectedAuthors)
                {
                    Card toAdd = null;
                    for (var i = 0; i < potentialCards.Count; i++)
                    {
                        if (potentialCards[i].mAssociatedCards.ContainsNameOf(currentAuthor))
                        {
                            toAdd = potentialCards[i];
                            i = potentialCards.Count;
                        }
                    }

                    if (toAdd == null)
                    {
                        Debug.LogError("No card found for author " + currentAuthor.name + " in potential context cards. Stopping cards selection.");
                        // Null makes StartGame abort before the current deck is touched.
                        return null;
                    }
                    else
                    {
                        if (!selectedCards.Contains(toAdd))
                        {
                            selectedCards.Add(toAdd);
                        }
                    }
                }
                // The picks are removed from the pool so the fill loop cannot draw them again.
                foreach (Card currentCard in selectedCards)
                {
                    potentialCards.Remove(currentCard);
                }

                // Then random cards fill up to miCardsCount, or until the pool runs out.
                while (selectedCards.Count < miCardsCount && potentialCards.Count > 0)
                {
                    Card toAdd = potentialCards[Random.Range(0, potentialCards.Count)];
                    bool canBeAdded = true;
                    if (toAdd.GetCompatibleAuthorsCount(selectedCards) == 1)
                    {
                        Card concernedAuthor = toAdd.GetCompatibleAuthor(selectedCards);
                        int iCountTimesConcerned = 0;
                        foreach (Card card in selectedCards)
                        {
                            if (card.mAssociatedCards.ContainsNameOf(concernedAuthor))
                            {
                                iCountTimesConcerned++;
                            }
                        }
                        if (iCountTimesConcerned >= 4)
                        {
                            canBeAdded = false;
                        }
                    }
                    if (!selectedCards.Contains(toAdd) && canBeAdded)
                    {
                        selectedCards.Add(toAdd);
                    }
                    // Every drawn card leaves the pool, even when rejected, so the loop runs at
                    // most once per pool card.
                    potentialCards.Remove(toAdd);
                }
            }
            else
            {
                // For each listed card, the first prefab with the same name is taken; names with
                // no prefab are skipped and reported by the warning below.
                for (int i = 0; i < cardsToCopy.Count; i++)
                {
                    bool bMatch = false;
                    for (int j = 0; j < availableCards.Length; j++)
                    {
                        if (availableCards[j].name == cardsToCopy[i].name && !bMatch)
                        {
                            bMatch = true;
                            selectedCards.Add(availableCards[j].GetComponent<Card>());
                        }
                    }
                }

                if (cardsToCopy.Count != selectedCards.Count)
                {
                    Debug.LogWarning("Copy failed : Base deck count is different than result deck count : " + cardsToCopy.Count.ToString() + " against " + selectedCards.Count.ToString());
                }
            }

			// The final shuffle sets the deck order, so the cards picked per author are not always
			// drawn first.
			selectedCards.Shuffle();
			
			return selectedCards;
		}
		
		/*
		 * Widgets methods
		 */
		public void StartGame( bool bSaveAuthors = true )
		{
			// Swaps the choosing UI for the play UI.
			foreach( GameObject current in maDeactivateOnStart )
			{
				current.SetActive( true );
			}
			foreach( GameObject current in maActivateOnStart )
			{
				current.SetActive( false );
			}
			Card.OnAuthorSelected -= CheckAuthorCounts;
			
			string 		sSaveString = string.Empty;
			// Each name is followed by '|', e.g. "A|B|C|D|E|", the format Card.Start splits; the
			// whole choice is saved before the trim to four.
			for( int i = 0; i < this.maSelectedAuthors.Count; i++ )
			{
				sSaveString += this.maSelectedAuthors[ i ].name + '|';
			}
			// Restarts pass false, so the four kept authors do not overwrite the saved full
			// choice.
			if( bSaveAuthors )
				PlayerPrefs.SetString( "LastSelectedAuthors", sSaveString );
			PlayerPrefs.Save();
			Debug.Log( "Selected authors are : " + sSaveString );
			
			// Shuffling, then removing everything from index 4 on, keeps four random authors; with
			// six chosen, two are dropped. The order left sets which line each author answers for.
			maSelectedAuthors.Shuffle();
			maSelectedAuthors.RemoveRange( 4, maSelectedAuthors.Count - 4 );
			
			sSaveString = string.Empty;
			for( int i = 0; i < maSelectedAuthors.Count; i++ )
			{
				sSaveString += maSelectedAuthors[ i ].name + '|';
			}
			Debug.Log( "Playing now with authors : " + sSaveString );
			
			List< Card >		contextCards = new List< Card >();
			// An empty maContextCards asks for a new deck; otherwise the current cards' names are
			// reused.
			if( maContextCards.Count == 0 )
			{
				contextCards = SelectContextCards();
			}
			else
			{
				contextCards = SelectContextCards( maContextCards );
			}
			
			if( contextCards == null )
			{
				Debug.LogError( "Something went wrong while selecting cards. Aborting start." );
				return;
			}
			
			// Clean
			foreach( Card current in maContextCards )
			{
				// Old instances are destroyed only after a selection succeeded; the selection
				// holds prefabs, so destroying the old instances leaves it intact.
				GameObject.Destroy( current.gameObject );
			}
			maContextCards.Clear();
			
			// Generate base deck
			foreach( Card current in contextCards )
			{
				GameObject newlyCreated = GameObject.Instantiate( current.gameObject ) as GameObject;
				// Keeping the prefab name drops Unity's "(Clone)" suffix, so name matching and
				// later restarts still find the card.
				newlyCreated.name = current.name;
				
				newlyCreated.transform.SetParent( mContextDeck.transform );
				newlyCreated.transform.localPosition = Vector3.zero;
				
				Card cScript = newlyCreated.GetComponent< Card >();
				cScript.mOwner = mContextDeck;
				cScript.mDefaultCardParent = this.mDefaultCardParent;
				this.maContextCards.Add( cScript );
				
				// The first card becomes the deck's visible stored card; the rest queue in mDeck.
				if( mContextDeck.mStoredCard == null )
				{
					mContextDeck.mStoredCard = cScript;
				}
				else
				{
					mContextDeck.mDeck.Add( cScript );
				}
			}
			
			// Rearrange the deck
			for( int i = mContextDeck.mDeck.Count - 1; i >= 0; i-- )
			{
				// Reparenting in reverse makes mDeck[0] the last queued sibling, so it draws above
				// the later ones, and the stored card, reparented after them, draws on top.
				Card cScript = mContextDeck.mDeck[ i ];
				cScript.transform.SetParent( mContextDeck.transform );
				cScript.transform.localPosition = Vector3.zero;
			}
			mContextDeck.mStoredCard.transform.SetParent( mContextDeck.transform );
			mContextDeck.mStoredCard.transform.localPosition = Vector3.zero;
			// RearrangeDeck is also called directly because MoveDeck restacks only on its first
			// call, which matters on restarts.
			mContextDeck.MoveDeck();
			mContextDeck.RearrangeDeck();
			
			mStartButton.gameObject.SetActive( false );
			// Author i goes to slot i, which fixes the line it answers for in
			// Card.IsInCorrectLine; mOldOwner is set to the same slot.
			for( int i = 0; i < maSelectedAuthors.Count; i++ )
			{
				maSelectedAuthors[ i ].ChangeMagnet( maAuthorsSlots[ i ] );
				maSelectedAuthors[ i ].mOldOwner = maAuthorsSlots[ i ];
				maSelectedAuthors[ i ].mAnim.SetTrigger( "Normal" );
			}
			mGameState = GameState.Playing;
			// Subscribed only once play starts; EndGame and LoadMenu unsubscribe.
			Card.OnCardMoved += CheckContextDeck;
		}
		
		public void EndGame()
		{
			Card.OnCardMoved -= CheckContextDeck;
			mGameState = GameState.Ending;
			
			maDeactivateOnEnd.SetAllActive( false );
			
			Card.OnCardMoved -= CheckContextDeck;
			mEndButton.gameObject.SetActive( false );
			mScorePanel.SetActive( true );
			mEndButtonsGroup.SetActive( true );
			
			int				score = 0;
			int				bestScore = 0;
			
			// score counts cards on a correct line, whose icons switch to right or wrong;
			// bestScore counts those that were also correct on the first try.
			foreach( Card current in maContextCards )
			{
				if( current.IsInCorrectLine( true ) )
				{
					score++;
					if( current.mbFirstTryCorrect )
					{
						bestScore++;
					}
				}
			}
			
			Debug.Log( "Game ended" );
			// The third value is 100000 divided by the seconds played; 200 seconds gives 500.
			Debug.Log( "Score is : " + score.ToString() + ", " + bestScore.ToString() + ", " + Mathf.FloorToInt( 100000 / mfGameTime ).ToString() );
			
			ScorePanel.Instance.SetScores( score, bestScore, mfGameTime );
		}
		
		/// <summary>
		/// Returns the first author slot with no stored card, in list order, or null when all are
		/// taken.
		/// </summary>
		public CardMagnet GetNextFreeAuthorSlot()
		{
			for( int i = 0; i < maAuthorsSlots.Count; i++ )
			{
				if( maAuthorsSlots[i].mStoredCard == null )
				{
					return maAuthorsSlots[i];
				}
			}
			return null;
		}
		
		/// <summary>
		/// 0 replays the current deck, since StartGame copies maContextCards by name; 1 destroys it
		/// first so StartGame draws a new one; 2 reloads the level after creating a SettingsSaver
		/// with the card count and game name; other values only hide the end UI.
		/// </summary>
		public void RestartGame( int whatDo )
		{
			mEndButton.gameObject.SetActive( false );
			mScorePanel.SetActive( false );
			mEndButtonsGroup.SetActive( false );
			
			mfGameTime = 0;
			
			switch( whatDo )
			{
				case 0:
					StartGame( false );
				break;
				
				case 1:
					foreach( Card current in maContextCards )
					{
						GameObject.Destroy( current.gameObject );
					}
					maContextCards.Clear();
					
					StartGame( false );
				break;
				
				case 2:
					GameObject settingsSaverTemp = GameObject.Instantiate( new GameObject( "SettingsSaver" ) ) as GameObject;
					SettingsSaver currentSaver = settingsSaverTemp.AddComponent< SettingsSaver >();
					currentSaver.Awake();
					currentSaver.miCardsCount = this.miCardsCount;
					currentSaver.mstrLoadedGame = "Management";
					Application.LoadLevel( Application.loadedLevel );
				break;
				
				default:
				break;
			}
		}
		
		public void LoadMenu()
		{
			Debug.Log( "Exiting game via button or Escape key" );
			Card.OnCardMoved -= CheckContextDeck;
			Application.LoadLevel( "Menu" );
		}
		
		/// <summary>
		/// Calls SelectCard only on author-tagged cards whose selected state differs from
		/// shouldSelect, so each change also fires OnAuthorSelected; cards that SelectCard's checks
		/// block stay as they are.
		/// </summary>
		public void SelectAllAuthors( bool shouldSelect )
		{
			GameObject[] authorCards = GameObject.FindGameObjectsWithTag( "Author" );
			
			foreach( GameObject current in authorCards )
			{
				Card currentCard = current.GetComponent< Card >();
				
				if( this.maSelectedAuthors.Contains( currentCard ) )
				{
					if( !shouldSelect )		currentCard.SelectCard();
				}
				else if( shouldSelect )
				{
					currentCard.SelectCard();
				}
			}
		}
	}
}
