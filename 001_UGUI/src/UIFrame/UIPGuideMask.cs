using UGUI;

namespace UI
{
    /// <summary>
    /// The guide's mask: it dims the screen and marks the skill button the guide waits for.
    /// </summary>
    public class UIPGuideMask : UIPageCore
    {
        private UIControl mSkill1Hole;
        private UIControl mSkill2Hole;

        protected override void OnCreateChild()
        {
            base.OnCreateChild();
            mSkill1Hole = GetChildCtrl<UIControl>("ImgMask/Skill1Hole");
            mSkill2Hole = GetChildCtrl<UIControl>("ImgMask/Skill2Hole");
        }

        public void ShowGuide(GuideState state)
        {
            if (state == GuideState.BattleSkillDefenseGuide)
            {
                mSkill1Hole.Show();
                mSkill2Hole.Hide();
            }
            else
            {
                mSkill1Hole.Hide();
                mSkill2Hole.Show();
            }
            Show();
        }
    }
}
