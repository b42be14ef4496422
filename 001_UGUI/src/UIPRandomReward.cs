using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;

/// <summary>
/// Shown some seconds after a won mission when the switch allows it. Its button closes it.
/// </summary>
public class UIPRandomReward : UIPageCore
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
