// Stand-in for the Unity engine: UnityEngine.UI.ILayoutElement, a component that reports layout sizes.
namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }
}
