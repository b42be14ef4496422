// Stand-in for the Unity engine: ParticleSystem, Animation and AnimationState keep their state
// (playing or not, speed, clip timing) and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField]
        private bool mLoop = true;
        [SerializeField]
        private bool mEnableEmission = true;
        private bool mPlaying;

        public bool isPlaying { get { return mPlaying; } }
        public bool loop { set { mLoop = value; } }
        public bool enableEmission { set { mEnableEmission = value; } }

        public void Play()
        {
            Play(true);
        }

        /// <summary>Plays this system and those below it (every caller passes withChildren true).</summary>
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true))
            {
                ps.mPlaying = true;
            }
        }

        /// <summary>Stops this system and those below it (every caller passes withChildren true).</summary>
        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true))
            {
                ps.mPlaying = false;
            }
        }
    }

    public sealed class AnimationState
    {
        private readonly float mLength;
        private float mSpeed = 1f;
        private bool mPlaying;
        private float mTimeAtMark;
        private float mMark;

        internal AnimationState(float length)
        {
            mLength = length;
        }

        public float speed
        {
            set
            {
                mTimeAtMark = time;
                mMark = Time.time;
                mSpeed = value;
            }
        }

        /// <summary>Clip time: scaled game time since Play, times the speed.</summary>
        public float time
        {
            get { return mPlaying ? mTimeAtMark + (Time.time - mMark) * mSpeed : mTimeAtMark; }
        }

        internal bool playing
        {
            get { return mPlaying && (mLength <= 0f || time < mLength); }
        }

        internal void Play()
        {
            mPlaying = true;
            mTimeAtMark = 0f;
            mMark = Time.time;
        }

        internal void Stop()
        {
            mPlaying = false;
            mTimeAtMark = 0f;
        }
    }

    /// <summary>
    /// Plays named clips. A clip with a length stops playing length/speed seconds after Play; a clip
    /// without one loops.
    /// </summary>
    public sealed class Animation : Behaviour
    {
        [SerializeField]
        private List<string> mClipNames = new List<string>();
        [SerializeField]
        private List<float> mClipLengths = new List<float>();
        private Dictionary<string, AnimationState> mStates;

        /// <summary>Adds a clip; a length of zero makes it loop.</summary>
        internal void AddClip(string name, float length)
        {
            mClipNames.Add(name);
            mClipLengths.Add(length);
            mStates = null;
        }

        private Dictionary<string, AnimationState> States()
        {
            if (mStates == null)
            {
                mStates = new Dictionary<string, AnimationState>();
                for (int i = 0; i < mClipNames.Count; i++)
                {
                    mStates[mClipNames[i]] = new AnimationState(mClipLengths[i]);
                }
            }
            return mStates;
        }

        /// <summary>The clip's state; null when there is no clip of that name.</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                return States().TryGetValue(name, out s) ? s : null;
            }
        }

        /// <summary>Plays the clip from its start and stops the others; false when it is missing.</summary>
        public bool Play(string animation)
        {
            AnimationState target = this[animation];
            if (target == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in States().Values)
            {
                if (s != target)
                {
                    s.Stop();
                }
            }
            target.Play();
            return true;
        }

        /// <summary>No blending here: the clip simply starts.</summary>
        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.playing;
        }
    }
}
