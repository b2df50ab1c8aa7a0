using UnityEngine;

namespace APP
{
    /// <summary>
    /// Button that opens the quit dialog by moving it 8 units toward the camera on z.
    /// </summary>
    public class ShowExitAppDialog : MonoBehaviour
    {
        /// <summary>
        /// Events on touch down.
        /// </summary>
        /// <param name="inputPos">Input position.</param>
        public void OnTouchDown(Vector3 inputPos)
        {
            // Increse scale when touch down
            this.gameObject.transform.localScale = this.gameObject.transform.localScale * 1.05f;
        }

        /// <summary>
        /// Events the on touch up.
        /// </summary>
        /// <param name="inputPos">Input position.</param>
        public void OnTouchUp(Vector3 inputPos)
        {
            this.gameObject.transform.localScale = this.gameObject.transform.localScale / 1.05f;

            GameObject camera = GameObject.Find(Constant.CAMERA_NAME);
            if (camera != null)
            {
                camera.SendMessage("PlaySound", "au_tap", SendMessageOptions.DontRequireReceiver);
            }

            GameObject dialog = GameObject.Find(Constant.QUIT_DIALOG_NAME);
            if (dialog != null)
            {
                // The quit dialog is shown by this z shift; repeated taps move it further each
                // time.
                dialog.transform.localPosition -= new Vector3(0f, 0f, 8f);
            }
        }
    }
}
