using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;

/// <summary>
/// Shown after a lost mission: advice on getting stronger. Its button closes it.
/// </summary>
public class UIPMissionFailHelper : UIPageCore
{
    private UIButton mBtnClose;

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mBtnClose = GetChildCtrl<UIButton>("BtnClose");
        mBtnClose.pEventListener.onPointerClick = this.UIPointerClick;
    }

    private void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (go == mBtnClose.pGameObject)
        {
            Hide();
        }
    }
}
