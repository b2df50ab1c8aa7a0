/*
 * Touch button that grows its parent while pressed; on release it restores the size, moves the
 * root object 8 units along z and asks the camera for a tap sound.
 */
using UnityEngine;

namespace APP {
    public class HideDialog : MonoBehaviour {
        //LISTEN OF TOUCH EVENT
        public void OnTouchDown(Vector3 inputPos) {
            transform.parent.localScale *= 1.05f;       
        }

        public void OnTouchUp(Vector3 inputPos) {
            transform.parent.localScale /= 1.05f;

            transform.root.localPosition += new Vector3(0, 0, 8);

            //Sound
            GameObject cam = GameObject.Find(Constant.CAMERA_NAME);
            if (cam != null) {
                cam.SendMessage("PlaySound", "au_tap", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
