using System.Collections.Generic;

namespace UI
{
    /// <summary>
    /// Blocks input for a while, then calls back. Several blocks may run at once; input stays
    /// blocked until the last one ends. Time passes through the page system's tick.
    /// </summary>
    public class UIBlockOP
    {
        private class BlockItem
        {
            public float mTimeLeft;
            public System.Action<object> mCallback;
            public object mUserData;
        }

        private List<BlockItem> mItemList = new List<BlockItem>();

        public bool pIsBlocking
        {
            get
            {
                return mItemList.Count > 0;
            }
        }

        /// <summary>
        /// Blocks input for seconds, then calls callback(userData).
        /// </summary>
        public void Begin(float seconds, System.Action<object> callback, object userData = null)
        {
            BlockItem item = new BlockItem();
            item.mTimeLeft = seconds;
            item.mCallback = callback;
            item.mUserData = userData;
            mItemList.Add(item);
        }

        public void DoUpdate(float deltaTime)
        {
            // Finished items are taken out before their callbacks run, so a callback may begin a
            // new block.
            List<BlockItem> finished = null;
            for (int i = mItemList.Count - 1; i >= 0; --i)
            {
                BlockItem item = mItemList[i];
                item.mTimeLeft -= deltaTime;
                if (item.mTimeLeft <= 0f)
                {
                    if (finished == null)
                    {
                        finished = new List<BlockItem>();
                    }
                    finished.Insert(0, item);
                    mItemList.RemoveAt(i);
                }
            }
            if (finished != null)
            {
                for (int i = 0; i < finished.Count; i++)
                {
                    finished[i].mCallback(finished[i].mUserData);
                }
            }
        }
    }
}
