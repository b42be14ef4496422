// Stand-in for the Unity engine: MonoBehaviour (engine messages found by name on the concrete type),
// ScriptableObject, coroutines and their yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool mAwoken;
        [NonSerialized]
        internal bool mStarted;
        [NonSerialized]
        internal bool mEnableCalled;
        [NonSerialized]
        internal Action mUpdate;
        [NonSerialized]
        internal bool mUpdateLooked;

        /// <summary>Runs the routine at once up to its first yield, then once a frame in Time.Step.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Engine.AddCoroutine(c);
            c.Advance();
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

    /// <summary>
    /// A running routine: a stack of enumerators (a yielded IEnumerator runs as a sub-routine) and what
    /// it waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mOwner;
        internal readonly IEnumerator mRoutine;
        private readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        private int mYieldFrame;
        private float mWaitUntil = float.NegativeInfinity;
        private Coroutine mWaitFor;
        internal bool mDone;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mRoutine = routine;
            mStack.Push(routine);
        }

        internal void Stop()
        {
            mDone = true;
            mStack.Clear();
        }

        internal bool Ready()
        {
            if (mDone || Time.frameCount <= mYieldFrame)
            {
                return false;
            }
            if (mWaitFor != null && !mWaitFor.mDone)
            {
                return false;
            }
            return Time.time >= mWaitUntil;
        }

        internal void Advance()
        {
            mWaitFor = null;
            mWaitUntil = float.NegativeInfinity;
            while (!mDone && mStack.Count > 0)
            {
                IEnumerator top = mStack.Peek();
                bool more = top.MoveNext();
                if (mDone)
                {
                    return;
                }
                if (!more)
                {
                    mStack.Pop();
                    continue;
                }
                object current = top.Current;
                IEnumerator sub = current as IEnumerator;
                if (sub != null)
                {
                    mStack.Push(sub);
                    continue;
                }
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                {
                    mWaitUntil = Time.time + wait.mSeconds;
                }
                Coroutine other = current as Coroutine;
                if (other != null && other != this)
                {
                    mWaitFor = other;
                }
                mYieldFrame = Time.frameCount;
                return;
            }
            mDone = true;
        }
    }
}
