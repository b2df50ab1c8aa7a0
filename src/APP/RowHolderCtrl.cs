/*
 * Places one column of cards at an x position worked out from its index, and keeps that column's
 * card objects stacked in z to match the board data. Card objects are found by a name equal to
 * their card value, and any missing one is created from the prefab. Cards report joining, leaving
 * and returning through these methods. When a card is selected, the holder gives it the list of
 * cards above it, and a card that enters the holder's trigger is told whether it may join.
 */
using UnityEngine;
using System.Collections.Generic;

namespace APP{
	public class RowHolderCtrl : MonoBehaviour {

		public GameObject pCard;
		public int holderIdx;

		private float _heightC;
		private float _widthC;

		void Awake () {

			int screenHeight = Screen.height;
			int screenWidth = Screen.width;
			
			_heightC = Camera.main.orthographicSize * 2;
			_widthC = _heightC * screenWidth / screenHeight;
		}

		public void Initialize(){
		
			float cardLength = _widthC - 1f;
			
			// Holders 0 to 11 are measured from the left, later ones from the right. With _widthC
			// 10, cardLength is 9, so holder 11 lands at 7*9/16-5, about -1.06, and holder 12 at
			// 5-9/16, about 4.44.
			float posX = (holderIdx < 12) ? ((holderIdx*2 - 15)*cardLength/16 - _widthC/2) :
			(_widthC/2 - (holderIdx*2 - 23)*cardLength/16);

			transform.localPosition = new Vector3(posX,transform.localPosition.y,transform.localPosition.z);

			Vector3 localPos = transform.localPosition;

			List<int> cards = BoardData.Instance.getHolderData(holderIdx);
			if (cards.Count < 1){
				return;
			}
			
			for (int i = 0; i < cards.Count; ++i){

				// Each position in the list moves the card one CARD_LAYER_STEP_Z further down in z
				// from the holder, so the card at index 0 sits one step below it.
				Vector3 cardAnchor = new Vector3(localPos.x,localPos.y,localPos.z - Constant.CARD_LAYER_STEP_Z * (i+1));
				GameObject card = GameObject.Find (string.Empty + cards[i]);
				if(card == null){

					// A card object that can't be found is created and named after its value, so
					// later name lookups find it.
					card = (GameObject)Instantiate (pCard,cardAnchor,Quaternion.identity);
					card.tag = Constant.TAG_CARD;
					card.name = string.Empty + cards[i];
					card.SendMessage("Initialize",cards[i],SendMessageOptions.DontRequireReceiver);
				}else{
					card.transform.localPosition = cardAnchor;
				}
				card.SendMessage("SetHolder",this.gameObject,SendMessageOptions.DontRequireReceiver);
			}
		}

		public void memberJoin(List<int> cards){
			
			List<int> holderCards = BoardData.Instance.getHolderData(holderIdx);
			Vector3 localPos = transform.localPosition;

			for (int i = 0; i < cards.Count; ++i){
				
				// Joined cards take the positions after the cards already held, counted from
				// holderCards.Count. The board data is updated only after this loop, so the count
				// still reflects the holder before the join.
				Vector3 cardAnchor = new Vector3(localPos.x,localPos.y, 
				                           localPos.z - Constant.CARD_LAYER_STEP_Z * (holderCards.Count+i+1));
				              
				
				GameObject card = GameObject.Find (string.Empty + cards[i]);
				if(card != null){

					card.transform.localPosition = cardAnchor;
					card.SendMessage("SetHolder",this.gameObject,SendMessageOptions.DontRequireReceiver);
				}
			}
			
			BoardData.Instance.joinHolder(holderIdx,cards);
		}

		public void memberLeft(int cValue){

			BoardData.Instance.leftHolder(cValue, holderIdx);
		}

		public void memberBack(int cValue){
			
			List<int> holderCards = BoardData.Instance.getHolderData(holderIdx);
			int idx = holderCards.IndexOf(cValue);
			// An unknown value moves nothing. Otherwise that card and every card above it are
			// anchored again at their list positions.
			if (idx == -1){
				return;
			}
			Vector3 localPos = transform.localPosition;
			for (int i = idx; i < holderCards.Count; ++i){
				Vector3 cardAnchor = new Vector3(localPos.x, localPos.y, 
				                           localPos.z - Constant.CARD_LAYER_STEP_Z * (i+1));
				
				
				GameObject card = GameObject.Find (string.Empty + holderCards[i]);
				if(card != null){			    
					card.transform.localPosition = cardAnchor;
				}
			}
		}

		
		#region cardCtrl Event
		
		
		public void OnCardSelect(CardCtrl ctrl){
			
			// Fills Parasites with the cards that lie above the selected card in this holder.
			ctrl.Parasites = BoardData.Instance.getCardsAbove(ctrl.CardValue, holderIdx);
		}
		#endregion

		void OnTriggerEnter(Collider other) {
			if (other.gameObject.tag != Constant.TAG_CARD){
				return;
			}
						
			CardCtrl cardCtrl = other.gameObject.GetComponent<CardCtrl>();
			if (cardCtrl != null){
				// The join test uses the card's Parasites list, which OnCardSelect fills.
				cardCtrl.Joinable = BoardData.Instance.isJoinable(cardCtrl.Parasites, holderIdx);
			}
		}
	}
}
