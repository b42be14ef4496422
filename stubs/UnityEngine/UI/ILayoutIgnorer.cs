// Stand-in for the Unity engine: UnityEngine.UI.ILayoutIgnorer, a component that takes its object out of layout.
namespace UnityEngine.UI
{
    public interface ILayoutIgnorer
    {
        bool ignoreLayout { get; }
    }
}
