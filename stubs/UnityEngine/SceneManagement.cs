// Stand-in for the Unity engine: UnityEngine.SceneManagement. The project imports the namespace and
// uses nothing in it; the scene here is the single live registry (see Engine).
namespace UnityEngine.SceneManagement
{
    internal static class SceneNamespace
    {
    }
}
