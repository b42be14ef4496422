using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;

/// <summary>
/// Tells the player about features a won mission unlocked, one notice at a time. Adding a
/// notice opens the page; its button shows the next notice or closes the page.
/// </summary>
public class UIPGetNewFunction : UIPageCore
{
    private UIText mTxtTitle;
    private UIText mTxtContent;
    private UIButton mBtnOK;

    private List<string[]> mInfoList = new List<string[]>();

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mTxtTitle = GetChildCtrl<UIText>("TxtTitle");
        mTxtContent = GetChildCtrl<UIText>("TxtContent");
        mBtnOK = GetChildCtrl<UIButton>("BtnOK");
        mBtnOK.pEventListener.onPointerClick = this.UIPointerClick;
    }

    public void AddInfo(string title, string content)
    {
        mInfoList.Add(new string[] { title, content });
        if (!pVisible)
        {
            ShowNextInfo();
        }
    }

    private void ShowNextInfo()
    {
        mTxtTitle.pText = mInfoList[0][0];
        mTxtContent.pText = mInfoList[0][1];
        mInfoList.RemoveAt(0);
        AnimationShow();
    }

    private void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (go == mBtnOK.pGameObject)
        {
            if (mInfoList.Count > 0)
            {
                ShowNextInfo();
            }
            else
            {
                Hide();
            }
        }
    }
}
