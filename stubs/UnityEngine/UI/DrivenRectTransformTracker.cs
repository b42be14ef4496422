// Stand-in for the Unity engine: UnityEngine.DrivenRectTransformTracker. In Unity it only marks driven
// properties read-only in the editor, so here it holds nothing.
namespace UnityEngine
{
    public struct DrivenRectTransformTracker
    {
        public void Clear()
        {
        }
    }
}
