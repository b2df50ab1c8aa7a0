/*
 * Reset button: touch down adds 0.1 to its x and y scale and touch up takes it away again. Then,
 * if the camera object has a GameManager, it plays a tap sound, resets the game and stops and
 * restarts the timer object. Each release that finds the camera object also requests an
 * interstitial.
 */
using UnityEngine;

namespace APP
{
    public class ResetGame : MonoBehaviour
    {
        /// <summary>
        /// Events on touch down.
        /// </summary>
        /// <param name="inputPos">Input position.</param>
        public void OnTouchDown(Vector3 inputPos)
        {
            // Increse scale when touch down
            Vector3 scale = this.gameObject.transform.localScale + new Vector3(0.1f, 0.1f, 0f);
            // Additive rather than multiplied, so each down followed by one up returns the button
            // to its size.
            this.gameObject.transform.localScale = scale;
        }

        /// <summary>
        /// Events the on touch up.
        /// </summary>
        /// <param name="inputPos">Input position.</param>
        public void OnTouchUp(Vector3 inputPos)
        {
           // Reset scale when touch up
            Vector3 scale = this.gameObject.transform.localScale + new Vector3(-0.1f, -0.1f, 0f);
            this.gameObject.transform.localScale = scale;

            GameObject camera = GameObject.Find(Constant.CAMERA_NAME);
            if (camera != null)
            {
                GameManager gm = camera.GetComponent <GameManager>();
                if (gm != null)
                {
                    camera.SendMessage("PlaySound", "au_tap", SendMessageOptions.DontRequireReceiver);
                    // The sound and reset are skipped together when no GameManager is found, but
                    // the ad request below still runs.
                    gm.ResetGame();
                    GameObject timer = GameObject.Find("t_timer");
                    if (timer != null)
                    {
                        timer.SendMessage("StopTimer", SendMessageOptions.DontRequireReceiver);
                        timer.SendMessage("StartTimer", SendMessageOptions.DontRequireReceiver);
                    }
                }
				
			    Framework.Util.AdsManager adsManager = camera.GetComponent<Framework.Util.AdsManager>();
			    // Shares AdsManager's toggle with the timed loop, so button presses shift which
			    // provider the loop uses next.
			    adsManager.ShowInterstitial();
            }
        }
    }
}
