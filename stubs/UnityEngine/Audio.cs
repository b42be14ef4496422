// Stand-in for the Unity engine: AudioSource keeps its state; no clip is loaded and nothing is heard.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField]
        private bool mLoop;
        [SerializeField]
        private float mVolume = 1f;
        [SerializeField]
        private float mPitch = 1f;
        [SerializeField]
        private bool mMute;
        [SerializeField]
        private bool mPlayOnAwake = true;
        private bool mPlaying;

        public bool loop { get { return mLoop; } set { mLoop = value; } }
        public float volume { set { mVolume = Mathf.Clamp01(value); } }
        public float pitch { set { mPitch = value; } }
        public bool mute { set { mMute = value; } }
        public bool playOnAwake { set { mPlayOnAwake = value; } }
        /// <summary>
        /// This stays true from Play until Stop, looping or not; in Unity, isPlaying turns false
        /// when a non-looping clip ends.
        /// </summary>
        public bool isPlaying { get { return mPlaying; } }

        public void Play()
        {
            mPlaying = true;
        }

        public void Stop()
        {
            mPlaying = false;
        }
    }
}
