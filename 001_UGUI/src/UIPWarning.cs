using UGUI;

/// <summary>
/// The boss warning. It hides itself after a few seconds, or at once through HideNow.
/// </summary>
public class UIPWarning : UIPageCore
{
    private const float SHOW_TIME = 3f;

    private float mTimeLeft;

    protected override void OnShow()
    {
        base.OnShow();
        mTimeLeft = SHOW_TIME;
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

    public void HideNow()
    {
        Hide();
    }
}
