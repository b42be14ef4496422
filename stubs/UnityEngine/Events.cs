// Stand-in for the Unity engine: UnityEngine.Events, listener lists called in the order added.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal virtual void ClearListeners()
        {
        }

        public void RemoveAllListeners()
        {
            ClearListeners();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> mListeners = new List<UnityAction<T0>>();

        /// <summary>
        /// There is no RemoveListener here, unlike Unity's UnityEvent, which has one.
        /// </summary>
        public void AddListener(UnityAction<T0> call) { mListeners.Add(call); }
        internal override void ClearListeners() { mListeners.Clear(); }

        public void Invoke(T0 arg0)
        {
            UnityAction<T0>[] calls = mListeners.ToArray();
            for (int i = 0; i < calls.Length; i++)
            {
                calls[i](arg0);
            }
        }
    }
}
