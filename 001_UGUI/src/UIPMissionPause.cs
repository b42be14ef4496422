using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;

/// <summary>
/// The pause page. While it is up, the battle page shows its back and replay buttons; its resume
/// button closes it and starts the 3 s countdown that resumes the battle. The page only stands
/// while time is stopped: once the battle runs again (a replay or a return to the menu tears the
/// paused battle down), it closes.
/// </summary>
public class UIPMissionPause : UIPageCore
{
    private UIButton mBtnResume;

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mBtnResume = GetChildCtrl<UIButton>("BtnResume");
        mBtnResume.pEventListener.onPointerClick = this.UIPointerClick;
    }

    protected override void OnShow()
    {
        base.OnShow();
        LogicGame.instance.pBattlePage.ShowButton();
    }

    protected override void OnTick(float deltaTime)
    {
        base.OnTick(deltaTime);
        if (Time.timeScale > 0f)
        {
            Hide();
        }
    }

    private void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (go == mBtnResume.pGameObject)
        {
            Hide();
            LogicGame.instance.pBattlePage.HideButton();
            LogicGame.instance.PauseMission(false, 3f, true);
        }
    }
}
