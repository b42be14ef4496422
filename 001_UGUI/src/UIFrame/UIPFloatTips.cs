using UGUI;

namespace UI
{
    /// <summary>
    /// A short text that shows over the other pages for a moment, then hides.
    /// </summary>
    public class UIPFloatTips : UIPageCore
    {
        private const float SHOW_TIME = 2f;

        private UIText mTxtTip;
        private float mTimeLeft;

        protected override void OnCreateChild()
        {
            base.OnCreateChild();
            mTxtTip = GetChildCtrl<UIText>("TxtTip");
        }

        protected override void OnTick(float deltaTime)
        {
            base.OnTick(deltaTime);
            mTimeLeft -= deltaTime;
            if (mTimeLeft <= 0f)
            {
                Hide();
            }
        }

        /// <summary>
        /// Shows the game text of textKey.
        /// </summary>
        public void Show_GT(string textKey)
        {
            mTxtTip.pText = TextSystem.instance.pGameText.GetData(textKey);
            mTimeLeft = SHOW_TIME;
            Show();
        }
    }
}
