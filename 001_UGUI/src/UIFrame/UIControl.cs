using UnityEngine;

namespace UGUI
{
    /// <summary>
    /// Base of every UI control: a component on a UI object (one with a RectTransform). Hide and
    /// Show switch the object off and on.
    /// </summary>
    public class UIControl : MonoBehaviour
    {
        private UIEventListener mEventListener;

        #region Properties
        public GameObject pGameObject
        {
            get
            {
                return gameObject;
            }
        }

        public RectTransform pRectTransform
        {
            get
            {
                return transform as RectTransform;
            }
        }

        public Transform pParent
        {
            get
            {
                return transform.parent;
            }
        }

        /// <summary>
        /// The pointer listener on this object, added on first use.
        /// </summary>
        public UIEventListener pEventListener
        {
            get
            {
                if (mEventListener == null)
                {
                    mEventListener = gameObject.GetComponent<UIEventListener>();
                    if (mEventListener == null)
                    {
                        mEventListener = gameObject.AddComponent<UIEventListener>();
                    }
                }
                return mEventListener;
            }
        }
        #endregion

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Finds the descendant at path ('/'-separated names under this object) and returns its T,
        /// adding one when the object has none. Null when no object is at the path.
        /// </summary>
        public T GetChildCtrl<T>(string path) where T : UIControl
        {
            Transform child = transform.Find(path);
            if (child == null)
            {
                return null;
            }
            T ctrl = child.GetComponent<T>();
            if (ctrl == null)
            {
                ctrl = child.gameObject.AddComponent<T>();
            }
            return ctrl;
        }
    }
}
