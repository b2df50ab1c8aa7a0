/*
 * Touch button that grows its parent while pressed, then restores it and loads the scene named
 * Game on release.
 */
using UnityEngine;

namespace APP {
    public class PlayGame : MonoBehaviour {
        //LISTEN OF TOUCH EVENT
        public void OnTouchDown(Vector3 inputPos) {
			transform.parent.localScale*=1.05f;
        }

        public void OnTouchUp(Vector3 inputPos) {
			transform.parent.localScale/=1.05f;

			Application.LoadLevel("Game");
        }
    }
}
