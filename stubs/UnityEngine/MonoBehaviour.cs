// Stand-in for Unity's MonoBehaviour and its yield instructions: Invoke, coroutines, AsyncOperation.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;

        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time);
        public void CancelInvoke() => Host.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);
        public bool IsInvoking() => Host.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Host.IsInvoking(this, methodName);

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
        public void StopCoroutine(Coroutine routine) => Host.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Host.StopCoroutines(this, c => c.routine == routine);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    /// <summary>Something that finishes later; a coroutine yielding it resumes once isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        readonly bool _done;
        public AsyncOperation() { }
        internal AsyncOperation(bool done) { _done = done; }
        public virtual bool isDone => _done;
        public virtual float progress => isDone ? 1f : 0f;
    }
}
