// Stand-in for Unity's MonoBehaviour and what its coroutines yield: Invoke, coroutines, AsyncOperation,
// WaitForEndOfFrame.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;

        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time);
        public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Host.StartCoroutine(this, routine);
        }
    }

    /// <summary>A running coroutine.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal int frame;
        internal bool done;
    }

    /// <summary>Work that is already finished when it is returned (a web request, an unload); a coroutine
    /// yielding it resumes in the next frame.</summary>
    public class AsyncOperation { }

    /// <summary>Waits until the frame is drawn; a coroutine yielding it resumes in the next frame.</summary>
    public sealed class WaitForEndOfFrame { }
}
