using UnityEngine;
using UnityEngine.Events;

namespace UGUI
{
    /// <summary>
    /// Plays a group of tweens on its object: those with its name, or all of them when it has no
    /// name. onFinish is invoked with the PlayTween in the first Update after every tween of the
    /// group has ended (a group with no tweens ends at once).
    /// </summary>
    public class PlayTween : MonoBehaviour
    {
        [SerializeField]
        private string mTweenName = "";
        public UnityEvent<PlayTween> onFinish = new UnityEvent<PlayTween>();

        private bool mIsPlaying;

        public bool pIsPlaying
        {
            get
            {
                return mIsPlaying;
            }
        }

        /// <summary>
        /// The PlayTween named name on t's object, added (with that name) when there is none.
        /// </summary>
        public static PlayTween GetPlayTween(RectTransform t, string name)
        {
            PlayTween[] plays = t.GetComponents<PlayTween>();
            for (int i = 0; i < plays.Length; i++)
            {
                if (plays[i].mTweenName == name)
                {
                    return plays[i];
                }
            }
            PlayTween play = t.gameObject.AddComponent<PlayTween>();
            play.mTweenName = name;
            return play;
        }

        public void Play()
        {
            Play(false);
        }

        /// <summary>
        /// Plays the group; with fromBeginning the tweens first go back to their start.
        /// </summary>
        public void Play(bool fromBeginning)
        {
            UITweenerBase[] tweens = GetGroup();
            for (int i = 0; i < tweens.Length; i++)
            {
                if (fromBeginning)
                {
                    tweens[i].ResetToBeginning();
                }
                tweens[i].Play();
            }
            mIsPlaying = true;
        }

        public void Stop()
        {
            UITweenerBase[] tweens = GetGroup();
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].Stop();
            }
            mIsPlaying = false;
        }

        public void ResetToBeginning()
        {
            UITweenerBase[] tweens = GetGroup();
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].Stop();
                tweens[i].ResetToBeginning();
            }
            mIsPlaying = false;
        }

        private void Update()
        {
            if (!mIsPlaying)
            {
                return;
            }
            UITweenerBase[] tweens = GetGroup();
            for (int i = 0; i < tweens.Length; i++)
            {
                if (tweens[i].pIsPlaying)
                {
                    return;
                }
            }
            mIsPlaying = false;
            onFinish.Invoke(this);
        }

        private UITweenerBase[] GetGroup()
        {
            UITweenerBase[] all = GetComponents<UITweenerBase>();
            if (mTweenName == "")
            {
                return all;
            }
            System.Collections.Generic.List<UITweenerBase> group = new System.Collections.Generic.List<UITweenerBase>();
            for (int i = 0; i < all.Length; i++)
            {
                if (all[i].pTweenName == mTweenName)
                {
                    group.Add(all[i]);
                }
            }
            return group.ToArray();
        }
    }
}
