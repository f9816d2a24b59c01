/*
 * Maps Unity's current runtime platform to short identifier strings for the device and the
 * operating system. Editor and player builds on the same OS give the same result. Each property
 * checks platforms in a fixed order and falls through to a default string for anything unmatched.
 */
using UnityEngine;

namespace com.sytelor
{
    public sealed class SystemInfoUtility
    {
        /// <summary>
        /// Windows gives "pc", macOS gives "mac" and Android gives "aphone". iPhone returns
        /// "UnKnown", while any other platform returns "Unknown".
        /// </summary>
        public static string DeviceType
        {
            get
            {
                if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    return "pc";
                }

                if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
                {
                    return "mac";
                }

                if(Application.platform == RuntimePlatform.Android)
                {
                    return "aphone";
                }

                if(Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    return "UnKnown";
                }

                return "Unknown";
            }
        }

        /// <summary>
        /// Windows, macOS, Android and iOS each get their own name, so an Android player yields
        /// "android", while Linux or WebGL fall through to "Unknown".
        /// </summary>
        public static string SystemType
        {
            get
            {
                if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    return "windows";
                }

                if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
                {
                    return "macOS";
                }

                if(Application.platform == RuntimePlatform.Android)
                {
                    return "android";
                }

                if(Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    return "ios";
                }
                return "Unknown";
            }
        }
    }
}
