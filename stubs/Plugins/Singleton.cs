// Stand-in for Vectorform.Hysight's Singleton<T>: a MonoBehaviour whose static Instance is the live T, made on
// a new GameObject when there is none. The app's files also name Singleton<T> without importing
// Vectorform.Hysight, so the same class is reachable from the global namespace too.
using UnityEngine;

namespace Vectorform.Hysight
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T mInstance;

        public static T Instance
        {
            get
            {
                if (mInstance == null)
                {
                    T[] live = Object.FindObjectsOfType<T>();
                    mInstance = live.Length > 0 ? live[0] : new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return mInstance;
            }
        }
    }
}

public class Singleton<T> : Vectorform.Hysight.Singleton<T> where T : MonoBehaviour
{
}
