using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;

/// <summary>
/// Offered once after a lost mission: replay it with the trial gun. Try restarts the battle with
/// it; close only closes the page.
/// </summary>
public class UIPGunProbation : UIPageCore
{
    private UIButton mBtnTry;
    private UIButton mBtnClose;

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mBtnTry = GetChildCtrl<UIButton>("BtnTry");
        mBtnTry.pEventListener.onPointerClick = this.UIPointerClick;
        mBtnClose = GetChildCtrl<UIButton>("BtnClose");
        mBtnClose.pEventListener.onPointerClick = this.UIPointerClick;
    }

    private void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (go == mBtnTry.pGameObject)
        {
            Hide();
            LogicGame.instance.RequestGunProbation();
        }
        else if (go == mBtnClose.pGameObject)
        {
            Hide();
        }
    }
}
