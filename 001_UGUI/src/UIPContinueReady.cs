using UGUI;

/// <summary>
/// The countdown before a paused battle goes on: it shows the whole seconds left and, when the
/// time is up, hides and resumes the battle.
/// </summary>
public class UIPContinueReady : UIPageCore
{
    private UIText mTxtCount;
    private float mCountTime;

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mTxtCount = GetChildCtrl<UIText>("TxtCount");
    }

    public void SetCountTime(float countTime)
    {
        mCountTime = countTime;
        mTxtCount.pText = System.Math.Ceiling(mCountTime).ToString();
    }

    protected override void OnTick(float deltaTime)
    {
        base.OnTick(deltaTime);
        mCountTime -= deltaTime;
        if (mCountTime <= 0f)
        {
            Hide();
            LogicGame.instance.PauseMission(false, 0f, true);
        }
        else
        {
            mTxtCount.pText = System.Math.Ceiling(mCountTime).ToString();
        }
    }
}
