using UnityEngine;

namespace APP
{
    /// <summary>
    /// Button that shares the store link through FacebookManager on the camera; it scales by adding
    /// 0.1 and subtracting it again.
    /// </summary>
    public class ShareAppOnFB : MonoBehaviour
    {
        /// <summary>
        /// Events on touch down.
        /// </summary>
        /// <param name="inputPos">Input position.</param>
        public void OnTouchDown(Vector3 inputPos)
        {
            // Increse scale when touch down
            Vector3 scale = this.gameObject.transform.localScale + new Vector3(0.1f, 0.1f, 0f);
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
                FacebookManager fb = camera.GetComponent<FacebookManager>();
                if (fb != null)
                {
                    // The tap sound plays only when FacebookManager is present, so the sound
                    // confirms that sharing was attempted.
                    camera.SendMessage("PlaySound", "au_tap", SendMessageOptions.DontRequireReceiver);
                    fb.FBPostGooglePlayLink();
                }
            }
        }
    }
}
