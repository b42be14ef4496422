/// <summary>
/// Receives the button presses of a message dialog (UI.UIPSysMsg). The dialog closes only when
/// OnSysMsgDlg returns true.
/// </summary>
public interface ISysMsgDlg
{
    bool OnSysMsgDlg(UGUI.UIPageCore page, int msgID, int btnID, object userData);
}
