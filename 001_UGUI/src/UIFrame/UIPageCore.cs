namespace UGUI
{
    /// <summary>
    /// Base of every page. The page system creates a page from its view, calls OnCreateChild
    /// once, and calls OnTick each frame while the page is shown. Pages start hidden.
    /// </summary>
    public class UIPageCore : UIControl
    {
        private bool mIsCreated;
        private bool mVisible;

        public bool pVisible
        {
            get
            {
                return mVisible;
            }
        }

        #region Life cycle
        /// <summary>
        /// Binds the child controls the page uses. Called once, by the page system.
        /// </summary>
        protected virtual void OnCreateChild()
        {
        }

        /// <summary>
        /// Called each time the page is shown.
        /// </summary>
        protected virtual void OnShow()
        {
        }

        /// <summary>
        /// Called each frame while the page is shown.
        /// </summary>
        protected virtual void OnTick(float deltaTime)
        {
        }

        internal void DoCreate()
        {
            if (!mIsCreated)
            {
                mIsCreated = true;
                OnCreateChild();
            }
        }

        internal void DoTick(float deltaTime)
        {
            if (mVisible)
            {
                OnTick(deltaTime);
            }
        }
        #endregion

        public override void Show()
        {
            base.Show();
            mVisible = true;
            OnShow();
        }

        public override void Hide()
        {
            mVisible = false;
            base.Hide();
        }

        /// <summary>
        /// Shows the page the way it opens in the game. The placeholder views carry no opening
        /// animation, so the page simply shows.
        /// </summary>
        public virtual void AnimationShow()
        {
            Show();
        }
    }
}
