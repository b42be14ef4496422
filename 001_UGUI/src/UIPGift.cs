using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;

/// <summary>
/// The gift page LogicGiftSystem opens: a gift pack offer (name and icon from the pack's item),
/// with a second pack beside it when one is given. Buy buys through LogicGiftSystem and closes
/// the page when paid; close closes it. A battle paused for the page alone (the battle page's gift
/// button) resumes through the countdown when it closes; one under the pause page or a dialog is
/// left to them.
/// </summary>
public class UIPGift : UIPageCore
{
    private UIText mTxtName;
    private UIImage mImgIcon;
    private UIButton mBtnBuy;
    private UIButton mBtnBuyExtra;
    private UIText mTxtExtraName;
    private UIButton mBtnClose;

    private EGiftID mGift;
    private EGiftID mExtraGift;

    #region Properties
    public EGiftID pGift
    {
        get
        {
            return mGift;
        }
    }
    #endregion

    protected override void OnCreateChild()
    {
        base.OnCreateChild();
        mTxtName = GetChildCtrl<UIText>("TxtName");
        mImgIcon = GetChildCtrl<UIImage>("ImgIcon");
        mBtnBuy = GetChildCtrl<UIButton>("BtnBuy");
        mBtnBuy.pEventListener.onPointerClick = this.UIPointerClick;
        mBtnBuyExtra = GetChildCtrl<UIButton>("BtnBuyExtra");
        mBtnBuyExtra.pEventListener.onPointerClick = this.UIPointerClick;
        mTxtExtraName = GetChildCtrl<UIText>("BtnBuyExtra/TxtName");
        mBtnClose = GetChildCtrl<UIButton>("BtnClose");
        mBtnClose.pEventListener.onPointerClick = this.UIPointerClick;
    }

    public void SetGift(EGiftID gift, EGiftID extraGift)
    {
        mGift = gift;
        mExtraGift = extraGift;

        ItemInfo itemInfo = ItemSystem.instance.GetItemInfo((uint)gift);
        if (itemInfo != null)
        {
            mTxtName.pText = itemInfo.pRealName;
            mImgIcon.pSprite = UIResLoader.LoadSprite(itemInfo.pIconPath).GetObject();
        }

        if (extraGift == EGiftID.None)
        {
            mBtnBuyExtra.Hide();
        }
        else
        {
            ItemInfo extraInfo = ItemSystem.instance.GetItemInfo((uint)extraGift);
            if (extraInfo != null)
            {
                mTxtExtraName.pText = extraInfo.pRealName;
            }
            mBtnBuyExtra.Show();
        }
    }

    private void UIPointerClick(PointerEventData eventData, GameObject go)
    {
        if (go == mBtnBuy.pGameObject)
        {
            if (LogicGiftSystem.instance.BuyGift(mGift))
            {
                Close();
            }
        }
        else if (go == mBtnBuyExtra.pGameObject)
        {
            if (LogicGiftSystem.instance.BuyGift(mExtraGift))
            {
                Close();
            }
        }
        else if (go == mBtnClose.pGameObject)
        {
            Close();
        }
    }

    private void Close()
    {
        Hide();
        if (Time.timeScale == 0f && !UI.UIPageSystem.instance.pSysMsg.pVisible)
        {
            UIPMissionPause pausePage = UI.UIPageSystem.instance.GetUIPage<UIPMissionPause>();
            if (pausePage == null || !pausePage.pVisible)
            {
                LogicGame.instance.PauseMission(false, 3f, true);
            }
        }
    }
}
