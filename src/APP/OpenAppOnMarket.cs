/*
 * Touch button that scales itself, not its parent, while pressed; on release it restores the size,
 * opens the URL in Constant.MARKET_LINK_PLAY and shifts the root 8 units along z.
 */
using UnityEngine;

namespace APP {
    public class OpenAppOnMarket : MonoBehaviour {
        //LISTEN OF TOUCH EVENT
        public void OnTouchDown(Vector3 inputPos) {
            this.gameObject.transform.localScale = this.gameObject.transform.localScale * 1.05f;
        }

        public void OnTouchUp(Vector3 inputPos) {
            this.gameObject.transform.localScale = this.gameObject.transform.localScale / 1.05f;

            GameObject cam = GameObject.Find(Constant.CAMERA_NAME);
            if (cam != null) {
                // The tap sound plays only when the camera carries a FacebookManager, but the URL
                // opens whenever the camera object exists; the z shift runs even without a camera.
                FacebookManager facebook = cam.GetComponent<FacebookManager>();
                if (facebook != null) {
                    //Sound
                    cam.SendMessage("PlaySound", "au_tap", SendMessageOptions.DontRequireReceiver);
                }

                //Go to market
                Application.OpenURL(Constant.MARKET_LINK_PLAY);
            }

            //Close dialog
            transform.root.localPosition += new Vector3(0, 0, 8);
        }
    }
}
