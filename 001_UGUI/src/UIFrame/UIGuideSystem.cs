namespace UI
{
    /// <summary>
    /// The first game's skill guides: a guide masks the screen around its skill button and pauses
    /// the battle until that skill is clicked (the battle page then clears the mask and moves the
    /// state on).
    /// </summary>
    public class UIGuideSystem
    {
        #region 单例

        private static volatile UIGuideSystem mInstance = null;
        private static readonly object mSyncRoot = new System.Object();

        public static UIGuideSystem instance
        {
            get
            {
                if (mInstance == null)
                {
                    lock (mSyncRoot)
                    {
                        if (mInstance == null)
                        {
                            mInstance = new UIGuideSystem();
                        }
                    }
                }
                return mInstance;
            }
        }

        #endregion

        private GuideState mGuideState = GuideState.BattleBlank;

        public GuideState pGuideState
        {
            get
            {
                return mGuideState;
            }
            set
            {
                mGuideState = value;
            }
        }

        public void ShowBattleSkillAngryGuide(object userData)
        {
            ShowGuide(GuideState.BattleSkillAngryGuide);
        }

        public void ShowBattleSkillDefenseGuide(object userData)
        {
            ShowGuide(GuideState.BattleSkillDefenseGuide);
        }

        public void ClearAndDelMask()
        {
            UIPGuideMask mask = UIPageSystem.instance.GetUIPage<UIPGuideMask>();
            if (mask != null)
            {
                mask.Hide();
            }
        }

        private void ShowGuide(GuideState state)
        {
            mGuideState = state;
            UIPageSystem.instance.CreateAndGetUIPage<UIPGuideMask>().Show();
            LogicGame.instance.PauseMission(true, 0f, false);
        }
    }
}
