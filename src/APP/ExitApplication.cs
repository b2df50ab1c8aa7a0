/*
 * Touch button that grows its parent by five percent while pressed; on release it restores the
 * size, calls BoardData.SaveGame and then quits the application.
 */
using UnityEngine;

namespace APP {
    public class ExitApplication : MonoBehaviour {
        //LISTEN OF TOUCH EVENT
        public void OnTouchDown(Vector3 inputPos) {
            this.transform.parent.localScale = this.transform.parent.localScale * 1.05f;
        }

        public void OnTouchUp(Vector3 inputPos) {
            this.transform.parent.localScale = this.transform.parent.localScale / 1.05f;
            BoardData.Instance.SaveGame();

            Application.Quit ();
        }
    }
}
