/*
 * A slot that holds one card in mStoredCard; Card.GetClosestMagnet finds it through the "Magnet"
 * tag set in Awake and checks mAcceptedType. A deck slot also queues cards in mDeck: RearrangeDeck
 * stacks them with dragging disabled, while MoveDeck enables the stored card.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Management
{
	public class CardMagnet : MonoBehaviour
	{
		/// <summary>
		/// Not read: Card.GetClosestMagnet uses Card.MAGNET_DISTANCE.
		/// </summary>
		private const float MAGNET_DISTANCE = 10.0f;
		
		public CardType			mAcceptedType = CardType.Other;
		
		public Card				mStoredCard;
		
		public bool				mbIsAuthorSlot;
		public int				miLine;
		
		public bool				mbIsDeck;
		public List< Card >		mDeck = new List< Card >();
		
		private bool			hasBeenRearranged = false;
		
		void Awake()
		{
			tag = "Magnet";
			// A deck filled in the Inspector is stacked at once.
			if( mbIsDeck && mStoredCard != null && mDeck.Count > 0 )		RearrangeDeck();
		}
		
		public void RearrangeDeck()
		{
			int					iTransition = 0;
			for( int i = 0; i < mDeck.Count; i++ )
			{
				mDeck[ i ].mDraggingScript.enabled = false;
				
				// Each queued card sits 4 units above the one before: indexes 0, 1 and 2 get y =
				// 4, 8 and 12.
				iTransition += 4;
				RectTransform current = mDeck[ i ].transform as RectTransform;
				Vector2 temp = current.anchoredPosition;
				temp.y = iTransition;
				current.anchoredPosition = temp;
			}
		}
		
		public void MoveDeck()
		{
			if( mStoredCard != null )
			{
				mStoredCard.mDraggingScript.enabled = true;
				mStoredCard.mIcon.enabled = true;
			}
			if( mDeck.Count == 0 )		return;
			
			// MoveDeck restacks only on its first call with a non-empty deck.
			if( !hasBeenRearranged )
			{
				hasBeenRearranged = true;
				RearrangeDeck();
			}
		}
		
		// Update is called once per frame
		void Update () 
		{
		
		}
	}
}
