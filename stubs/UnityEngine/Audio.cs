// Stand-in for the Unity engine: AudioSource and AudioClip keep their state; nothing is heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
    }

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

        /// <summary>Nothing sets a clip here, so there is none.</summary>
        public AudioClip clip { get { return null; } }
        public bool loop { get { return mLoop; } set { mLoop = value; } }
        public float volume { set { mVolume = Mathf.Clamp01(value); } }
        public float pitch { get { return mPitch; } set { mPitch = value; } }
        public bool mute { set { mMute = value; } }
        public bool playOnAwake { set { mPlayOnAwake = value; } }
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
