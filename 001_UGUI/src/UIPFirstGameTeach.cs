using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;

/// <summary>
/// The first game's teaching page (how to steer). The battle is paused under it; its button
/// closes it, leaving the pause page to resume from.
/// </summary>
public class UIPFirstGameTeach : UIPageCore
{
    private UIButton mBtnOK;

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mBtnOK = GetChildCtrl<UIButton>("BtnOK");
        mBtnOK.pEventListener.onPointerClick = this.UIPointerClick;
    }

    private void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (go == mBtnOK.pGameObject)
        {
            Hide();
        }
    }
}
