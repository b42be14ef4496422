// Stand-in for the Unity engine: MonoBehaviour (engine messages found by name on the concrete type),
// ScriptableObject, coroutines and their yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool mAwoken;
        [NonSerialized]
        internal bool mStarted;
        [NonSerialized]
        internal Action mUpdate;
        [NonSerialized]
        internal bool mUpdateLooked;

        /// <summary>Runs the routine at once up to its first yield, then on in Time.Step as each wait ends.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Engine.AddCoroutine(c);
            Engine.AdvanceCoroutine(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.mOwner, this))
            {
                routine.Stop();
            }
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    /// <summary>A running routine (it yields only WaitForSeconds) and the time its current wait ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mOwner;
        private readonly IEnumerator mRoutine;
        private float mWaitUntil;
        internal bool mDone;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mRoutine = routine;
        }

        internal void Stop()
        {
            mDone = true;
        }

        internal bool Ready()
        {
            return !mDone && Time.time >= mWaitUntil;
        }

        internal void Advance()
        {
            if (!mRoutine.MoveNext())
            {
                mDone = true;
                return;
            }
            mWaitUntil = Time.time + ((WaitForSeconds)mRoutine.Current).mSeconds;
        }
    }
}
