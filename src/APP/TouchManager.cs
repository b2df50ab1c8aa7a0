/*
 * Turns the first touch of each frame into messages sent to game objects. A raycast from this
 * object's camera, limited to the action layer, picks a target. That target becomes the focus at
 * touch-down and then gets stay, up or cancel messages as the touch moves or ends. Objects hit in
 * the previous touch frame but not in this one get an exit message. When nothing is hit at
 * touch-down, the touch's world position is stored. A private helper reduces two positions to a
 * swipe direction.
 */
using UnityEngine;
using System.Collections.Generic;
using DORDAVIO.Utils;


namespace APP{
	public class TouchManager : MonoBehaviour {

		public LayerMask actionLayer;
		
		
		private List<GameObject> _newTouchList = new List<GameObject>();
		private GameObject[] _oldTouchList;
		

		private RaycastHit _hit;
		

		void Update () {
			if (Input.touchCount > 0) {

				// The last touch frame's hits are copied before the list is cleared, so the exit
				// check below can compare the two.
				_oldTouchList = new GameObject[_newTouchList.Count];
				_newTouchList.CopyTo (_oldTouchList);
				_newTouchList.Clear ();

				Touch touch = Input.touches[0];
				Ray ray = camera.ScreenPointToRay(touch.position);				
				// The ray reaches 10 units and only hits objects on actionLayer.
				if (this.focusObj != null || Physics.Raycast(ray, out _hit, 10, actionLayer)){
					GameObject hitObj = _hit.transform.gameObject;
					_newTouchList.Add (hitObj);

					// Receivers get the touch point converted through Camera.main, not the ray's
					// hit point.
					Vector3 hitPos = Camera.main.ScreenToWorldPoint(touch.position);					
					if (touch.phase == TouchPhase.Began){
						//20140423: camera position may be changed --> track down the orginal card;
						this.focusObj = hitObj;
						focusObj.SendMessage(Constant.TOUCH_DOWN_TRIGGER,hitPos,SendMessageOptions.DontRequireReceiver);
					}

					if (touch.phase == TouchPhase.Ended && focusObj != null){
						focusObj.SendMessage(Constant.TOUCH_UP_TRIGGER,hitPos,SendMessageOptions.DontRequireReceiver);
						this.focusObj = null;  //clear the focusObj
					}

					if ((touch.phase == TouchPhase.Moved
					    || touch.phase == TouchPhase.Stationary) && focusObj != null){
						focusObj.SendMessage(Constant.TOUCH_STAY_TRIGGER,hitPos,SendMessageOptions.DontRequireReceiver);
					}

					if (touch.phase == TouchPhase.Canceled && focusObj != null){
						focusObj.SendMessage(Constant.TOUCH_EXIT_TRIGGER,hitPos,SendMessageOptions.DontRequireReceiver);
						this.focusObj = null;  //clear the focusObj
					}

				}else{
					if (touch.phase == TouchPhase.Began){
						touchedPosition = Camera.main.ScreenToWorldPoint(touch.position);
					}
				}
				
				#region RayCollider
				foreach(GameObject oldList in _oldTouchList){
					if (!_newTouchList.Contains(oldList)){
						// The exit message carries the hit point of this frame's raycast.
						oldList.SendMessage(Constant.TOUCH_EXIT_TRIGGER,_hit.point,SendMessageOptions.DontRequireReceiver);
					}
				}
				#endregion
				
			}
		}
		
		#region Touch private methods (New Android)
		private Vector3 touchedPosition;
		private bool dragAndDrop;
		private float _minDistanceAsSwipeScreen;

		private GameObject focusObj;
		
		private void forwardAction(Vector3 firstPos, Vector3 secondPos){
			
			// A larger absolute change in x than in y counts as horizontal. From (0,0), a move to
			// (3,1) gives Right and a move to (1,-4) gives Down; equal changes go to the vertical
			// branch.
			bool isHoriForward = Mathf.Abs(firstPos.x - secondPos.x) > Mathf.Abs(firstPos.y - secondPos.y);
			
			EDirection direction = EDirection.Right;
			
			if (isHoriForward){
				if (firstPos.x < secondPos.x){
					direction = EDirection.Right;
				}else{
					direction = EDirection.Left;
				}
			}else{
				if (firstPos.y < secondPos.y){
					direction = EDirection.Up;
				}else{
					direction = EDirection.Down;
				}
			}
			
			transform.gameObject.SendMessage("name_of_function_process_swipe_screen",direction,SendMessageOptions.DontRequireReceiver);
		}
		#endregion
	}
}
