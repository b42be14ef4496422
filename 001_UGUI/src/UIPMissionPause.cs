using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;

/// <summary>
/// The pause page. Its resume button closes it and starts the 3 s countdown that resumes the
/// battle.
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

    private void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (go == mBtnResume.pGameObject)
        {
            Hide();
            LogicGame.instance.PauseMission(false, 3f, true);
        }
    }
}
