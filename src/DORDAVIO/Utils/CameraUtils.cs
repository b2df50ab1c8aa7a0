/*
 * Lazily created helper for the screen aspect ratio and the world width the main orthographic
 * camera shows; size 5 on a 16:9 screen gives 10 times 16/9, about 17.8.
 */
using UnityEngine;

namespace DORDAVIO.Utils {
    public class CameraUtils {
        private static CameraUtils _instance = null;
        public static CameraUtils Instance {
            get {
                _instance = (_instance == null) ? new CameraUtils() : _instance;
                return _instance;
            }
        }

        public float getDisplayAspectRatio() {
            return (float)Screen.width / Screen.height;
        }

        public float getCameraWidth() {
            float cameraHeight = Camera.main.orthographicSize * 2;
            return cameraHeight * (float)Screen.width / Screen.height;
        }
    }
}
