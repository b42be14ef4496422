using UGUI;
using UI;
using UnityEngine.EventSystems;
using Xunit;

public class UiTests
{
    private class TestDlg : ISysMsgDlg
    {
        public bool mClose;
        public int mMsgID;
        public int mBtnID;

        public bool OnSysMsgDlg(UIPageCore page, int msgID, int btnID, object userData)
        {
            mMsgID = msgID;
            mBtnID = btnID;
            return mClose;
        }
    }

    [Fact]
    public void ShowBuyStaysOpenUntilTheDialogAgreesToClose()
    {
        BattleHost.NewScene();
        UIPSysMsg sysMsg = UIPageSystem.instance.pSysMsg;
        TestDlg dlg = new TestDlg();
        sysMsg.ShowBuy(dlg, "Shield", "3 shields", EPayType.Diamond, 30, "Buy", 2, null);
        IPointerClickHandler buy = sysMsg.GetChildCtrl<UIButton>("BtnBuy").GetComponent<IPointerClickHandler>();

        buy.OnPointerClick(new PointerEventData(null));
        Assert.Equal(2, dlg.mMsgID);
        Assert.Equal(UIPSysMsg.BTN_BUY, dlg.mBtnID);
        Assert.True(sysMsg.pVisible);

        dlg.mClose = true;
        buy.OnPointerClick(new PointerEventData(null));
        Assert.False(sysMsg.pVisible);
    }
}
