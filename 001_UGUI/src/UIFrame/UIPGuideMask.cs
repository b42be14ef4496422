using UGUI;

namespace UI
{
    /// <summary>
    /// The guide's mask: it dims the screen while the guide waits for its skill button.
    /// </summary>
    public class UIPGuideMask : UIPageCore
    {
    }
}
