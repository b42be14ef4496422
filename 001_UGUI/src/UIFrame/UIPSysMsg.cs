using UnityEngine;
using UnityEngine.EventSystems;
using UGUI;

namespace UI
{
    /// <summary>
    /// The message dialog. A button press calls the dialog's ISysMsgDlg with the message id and
    /// the button id; the dialog closes only when that returns true.
    /// </summary>
    public class UIPSysMsg : UIPageCore
    {
        /// <summary>
        /// Button ids passed to OnSysMsgDlg: the buy (confirm) button and the cancel button.
        /// </summary>
        public const int BTN_BUY = 4;
        public const int BTN_CANCEL = 5;

        private UIText mTxtTitle;
        private UIText mTxtContent;
        private UIImage mImgPayIcon;
        private UIText mTxtPrice;
        private UIButton mBtnBuy;
        private UIText mTxtBuy;
        private UIButton mBtnCancel;

        private ISysMsgDlg mDlg;
        private int mMsgID;
        private object mUserData;

        public int pMsgID
        {
            get
            {
                return mMsgID;
            }
        }

        protected override void OnCreateChild()
        {
            base.OnCreateChild();
            mTxtTitle = GetChildCtrl<UIText>("TxtTitle");
            mTxtContent = GetChildCtrl<UIText>("TxtContent");
            mImgPayIcon = GetChildCtrl<UIImage>("ImgPayIcon");
            mTxtPrice = GetChildCtrl<UIText>("ImgPayIcon/TxtPrice");
            mBtnBuy = GetChildCtrl<UIButton>("BtnBuy");
            mBtnBuy.pEventListener.onPointerClick = this.UIPointerClick;
            mTxtBuy = GetChildCtrl<UIText>("BtnBuy/Text");
            mBtnCancel = GetChildCtrl<UIButton>("BtnCancel");
            mBtnCancel.pEventListener.onPointerClick = this.UIPointerClick;
        }

        /// <summary>
        /// Opens a purchase dialog: title, content, the price in payType's currency, and the buy
        /// button's text.
        /// </summary>
        public void ShowBuy(ISysMsgDlg dlg, string title, string content, EPayType payType, int price, string btnText, int msgID, object userData)
        {
            mDlg = dlg;
            mMsgID = msgID;
            mUserData = userData;

            mTxtTitle.pText = title;
            mTxtContent.pText = content;
            mImgPayIcon.pSprite = UIResLoader.LoadSprite(PayUI.GetPayIconPath(payType)).GetObject();
            mTxtPrice.pTextInt = price;
            mTxtBuy.pText = btnText;
            Show();
        }

        private void UIPointerClick(PointerEventData eventData, GameObject go)
        {
            int btnID = go == mBtnBuy.pGameObject ? BTN_BUY : BTN_CANCEL;
            if (mDlg.OnSysMsgDlg(this, mMsgID, btnID, mUserData))
            {
                Hide();
            }
        }
    }
}
