/*
 * A draggable UI card that snaps into CardMagnet slots. Character cards are clicked rather than
 * dragged: in the Choosing state a click toggles the card in GameManager.maSelectedAuthors, and
 * Start reselects cards named in the saved "LastSelectedAuthors" list. Other cards are dragged
 * with the left button: OnBeginDrag frees the current slot, OnEndDrag picks the nearest free
 * compatible magnet or the previous one, and ChangeMagnet starts a timed move. Update finishes
 * that move by taking the slot, reparenting and raising OnCardMoved. IsInCorrectLine compares the
 * slot's line with the positions of matching authors in the selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Management
{
	public class Card : MonoBehaviour, IBeginDragHandler, IEndDragHandler
	{
		/// <summary>
		/// Screen-space radius within which GetClosestMagnet accepts a slot; if no slot is in
		/// range, OnEndDrag sends the card back to mOldOwner.
		/// </summary>
		private const float	MAGNET_DISTANCE = 300.0f;
		/// <summary>
		/// Seconds a move started by ChangeMagnet lasts before Update finalizes it.
		/// </summary>
		private const float	TRANSITION_TIME = 0.15f;
		/*
		 * Inspector interface for in-game info
		 */
		public	int				miCardID = 1;
		public	RectTransform	mDefaultCardParent;
		public	CardMagnet		mOwner;
		/// <summary>
		/// Slot the card left in OnBeginDrag; it is the fallback target when no magnet is close
		/// enough, and the deck and line checks read it when a move ends.
		/// </summary>
		public	CardMagnet		mOldOwner;
		public	CardType		mType;
		public	UIWindowBase	mDraggingScript;
		/// <summary>
		/// Set when a card leaving the deck lands on its correct line, and cleared if it later
		/// moves to a slot on another line; EndGame counts it toward bestScore.
		/// </summary>
		public	bool			mbFirstTryCorrect;
		public	Image			mIcon;
		
		/// <summary>
		/// Authors this card matches, compared by GameObject name through ContainsNameOf, so a
		/// prefab and its renamed clones count as the same card.
		/// </summary>
		public	List< Card >	mAssociatedCards = new List< Card >();
		/*
		 * Transition related variables
		 */
		[HideInInspector]
		public	Selectable		mThisSelectable;
		[HideInInspector]
		public	bool			mbIsInTransition = false;
		/// <summary>
		/// Start position, elapsed time and destination of the move that Update animates.
		/// </summary>
		private Vector3			mvDepartingPos;
		private float			mfDelta = 0.0f;
		private CardMagnet		mTarget;
		/*
		 * Animation related variables
		 */
		public Animator			mAnim;
		/*
		 * Other variables
		 */
		public static float		TimeAtLastEndDrag;
		/// <summary>
		/// True between an accepted OnBeginDrag and the drop, so OnApplicationFocus knows whether a
		/// drag must be ended.
		/// </summary>
		private bool			isBeingDragged;
		/// <summary>
		/// Static flag shared by all cards, raised in ChangeMagnet and lowered when a move
		/// completes.
		/// </summary>
		public static bool		AnyCardInTransition = false;
		/*
		 * Events declaration
		 */
		public delegate void CardAction();
		/// <summary>
		/// Raised after a move completes, once GameManager.mMovedCard refers to this card.
		/// </summary>
		public static event CardAction OnCardMoved;
		/// <summary>
		/// Raised whenever a character card is added to or removed from the selection while
		/// choosing.
		/// </summary>
		public static event CardAction OnAuthorSelected;
		
		/*
		 * Class methods
		 */
		void Awake()
		{
			// The icon stays hidden until the card first leaves the deck.
			if( mIcon != null ) 			mIcon.enabled = false;
			mThisSelectable = GetComponent< Selectable >();
			mAnim = GetComponent< Animator >();
			mDraggingScript = GetComponent< UIWindowBase >();
			// Character cards start with their UIWindowBase disabled; OnBeginDrag and OnEndDrag
			// also reject them.
			if( mType == CardType.Character )		mDraggingScript.enabled = false;
		}
		
		// Use this for initialization
		void Start () 
		{
			// Falls back to the parent shared through GameManager when none is set in the
			// Inspector.
			if( mDefaultCardParent == null )
				mDefaultCardParent = GameManager.Instance.mDefaultCardParent;
			
			if( mType == CardType.Character )
			{
				string		sValues = string.Empty;
				
				if( PlayerPrefs.HasKey( "LastSelectedAuthors" ) )
				{
					sValues = PlayerPrefs.GetString( "LastSelectedAuthors" );
				}
				else
				{
					sValues = string.Empty;
				}

				// Names are stored as "A|B|C|" with a trailing separator; RemoveEmptyEntries drops
				// the empty piece, so that string gives three names and an empty string gives
				// none.
				string[] asNames = sValues.Split( new char[]{ '|' }, System.StringSplitOptions.RemoveEmptyEntries );
				foreach( string sName in asNames )
				{
					// Matching is by GameObject name; SelectCard then handles the card as if it
					// had been clicked.
					if( sName == name )		{ SelectCard(); return; }
				}
			}
			
		}
		
		// Update is called once per frame
		void Update () 
		{
			if( mbIsInTransition )
			{
				// The factor mfDelta / TRANSITION_TIME runs from 0 toward 1; at 60 fps the move
				// takes about nine frames, and the snap to localPosition zero below places the
				// card exactly.
				transform.position = Vector2.Lerp( mvDepartingPos, mTarget.transform.position, mfDelta / TRANSITION_TIME );
				mfDelta += Time.deltaTime;
				if( mfDelta > TRANSITION_TIME )
				{
					mbIsInTransition = false;
					AnyCardInTransition = false;
					mfDelta = 0.0f;
					// Releases whatever slot still counts as owner; after a drag, OnBeginDrag has
					// already set mOwner to null.
					if( mOwner != null )		mOwner.mStoredCard = null;
					
					if( mType == CardType.Other )
					// We've reached our target
					{						
						if( mOldOwner != null && mOldOwner.mbIsDeck && mTarget != mOldOwner )
						// We've moved from the deck, so we change our exterior
						{
							// The next queued card becomes the deck's stored card, and MoveDeck
							// makes it draggable with its icon shown.
							if( mOldOwner.mDeck.Count > 0 )
							{
								mOldOwner.mStoredCard = mOldOwner.mDeck[ 0 ];
								mOldOwner.mDeck.RemoveAt( 0 );
								mOldOwner.MoveDeck();
							}
							// The landed card shows the neutral icon, index 0.
							mIcon.enabled = true;
							ChangeIconSprite( GameManager.Instance.maIconSprites[ 0 ] );
							// Passing false keeps the neutral icon; only the result is needed to
							// set the first-try flag.
							if( IsInCorrectLine( false ) )
							{
								mbFirstTryCorrect = true;
							}
						}
						else if( mbFirstTryCorrect )
						{
							// Moving to a slot on another line clears the first-try flag; moves
							// within the same line keep it.
							if( mOldOwner.miLine != mTarget.miLine )
							{
								mbFirstTryCorrect = false;
							}
						}
					}
					
					
					// Ownership changes only now, after the checks above have read mOldOwner and
					// mTarget.
					mOwner = mTarget;
					mTarget.mStoredCard = this;
					transform.SetParent( mOwner.transform );
					transform.localPosition = Vector3.zero;
					
					GameManager.Instance.mMovedCard = this;
					if( OnCardMoved != null )		OnCardMoved();
					
					// Re-enables the input that OnEndDrag turned off, so the card can be dragged
					// again only after it has landed.
					EventTrigger thisEvent = GetComponent< EventTrigger >();
					thisEvent.enabled = true;
					mDraggingScript.enabled = true;
				}
			}
		}
		
		/// <summary>
		/// The icon's look changes by swapping the Animator controller on the icon object, not by
		/// setting a sprite.
		/// </summary>
		private void ChangeIconSprite( RuntimeAnimatorController newController )
		{
			mIcon.enabled = true;
			mIcon.GetComponent< Animator >().runtimeAnimatorController = newController;
		}
		
		/// <summary>
		/// Slot lines start at 1 and selection indexes at 0: in a slot with miLine 3 the card is
		/// correct if maSelectedAuthors[2] is among its associated cards. mTarget must have been
		/// set by a move. With bChangeIcon, index 1 is shown on success and index 2 otherwise.
		/// </summary>
		public bool IsInCorrectLine( bool bChangeIcon )
		{
			List< int >		aAuthorIndexes = new List< int >();
			int				iCurrentLine = mTarget.miLine - 1;
			
			for( int i = 0; i < GameManager.Instance.maSelectedAuthors.Count; i++ )
			{
				if( mAssociatedCards.ContainsNameOf( GameManager.Instance.maSelectedAuthors[ i ] ) )
				{
					aAuthorIndexes.Add( i );
				}
			}
			
			bool		bResult = aAuthorIndexes.Contains( iCurrentLine );
			
			if( bChangeIcon )
			{
				ChangeIconSprite( bResult ? GameManager.Instance.maIconSprites[ 1 ] : GameManager.Instance.maIconSprites[ 2 ] );
			}
			
			return bResult;
		}
		
		/// <summary>
		/// Scans the objects tagged "Magnet" and keeps the nearest empty slot whose accepted type
		/// matches this card or is Indifferent. Free slots at 120 and 350 units give the one at
		/// 120; a single free slot at 350 gives null.
		/// </summary>
		private CardMagnet GetClosestMagnet()
		{
			GameObject[]			aMagnets = GameObject.FindGameObjectsWithTag( "Magnet" );
			float					fMinDist = Mathf.Infinity;
			GameObject				closestTarget = null;
			
			foreach( GameObject current in aMagnets ) 
			{
				if( Vector2.Distance( transform.position, current.transform.position ) < fMinDist )
				{
					CardMagnet	currentMagnet = current.GetComponent< CardMagnet >();
					if( currentMagnet.mStoredCard == null)
					{
						if(	currentMagnet.mAcceptedType == this.mType 
							|| currentMagnet.mAcceptedType == CardType.Indifferent )
						{
							fMinDist = Vector2.Distance( transform.position, current.transform.position );
							closestTarget = current;
						}
					}
				}
			}
			
			if( closestTarget != null && fMinDist <= MAGNET_DISTANCE )
			{
				return( closestTarget.GetComponent< CardMagnet >() );
			}
			
			return null;
		}
		
		public void ChangeMagnet( CardMagnet newMagnet )
		{
			// A move already running is not redirected; the first destination wins.
			if( mbIsInTransition )		return;
			
			// The card leaves its slot's hierarchy during the move; Update reparents it to the
			// target when the move ends.
			transform.SetParent( mDefaultCardParent );
			
			mTarget = newMagnet;
			mvDepartingPos = transform.position;
			mbIsInTransition = true;
			AnyCardInTransition = true;
		}
		
		/// <summary>
		/// Only left-button drops of non-character cards count, and only while playing with
		/// dragging enabled; input stays off until Update finishes the move.
		/// </summary>
		public void OnEndDrag( PointerEventData eventData )
		{
			if( eventData.button != PointerEventData.InputButton.Left )	
				return;
			
			if( 	( mType == CardType.Character )
					|| 
					( !mDraggingScript.enabled && mType != CardType.Character ) 
					||
					GameManager.Instance.mGameState != GameState.Playing )	return;
			
			// OnBeginDrag ignores a new drag that starts within 0.1 seconds of this time.
			TimeAtLastEndDrag = Time.time;
			EventTrigger thisEvent = GetComponent< EventTrigger >();
			thisEvent.enabled = false;
			mDraggingScript.enabled = false;
			
			CardMagnet closestMagnet = GetClosestMagnet();
			// With no free slot in range, the card returns to the slot where the drag began.
			if( closestMagnet == null )		closestMagnet = mOldOwner;
			this.ChangeMagnet( closestMagnet );
			isBeingDragged = false;
		}
		
		public void OnBeginDrag( PointerEventData eventData )
		{			
			if( eventData.button != PointerEventData.InputButton.Left )	
				return;
			
			// No drag starts while the card is moving, for character cards, when dragging is
			// disabled, or outside play.
			if( mbIsInTransition || mType == CardType.Character || !mDraggingScript.enabled || GameManager.Instance.mGameState != GameState.Playing )			
					return;
			
			if( Time.time - TimeAtLastEndDrag < 0.1f )	return;
			
			// Assumes the card sits in a slot; that slot is freed at once so other cards can drop
			// onto it.
			mOwner.mStoredCard = null;
			mOldOwner = mOwner;
			mOwner = null;
			transform.SetParent( mDefaultCardParent );
			isBeingDragged = true;
		}
		
		/// <summary>
		/// Ends a drag the way OnEndDrag does, without the pointer-button check.
		/// </summary>
		private void ForceEndDrag()
		{
			if( ( mType == CardType.Character )
					|| 
					( !mDraggingScript.enabled && mType != CardType.Character ) 
					||
					GameManager.Instance.mGameState != GameState.Playing )	
						return;
			
			TimeAtLastEndDrag = Time.time;
			EventTrigger thisEvent = GetComponent< EventTrigger >();
			thisEvent.enabled = false;
			mDraggingScript.enabled = false;
			
			CardMagnet closestMagnet = GetClosestMagnet();
			if( closestMagnet == null )		closestMagnet = mOldOwner;
			this.ChangeMagnet( closestMagnet );
			isBeingDragged = false;
		}
		
		/// <summary>
		/// Opens the context popup for this card, only while playing.
		/// </summary>
		public void OpenContextePopup()
		{
			if( GameManager.Instance.mGameState != GameState.Playing )
				return;
			
			PopupCarteContexte.Instance.OpenPopupCarteContexte( this );
		}
		
		public void SelectCard()
		{
			// Ignored while the card is moving, while a non-character card cannot be dragged, or
			// while the Animator's base layer is blending between states.
			if( mbIsInTransition || ( !mDraggingScript.enabled && mType != CardType.Character ) || mAnim.IsInTransition( 0 ) )	
				return;
			
			if( mType == CardType.Character )
			{
				if( GameManager.Instance.mGameState == GameState.Playing )
				{
					// The author popup opens only when none is open.
					if( PopupAuteur.Instance.mState == PopupState.Closed )
					{
						PopupAuteur.Instance.OpenPopupAuteur( this );
						mAnim.SetTrigger( "Pressed" );
					}
				}
				else if( GameManager.Instance.mGameState == GameState.Choosing )
				{
					if( GameManager.Instance.maSelectedAuthors.Contains( this ) )				// If we've already selected it, we remove the card from the selection
					{
						mAnim.SetTrigger( "Normal" );
						GameManager.Instance.maSelectedAuthors.Remove( this );
						if( OnAuthorSelected != null )		OnAuthorSelected();
					}
					else
					{
						mAnim.SetTrigger( "Highlighted" );
						GameManager.Instance.maSelectedAuthors.Add( this );
						if( OnAuthorSelected != null )		OnAuthorSelected();
					}
				}
			}
		}
		
		/// <summary>
		/// Counts the listed cards whose names appear among this card's associated cards.
		/// </summary>
		public int GetCompatibleAuthorsCount( List< Card > authorCards )
		{
			int		iResult = 0;
			
			foreach( Card current in authorCards )
			{
				if( mAssociatedCards.ContainsNameOf( current ) )	iResult++;
			}
			
			return iResult;
		}
		
		/// <summary>
		/// Returns the first listed card that matches by name, or null.
		/// </summary>
		public Card GetCompatibleAuthor( List< Card > authorCards )
		{
			foreach( Card current in authorCards )
			{
				if( mAssociatedCards.ContainsNameOf( current ) )	return current;
			}
			
			return null;
		}
		
		/// <summary>
		/// When the application loses focus during a drag, the card is dropped as if released.
		/// </summary>
		void OnApplicationFocus( bool focusStatus )
		{
			if( !focusStatus && isBeingDragged)
				ForceEndDrag();		
		}
	}
}
