using UnityEngine;

namespace APP
{
    /// <summary>
    /// Button that opens the rating dialog; it grows by 5% on touch down and shrinks back on touch
    /// up, so the two handlers must stay paired.
    /// </summary>
    public class RateGame : MonoBehaviour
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
            // Dividing by the same factor undoes the touch-down scale exactly.
            this.gameObject.transform.localScale = this.gameObject.transform.localScale / 1.05f;

            GameObject camera = GameObject.Find(Constant.CAMERA_NAME);
            if (camera != null)
            {
                camera.SendMessage("PlaySound", "au_tap", SendMessageOptions.DontRequireReceiver);
            }

            GameObject dialog = GameObject.Find(Constant.RATE_DIALOG_NAME);
            if (dialog != null)
            {
                // Pulling the dialog 8 units toward the camera on z is what brings it in front of
                // the board.
                dialog.transform.localPosition -= new Vector3(0f, 0f, 8f);
            }
        }
    }
}
