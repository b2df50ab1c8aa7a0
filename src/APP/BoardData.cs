/*
 * Holds the board of a card game as 16 lists of card values 0–51, in one shared instance: indexes
 * 0–7 are the dealt columns, 8–11 are single-card swap holders and 12–15 are target piles that
 * grow by the same value mod 4, one rank at a time. Controllers read holders through the getters.
 * They ask getCardsAbove for the run a touched card drags and isJoinable whether a holder accepts
 * it, then apply the move with leftHolder on the source before joinHolder on the destination.
 * AutoComplete and isWinner inspect the same lists after a move. SaveGame and LoadGame store the
 * whole board and the timer as XML in PlayerPrefs.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace APP
{
    public class BoardData
    {
        /// <summary>
        /// Board data.
        /// Include 16 holder
        /// 8 first holder contain card
        /// 4 next holder are swap cells
        /// 4 last holder contain each suite
        /// </summary>
        private static BoardData _instance = null;
        /// <summary>
        /// Created on first access and then reused, so every controller reads and changes this one
        /// board.
        /// </summary>
        public static BoardData Instance
        {
            get
            {
                _instance = (_instance == null) ? new BoardData() : _instance;
                return _instance;
            }
        }

        /// <summary>
        /// Index is the holder index; after Initialize it holds exactly 16 lists and the last entry
        /// of each list is its top card. Getters return these lists themselves, so a caller that
        /// edits one edits the board.
        /// </summary>
        private List< List<int> > _columns = new List<List<int>>();
        /// <summary>
        /// Seconds of play; saved and restored together with the board and formatted by getTimer.
        /// </summary>
        private float _timer = 0f;

        public float Timer
        {
            get { return _timer; }
            set { _timer = value; }
        }
            
        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public void Initialize()
        {
            // Overwrites the stored board and timer before the new deal is made.
            PlayerPrefs.SetString(Constant.PREFS_DATA_KEY, null);
            PlayerPrefs.SetFloat(Constant.PREFS_TIMER_KEY, 0f);

            List<int> ordercard = new List<int>();
            _columns.Clear();
            _timer = 0f;

            for (int i = 0; i < 52; i ++)
            {
                ordercard.Add(i);
            }

            // Swaps each position with one drawn from the whole deck, so every value 0–51 still
            // appears exactly once after the loop.
            for (int i = 0; i < 52; i ++)
            {
                int tmp = ordercard[i];
                // Range(0, 52) with ints excludes 52, so any of the 52 places can be drawn.
                int rand = UnityEngine.Random.Range(0, 52);
                ordercard[i] = ordercard[rand];
                ordercard[rand] = tmp;
            }

            // Deals 4 columns of 7 and then 4 of 6 (28 + 24 = 52) in shuffled order.
            _columns.Clear();
            _columns.Add(ordercard.GetRange(0, 7));
            _columns.Add(ordercard.GetRange(7, 7));
            _columns.Add(ordercard.GetRange(14, 7));
            _columns.Add(ordercard.GetRange(21, 7));
            _columns.Add(ordercard.GetRange(28, 6));
            _columns.Add(ordercard.GetRange(34, 6));
            _columns.Add(ordercard.GetRange(40, 6));
            _columns.Add(ordercard.GetRange(46, 6));
            // Holders 8–11 (swap) and 12–15 (target) start empty, giving the 16 holders that every
            // index check below assumes.
            for (int i = 0; i < 8; i ++)
            {
                _columns.Add(new List<int>());
            }
        }
            
        /// <summary>
        /// Gets the holder data.
        /// </summary>
        /// <returns>The holder data.</returns>
        /// <param name="idx">Index.</param>
        public List<int> getHolderData(int idx)
        {
            // An out-of-range index gets a fresh empty list that is not part of the board, so
            // adding to it changes nothing.
            if (idx > 15 || idx < 0)
            {
                return new List<int>();
            }

            return _columns[idx];
        }

        public List<int> getColumnHolderData(int idx)
        {
            if (idx > 7 || idx < 0)
            {
                return new List<int>();
            }

            return _columns[idx];
        }

        public List<int> getSwapHolderData(int idx)
        {
            if (idx > 3 || idx < 0)
            {
                return new List<int>();
            }
            // Swap holder n is board index n + 8; for example, swap 2 is index 10.
            return _columns[idx + 8];
        }

        public List<int> getTargetHolderData(int idx)
        {
            if (idx > 3 || idx < 0)
            {
                return new List<int>();
            }
            // Target n is board index n + 12; for example, target 3 is index 15.
            return _columns[idx + 12];
        }

        /// <summary>
        /// Returns the run being dragged: the top card alone, or from cValue to the end of the
        /// column when each card of it fits on the one below.
        /// </summary>
        public List<int> getCardsAbove(int cValue, int holderIdx)
        {
            if (holderIdx > 15 || holderIdx < 0)
            {
                return new List<int>();
            }
            // Card values are unique, so IndexOf finds either the one touched card or -1.
            int idx = _columns[holderIdx].IndexOf(cValue);
            if (idx == -1)
                return new List<int>();

            // The top card alone may always move, from any holder type.
            if (idx == _columns[holderIdx].Count - 1)
            {
                List<int> return_list = new List<int>();
                return_list.Add(_columns[holderIdx][_columns[holderIdx].Count - 1]);

                return return_list;
            }

            // Walks up from the touched card while each pair fits. For example, in a column ending
            // [21, 16] touched at 21, rank 5 lies under rank 4 and 21 + 16 = 37 is odd, so end
            // reaches the top.
            int end = idx;
            while (end < _columns[holderIdx].Count - 1 && isTwoCardSuite(_columns[holderIdx][end], _columns[holderIdx][end + 1]))
            {
                end ++;
            }
            // A multi-card run comes only from a column and only when the chain reaches the top; a
            // break part-way or a non-column holder gives an empty list, which isJoinable rejects.
            if (holderIdx < 8 && end == _columns[holderIdx].Count - 1)
            {
                return _columns[holderIdx].GetRange(idx, _columns[holderIdx].Count - idx);
            }
            return new List<int>();
        }

        /// <summary>
        /// Tests a run against the destination's rules without changing anything; cards[0] is the
        /// card that must fit onto the destination.
        /// </summary>
        public bool isJoinable(List<int> cards, int holderIdx)
        {
            if (holderIdx > 15 || holderIdx < 0 || cards.Count == 0)
            {
                return false;
            }

            // Column holder join
            if (holderIdx < 8)
            {
                // A column move allows one card plus one for each other empty column or swap
                // holder. For example, 2 free swaps and 1 empty other column allow 4 cards.
                if (cards.Count >  getRowEmpty(holderIdx) + 1)
                {
                    return false;
                }

                int aboveV = cards[0];
                // An empty column takes any run that passed the size check.
                if (_columns[holderIdx].Count == 0)
                {
                    return true;
                }

                int underV = _columns[holderIdx][_columns[holderIdx].Count - 1];
                if (isTwoCardSuite(underV, aboveV))
                {
                    return true;
                }
                return false;
            }
            // Swap holder join
            if (holderIdx < 12)
            {
                // A swap holder keeps at most one card, so it only takes a single card when empty.
                if (_columns[holderIdx].Count > 0 || cards.Count > 1)
                {
                    return false;
                }
                return true;
            }

            // Target holder join
            if (cards.Count > 1)
            {
                return false;
            }
            // An empty target starts only with values 0–3 (rank 0). After that each card must be
            // exactly 4 above the last, i.e. the same value mod 4 one rank higher, e.g. 2, 6, 10.
            int cValue = cards[0];
            if (_columns[holderIdx].Count == 0)
            {
                if (cValue < 4)
                {
                    return true;
                }
                return false;
            }
            int lastOne = _columns[holderIdx][_columns[holderIdx].Count - 1];
            if (cValue - lastOne == 4)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Appends without validation; ColumnHolderCtrl.memberJoin reaches it only after a holder
        /// trigger found isJoinable true.
        /// </summary>
        public void joinHolder(int holderIdx, List<int> cards)
        {
            if (holderIdx > 15 || holderIdx < 0)
            {
                return;
            }
            _columns[holderIdx].AddRange(cards);
        }

        /// <summary>
        /// Removes the touched card and everything after it, which is the whole dragged run; an
        /// unknown value leaves the holder unchanged.
        /// </summary>
        public void leftHolder(int cValue, int holderIdx)
        {
            if (holderIdx > 15 || holderIdx < 0)
            {
                return;
            }
            int idx = _columns[holderIdx].IndexOf(cValue);
            if (idx == -1)
            {
                return;
            }
            _columns[holderIdx].RemoveRange(idx, _columns[holderIdx].Count - idx);
        }

        /// <summary>
        /// Won when the four target holders together contain all 52 cards.
        /// </summary>
        public bool isWinner()
        {
            int sumOfHolder = 0;
            for (int i = 12; i < 16; i ++)
            {
                sumOfHolder += _columns[i].Count;
            }
            if (sumOfHolder == 52)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rank is value / 4 and value mod 4 is the suit index. Because rank × 4 is even, the sum
        /// is odd only when the two suit indexes differ in parity. Example: 8 (rank 2, suit 0)
        /// under 5 (rank 1, suit 1) gives 13, which is odd, so it fits.
        /// </summary>
        private bool isTwoCardSuite(int underV, int aboveV)
        {
            int underRank = (underV - (underV %  4)) / 4;
            int aboveRank = (aboveV - (aboveV % 4)) / 4;
            if (aboveRank == underRank - 1 && (underV + aboveV) % 2 == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counts empty columns and swap holders (0–11) but skips holderIdx, so the destination
        /// itself is not counted as free space.
        /// </summary>
        public int getRowEmpty(int holderIdx)
        {
            int count = 0;
            for (int i = 0; i < 12; i ++)
            {
                if (_columns[i].Count == 0 && i != holderIdx)
                {
                    count ++;
                }
            }

            return count;
        }

        public void SaveGame()
        {
            // Serializes the whole List<List<int>>, so the full board state is stored as one
            // string.
            XmlSerializer xmlSerializer = new XmlSerializer(_columns.GetType());
            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, _columns);
                PlayerPrefs.SetString(Constant.PREFS_DATA_KEY, textWriter.ToString());

            }
            PlayerPrefs.SetFloat(Constant.PREFS_TIMER_KEY, _timer);
        }

        /// <summary>
        /// Returns false and leaves the board untouched when nothing is stored; otherwise it
        /// replaces _columns with the stored lists and restores the timer, which defaults to 0.
        /// </summary>
        public bool LoadGame()
        {
            string data = PlayerPrefs.GetString(Constant.PREFS_DATA_KEY);

            if (data != null && data != string.Empty)
            {
                XmlSerializer xmlSerializer = new XmlSerializer(_columns.GetType());
                StringReader textReader = new StringReader(data);
                XmlReaderSettings settings = new XmlReaderSettings();
                // A null resolver stops the reader from resolving external resources referenced in
                // the stored XML.
                settings.XmlResolver = null;
                XmlReader xmlReader = XmlReader.Create(textReader, settings);
                _columns = (List<List<int>>) xmlSerializer.Deserialize(xmlReader);
                _timer = PlayerPrefs.GetFloat(Constant.PREFS_TIMER_KEY, 0);

                return true;
            }

            return false;
        }

        public string getTimer()
        {
            // Whole seconds split into mm:ss with minutes taken mod 60. For example, 125.7 s gives
            // ss = 5 and mm = 2, shown as "02:05"; 3725 s also shows "02:05".
            int ss = (int)_timer % 60;
            int mm = ((int)_timer - ss) / 60 % 60;

            string timer = (mm < 10 ? "0" + mm : string.Empty + mm)
                                          + ":"
                                          + (ss < 10 ? "0" + ss : string.Empty + ss);

            return timer;
        }

        /// <summary>
        /// Returns true if at least one card was moved to a target pile.
        /// </summary>
        public bool AutoComplete()
        {
            bool ret;
            bool needAutoComplete = false;
            do
            {
                ret = false;
                // Only column tops are tried; swap holders are not scanned.
                for (int holderIdx = 0; holderIdx < 8; holderIdx ++)
                {
                    if (_columns[holderIdx].Count == 0)
                    {
                        continue;
                    }
                    int cValue = _columns[holderIdx][_columns[holderIdx].Count - 1];
                    for (int targetIdx = 12; targetIdx < 16; targetIdx ++)
                    {
                        if (_columns[targetIdx].Count == 0)
                        {
                            if (cValue < 4)
                            {
                                // Remove drops the first match, which is the top card because
                                // values are unique.
                                _columns[holderIdx].Remove(cValue);
                                _columns[targetIdx].Add(cValue);
                                ret = true;
                                needAutoComplete = true;
                                // The first target that accepts the card takes it, and the loop
                                // moves on to the next column.
                                break;
                            }
                        }
                        else
                        {
                            int lastOne = _columns[targetIdx][_columns[targetIdx].Count - 1];
                            if (cValue - lastOne == 4)
                            {
                                _columns[holderIdx].Remove(cValue);
                                _columns[targetIdx].Add(cValue);
                                ret = true;
                                needAutoComplete = true;
                                break;
                            }
                        }
                    }
                }
            } while (ret);

            return needAutoComplete;
        }
    }
}
