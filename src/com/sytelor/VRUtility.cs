/*
 * Turns VR rendering on or off for every active StereoCamera found in loaded scenes and passes the
 * split-screen flag to each; when none exist, it only logs the count.
 */
using System;
using UnityEngine;

namespace com.sytelor
{
    // VR类辅助类方法
    public sealed class VRUtility
    {
        public static void Enable(bool isEnabled, bool splitScreen = false)
        {
            StereoCamera[] cameras = UnityEngine.Object.FindObjectsOfType<StereoCamera>();
            Debug.Log("length = " + cameras.Length);
            if(cameras == null || cameras.Length == 0)
            {
                return;
            }

            Debug.Log(isEnabled + "  " + splitScreen);
            foreach(StereoCamera camera in cameras)
            {
                camera.EnableVR(isEnabled, splitScreen);
            }
        }
    }
}
