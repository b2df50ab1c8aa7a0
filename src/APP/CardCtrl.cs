/*
 * Drives one card object: it draws the card face from CardUvDb, carries the dragged run in
 * Parasites and asks holder objects by message to commit or undo a move. On touch down the current
 * holder fills Parasites, and while held every card of the run follows the touch. A holder's
 * trigger sets Joinable, and the card's own trigger picks the candidate holder. On release a
 * joinable move is taken out of the old holder and added to the new one, then the camera object is
 * asked to auto-complete and check for a win; otherwise the run is put back.
 */
using UnityEngine;
using System.Collections.Generic;

namespace APP
{
    public class CardCtrl : MonoBehaviour
    {
        public Material material;

        private int _cardValue;
        /// <summary>
        /// The holder object the card currently belongs to; it is replaced by the destination after
        /// a successful move.
        /// </summary>
        private GameObject _holder;
        /// <summary>
        /// The holder most recently entered by trigger, or null when the entered object has the
        /// same name as the current holder.
        /// </summary>
        private GameObject _tmpHolder;
        private bool _joinable;
        private GameObject _camera;
        /// <summary>
        /// Values of the run dragged with this card, starting with this card; filled on touch down
        /// and cleared on release.
        /// </summary>
        private List<int> _parasites = new List<int>();

        /// <summary>
        /// Scale at spawn, restored by ResetOrignalSize after a trigger copied another object's
        /// scale.
        /// </summary>
        private Vector3 _originalSize;

        #region "Setter & Getter"
        public int CardValue
        {
            get
            {
                return _cardValue;
            }
            set
            {
                _cardValue = value;
            }
        }

        public List<int> Parasites
        {
            get
            {
                return _parasites;
            }
            set
            {
                _parasites = value;
            }
        }

        public bool Joinable {
            set
            {
                _joinable = value;
            }
        }
        #endregion

        /// <summary>
        /// Awake this instance.
        /// </summary>
        void Awake()
        {
            // The renderer stays hidden until draw() has given the mesh its face.
            this.renderer.material = this.material;
            this.renderer.enabled = false;

            _camera = GameObject.Find(Constant.CAMERA_NAME);
            _originalSize = this.transform.localScale;
        }

        /// <summary>
        /// Redraw this instance.
        /// Draw card uv by data in CardUvDb
        /// </summary>
        private void draw()
        {
            this.renderer.enabled = true;
            // Looked up by card value in the table that CardUvDb.initCfg filled.
            DORDAVIO.Entity.UVZone zone = CardUvDb.Instance.GetCardUv(_cardValue);
            Mesh mesh = gameObject.transform.GetComponent<MeshFilter>().mesh;
            mesh.Clear();
            
            // A unit quad centred on the origin; triangles 0-1-2 and 1-0-3 share the diagonal
            // between corners 0 and 1, and all normals point along -z.
            mesh.vertices = new [] {
                new Vector3(-0.5f, -0.5f, 0),
                new Vector3(0.5f, 0.5f, 0),
                new Vector3(0.5f, -0.5f, 0),
                new Vector3(-0.5f, 0.5f, 0)
            };
            
            mesh.triangles = new[] {
                0, 1, 2,
                1, 0, 3
            };
            
            mesh.normals = new[] {
                Vector3.back,
                Vector3.back,
                Vector3.back,
                Vector3.back
            };
            
            mesh.uv = zone.getUVPoints();
        }

        /// <summary>
        /// Initialize the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public void Initialize(int value)
        {
            // Values outside 0–51 are ignored and leave the card undrawn.
            if (value < 0 || value > 51)
            {
                return;
            }
            _cardValue = value;
            draw();
        }

        /// <summary>
        /// Sets the holder.
        /// Save the card holder state
        /// </summary>
        /// <param name="holder">Holder.</param>
        public void SetHolder(GameObject holder)
        {
            _holder = holder;
        }

        /// <summary>
        /// Redraw this instance.
        /// </summary>
        public void Redraw()
        {
            draw();
        }

        /// <summary>
        /// Resets the orignal size.
        /// </summary>
        public void ResetOrignalSize()
        {
            this.transform.localScale = _originalSize;
        }

        #region "Event receiver"
        /// <summary>
        /// Raises the input open event.
        /// </summary>
        /// <param name="touchPosition">Input position.</param>
        public void OnTouchDown(Vector3 touchPosition)
        {
            // SendMessage runs at once, so the holder's OnCardSelect has set Parasites before any
            // drag update.
            _holder.SendMessage("OnCardSelect", this, SendMessageOptions.DontRequireReceiver);
        }

        public void OnTouchStay(Vector3 touchPosition)
        {
            // Run cards are found by name, which is the value as text. Card i is placed i steps
            // below the touch with z stepping down from HIT_Z, e.g. i = 1 gives y − 0.45 and z =
            // −1.02.
            for (int i = 0; i < _parasites.Count; i ++)
            {
                GameObject card = GameObject.Find("" + _parasites[i]);
                if (card == null)
                {
                    // A missing card ends the loop and leaves the rest of the run where it was.
                    return;
                }
                Vector3 target = new Vector3(touchPosition.x
                                             , touchPosition.y - Constant.CARD_LAYER_STEP_Y_OPEN * i
                                             , Constant.CARD_LAYER_HIT_Z - Constant.CARD_LAYER_STEP_Z * (i + 1));
                card.transform.localPosition = target;
            }
        }

        /// <summary>
        /// Raises the input close event.
        /// </summary>
        /// <param name="touchPostion">Input position.</param>
        public void OnTouchUp(Vector3 touchPostion)
        {
            if (_joinable)
            {
                // Reset so the next drag counts as not joinable until a holder trigger sets it
                // again.
                _joinable = false;
                _camera.SendMessage("PlaySound", "au_right", SendMessageOptions.DontRequireReceiver);
                // The old holder drops the run from its data before the new holder appends it, so
                // the run ends up in just one list.
                _holder.SendMessage("memberLeft", _cardValue, SendMessageOptions.DontRequireReceiver);

                // memberJoin copies the run into the board immediately, before _parasites.Clear()
                // below empties the list.
                _tmpHolder.SendMessage("memberJoin", _parasites, SendMessageOptions.DontRequireReceiver);
                _holder = _tmpHolder;

                // Auto-complete runs before the win check so cards it moves are counted.
                _camera.SendMessage("AutoComplete", SendMessageOptions.DontRequireReceiver);
                _camera.SendMessage("CheckWinner", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                // MUST recall open card or else card will edge to touchPostion
                _holder.SendMessage("memberBack", _cardValue, SendMessageOptions.DontRequireReceiver);
                _camera.SendMessage("PlaySound", "au_wrong", SendMessageOptions.DontRequireReceiver);
            }
            _parasites.Clear();
        }
        #endregion

        void OnTriggerEnter(Collider other)
        {
            // Takes the entered object's scale; ResetOrignalSize undoes this.
            this.transform.localScale = other.transform.localScale;
            if (_holder.name != other.gameObject.name) {
                _tmpHolder = other.gameObject;
            } else {
                _tmpHolder = null;
            }
        }
    }
}
