using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// Base of the tweens: a named animation on a UI object that runs from factor 0 to 1 over
    /// duration seconds of real time, in Update, so it also runs while the game is paused.
    /// </summary>
    public abstract class UITweenerBase : MonoBehaviour
    {
        /// <summary>
        /// The tween's name; a PlayTween of the same name plays it.
        /// </summary>
        [SerializeField]
        private string mTweenName = "";
        [SerializeField]
        private float mDuration = 0.5f;

        private float mElapsed;
        private bool mIsPlaying;

        #region Properties
        public string pTweenName
        {
            get
            {
                return mTweenName;
            }
        }

        public bool pIsPlaying
        {
            get
            {
                return mIsPlaying;
            }
        }

        public RectTransform pRectTransform
        {
            get
            {
                return transform as RectTransform;
            }
        }
        #endregion

        /// <summary>
        /// The T named name on t's object, added (with that name) when there is none.
        /// </summary>
        public static T GetTween<T>(RectTransform t, string name) where T : UITweenerBase
        {
            T[] tweens = t.GetComponents<T>();
            for (int i = 0; i < tweens.Length; i++)
            {
                if (tweens[i].mTweenName == name)
                {
                    return tweens[i];
                }
            }
            T tween = t.gameObject.AddComponent<T>();
            tween.mTweenName = name;
            return tween;
        }

        /// <summary>
        /// Plays on from where the tween stands; a tween that has reached its end starts over.
        /// </summary>
        public void Play()
        {
            if (mElapsed >= mDuration)
            {
                mElapsed = 0f;
            }
            mIsPlaying = true;
        }

        public void Stop()
        {
            mIsPlaying = false;
        }

        public void ResetToBeginning()
        {
            mElapsed = 0f;
            OnSample(0f);
        }

        protected virtual void Update()
        {
            if (!mIsPlaying)
            {
                return;
            }
            mElapsed += Time.unscaledDeltaTime;
            float factor = mDuration > 0f ? Mathf.Clamp01(mElapsed / mDuration) : 1f;
            OnSample(factor);
            if (factor >= 1f)
            {
                mIsPlaying = false;
            }
        }

        /// <summary>
        /// Applies the animation at factor (0 start .. 1 end).
        /// </summary>
        protected abstract void OnSample(float factor);
    }
}
