using UnityEngine;

namespace VRStandardAssets.Utils
{
    // This class simply resets the local tracking space
    // so that the user's current position is the origin of the tracking space.
    public class VRTrackingReset : MonoBehaviour
    {
        /// <summary>
        /// Runs on both pause and resume, since pauseStatus is ignored, so the view recentres each
        /// time the app comes back.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            UnityEngine.VR.InputTracking.Recenter();
        }
    }
}
