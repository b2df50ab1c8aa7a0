/*
 * Controls one of the eight column holders: it places itself in its slot across the screen,
 * creates or moves the card objects of its column and keeps their positions in step with
 * BoardData. Cards talk to it by message. On touch down it supplies the draggable run. A card
 * entering its trigger learns whether this column accepts the run. Release leads to memberLeft and
 * memberJoin, or to memberBack. holderIdx must be set before Initialize runs.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace APP
{
    public class ColumnHolderCtrl : MonoBehaviour
    {
        public GameObject pCard;
        /// <summary>
        /// Board index of this column; getColumnHolderData returns an empty list outside 0–7.
        /// </summary>
        public int holderIdx;

        float _heightC;
        float _widthC;

        /// <summary>
        /// Awake this instance.
        /// </summary>
        void Awake()
        {
            int screenHeight = Screen.height;
            int screenWidth = Screen.width;

            // Visible world height of the orthographic camera and the width that matches the
            // screen aspect; size 5 on a 1280×720 screen gives 10 by about 17.78.
            _heightC = Camera.main.orthographicSize * 2;
            _widthC = _heightC * screenWidth / screenHeight;
        }

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public void Initialize()
        {
            // Centre of slot holderIdx among eight equal slots across the view; with a width of
            // 16, index 0 gives 1 − 8 = −7 and index 7 gives 15 − 8 = 7.
            this.transform.localPosition = new Vector3((holderIdx * 2 + 1) * _widthC / 16 - _widthC / 2f
                                                       , this.transform.localPosition.y
                                                       , this.transform.localPosition.z);
            
            Vector3 holderAnchor = this.transform.localPosition;

            List<int> cards = BoardData.Instance.getColumnHolderData(holderIdx);
            if (cards.Count < 1)
            {
                return;
            }
            for (int i = 0; i < cards.Count; i ++)
            {
                // Card i sits i steps lower and (i + 1) z-steps below the holder's z, so each
                // later card has a lower z than the one before.
                Vector3 cardAnchor = new Vector3(holderAnchor.x
                                                 , holderAnchor.y - Constant.CARD_LAYER_STEP_Y_OPEN * i
                                                 , holderAnchor.z - Constant.CARD_LAYER_STEP_Z * (i + 1));

                // Card objects are named by value, so one that already exists is moved instead of
                // duplicated.
                GameObject card = GameObject.Find("" + cards[i]);

                if (card == null)
                {
                    // New cards get the card tag that holder triggers check, then receive their
                    // value so they draw their face.
                    card = (GameObject) Instantiate(pCard, cardAnchor, Quaternion.identity);
                    card.tag = Constant.TAG_CARD;
                    card.name = "" + cards[i];
                    card.SendMessage("Initialize", cards[i], SendMessageOptions.DontRequireReceiver);
                } 
                else
                {
                    card.transform.localPosition = cardAnchor;
                }

                card.SendMessage("SetHolder", this.gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// Members the join.
        /// Handle green card joined this holder
        /// </summary>
        /// <param name="cards">Cards.</param>
        public void memberJoin(List<int> cards)
        {
            List<int> targetCards = BoardData.Instance.getColumnHolderData(holderIdx);
            Vector3 holderAnchor = this.transform.localPosition;

            for (int i = 0; i < cards.Count; i ++)
            {
                // Positions continue after the cards already in the column; this relies on
                // joinHolder running after the loop, since otherwise Count would already include
                // the new cards.
                Vector3 cardAnchor = new Vector3(holderAnchor.x
                                                 , holderAnchor.y - Constant.CARD_LAYER_STEP_Y_OPEN * (targetCards.Count + i)
                                                 , holderAnchor.z - Constant.CARD_LAYER_STEP_Z * (targetCards.Count + i + 1));
                GameObject card = GameObject.Find("" + cards[i]);

                if (card != null)
                {
                    card.transform.localPosition = cardAnchor;
                    card.SendMessage("SetHolder", this.gameObject, SendMessageOptions.DontRequireReceiver);
                }
            }

            // Joined to data model
            BoardData.Instance.joinHolder(holderIdx, cards);
        }

        /// <summary>
        /// Members the left.
        /// Card clicked was removed old holder
        /// </summary>
        /// <param name="cValue">C value.</param>
        public void memberLeft(int cValue)
        {
            // Changes only the data; the card objects are moved by the destination's memberJoin.
            BoardData.Instance.leftHolder(cValue, holderIdx);
        }

        /// <summary>
        /// Members the back.
        /// </summary>
        /// <param name="cValue">C value.</param>
        public void memberBack(int cValue)
        {
            List<int> cards = BoardData.Instance.getColumnHolderData(holderIdx);
            int idx = cards.IndexOf(cValue);
            if (idx == -1)
            {
                return;
            }

            Vector3 holderAnchor = this.transform.localPosition;
            // Only the touched card and those after it were dragged, so only they return to their
            // column positions.
            for (int i = idx; i < cards.Count; i ++)
            {
                Vector3 cardAnchor = new Vector3(holderAnchor.x
                                                 , holderAnchor.y - Constant.CARD_LAYER_STEP_Y_OPEN * i
                                                 , holderAnchor.z - Constant.CARD_LAYER_STEP_Z * (i + 1));
                GameObject card = GameObject.Find("" + cards[i]);

                if (card != null)
                {
                    card.transform.localPosition = cardAnchor;
                }
            }
        }

        #region "Custom event hadler"
        /// <summary>
        /// Raises the card select event.
        /// Init default to check card was clicked joinable?
        /// </summary>
        /// <param name="ctrl">Ctrl.</param>
        public void OnCardSelect(CardCtrl ctrl)
        {
            // Empty when the touched card does not start a movable run, which makes isJoinable
            // reject every holder.
            ctrl.Parasites = BoardData.Instance.getCardsAbove(ctrl.CardValue, holderIdx);
        }

        /// <summary>
        /// Raises the trigger enter event.
        /// </summary>
        /// <param name="other">Other.</param>
        void OnTriggerEnter(Collider other) 
        {
            // Anything not tagged as a card is ignored.
            if (other.gameObject.tag != Constant.TAG_CARD)
                    return;
                    
            CardCtrl otherCtrl = other.gameObject.GetComponent<CardCtrl>();
            if (otherCtrl != null)
            {
                otherCtrl.Joinable = BoardData.Instance.isJoinable(otherCtrl.Parasites, holderIdx);
            }
        }
        #endregion
    }
}
