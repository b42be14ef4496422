// Stand-in for the Unity engine: Screen, a size the host sets (default 1080x1920).
namespace UnityEngine
{
    public static class Screen
    {
        private static int sWidth = 1080;
        private static int sHeight = 1920;

        public static int width { get { return sWidth; } }
        public static int height { get { return sHeight; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            sWidth = width;
            sHeight = height;
        }
    }
}
