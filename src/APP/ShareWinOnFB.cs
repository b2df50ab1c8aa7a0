using UnityEngine;

namespace APP
{
    /// <summary>
    /// Button that shares a screenshot of the win; it scales its parent rather than itself.
    /// </summary>
    public class ShareWinOnFB : MonoBehaviour
    {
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
            // Restores the parent scale set in OnTouchDown.
            this.transform.parent.localScale = this.transform.parent.localScale / 1.05f;

            GameObject camera = GameObject.Find(Constant.CAMERA_NAME);
            if (camera != null)
            {
                FacebookManager fb = camera.GetComponent<FacebookManager>();
                if (fb != null)
                {
                    // Sound and share both depend on FacebookManager being found on the camera.
                    camera.SendMessage("PlaySound", "au_tap", SendMessageOptions.DontRequireReceiver);
                    fb.FBTakeScreenshotShare();
                }
            }
        }
    }
}
