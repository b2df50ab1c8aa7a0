/*
 * Restart button: pressing enlarges its parent by 5% and release shrinks it back. Release also
 * shifts the root 8 units along z, resets the game through the camera object's GameManager, stops
 * and restarts the timer object and requests an interstitial ad.
 */
using UnityEngine;

namespace APP
{
    public class ReplayGame : MonoBehaviour
    {

        private bool _admob;

        /// <summary>
        /// Events on touch down.
        /// </summary>
        /// <param name="inputPos">Input position.</param>
        public void OnTouchDown(Vector3 inputPos)
        {
            // Increse scale when touch down
            this.transform.parent.localScale = this.transform.parent.localScale * 1.05f;
        }

        /// <summary>
        /// Events the on touch up.
        /// </summary>
        /// <param name="inputPos">Input position.</param>
        public void OnTouchUp(Vector3 inputPos)
        {
            this.transform.parent.localScale = this.transform.parent.localScale / 1.05f;
            // A +8 z shift, the inverse of the −8 shift that the dialog-opening buttons apply to
            // their dialogs.
            this.transform.root.localPosition += new Vector3(0f, 0f, 8f);

            GameObject camera = GameObject.Find(Constant.CAMERA_NAME);
            if (camera != null)
            {
                camera.SendMessage("PlaySound", "au_tap", SendMessageOptions.DontRequireReceiver);
                GameManager gm = camera.GetComponent<GameManager>();
                // The game is reset only when the camera object carries a GameManager.
                if (gm != null)
                {
                    gm.ResetGame();
                }
            }

            GameObject timer = GameObject.Find("t_timer");
            if (timer != null)
            {
                timer.SendMessage("StopTimer", SendMessageOptions.DontRequireReceiver);
                timer.SendMessage("StartTimer", SendMessageOptions.DontRequireReceiver);
            }
			
			Framework.Util.AdsManager adsManager = camera.GetComponent<Framework.Util.AdsManager>();
			// Goes through AdsManager's alternation, so the provider used depends on earlier
			// calls.
			adsManager.ShowInterstitial();
        }
    }
}
