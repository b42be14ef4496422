namespace UGUI
{
    /// <summary>
    /// A button: a control whose clicks reach the page through pEventListener.onPointerClick.
    /// </summary>
    public class UIButton : UIControl
    {
    }
}
