// Stand-in for the Unity engine: Time, advanced by the host through Time.Step once a frame.
namespace UnityEngine
{
    public static class Time
    {
        private static float sTimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return sTimeScale; }
            set { sTimeScale = value; }
        }

        /// <summary>
        /// The frame step (not in Unity's API): the host calls it once a frame with the real seconds passed.
        /// It advances the clocks, starts behaviours not yet started, updates the active ones and runs
        /// coroutines.
        /// </summary>
        public static void Step(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * sTimeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
            Engine.RunFrame();
        }
    }
}
