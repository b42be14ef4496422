using System.Collections.Generic;
using UnityEngine;
using UGUI;

namespace UI
{
    /// <summary>
    /// Creates the pages and ticks the shown ones. A page T's view is the prefab
    /// Resources/DwzUI/Page/&lt;T's class name&gt;; the page is made from a copy of it, parented
    /// under the 2D camera's page root, and created hidden: callers show it.
    /// </summary>
    public class UIPageSystem
    {
        public const string PAGE_VIEW_PATH = "DwzUI/Page/";

        #region 单例

        private static volatile UIPageSystem mInstance = null;
        private static readonly object mSyncRoot = new System.Object();

        public static UIPageSystem instance
        {
            get
            {
                if (mInstance == null)
                {
                    lock (mSyncRoot)
                    {
                        if (mInstance == null)
                        {
                            mInstance = new UIPageSystem();
                        }
                    }
                }
                return mInstance;
            }
        }

        #endregion

        private Dictionary<System.Type, UIPageCore> mPageDict = new Dictionary<System.Type, UIPageCore>();
        private List<UIPageCore> mPageList = new List<UIPageCore>();
        private UIBlockOP mBlockOP = new UIBlockOP();
        private UIPFloatTips mFloatTips;
        private UIPSysMsg mSysMsg;

        #region Properties
        public UIBlockOP pBlockOP
        {
            get
            {
                return mBlockOP;
            }
        }

        public UIPFloatTips pFloatTips
        {
            get
            {
                return mFloatTips;
            }
        }

        public UIPSysMsg pSysMsg
        {
            get
            {
                return mSysMsg;
            }
        }
        #endregion

        #region Life cycle
        /// <summary>
        /// Creates the 2D page root and the system's own pages (floating tips, message dialog).
        /// </summary>
        public void DoInit()
        {
            UISystem.Get2DCameraPageRoot();
            mFloatTips = CreateAndGetUIPage<UIPFloatTips>();
            mSysMsg = CreateAndGetUIPage<UIPSysMsg>();
        }

        /// <summary>
        /// One frame: deltaTime is real time, so pages and input blocks go on while the game is
        /// paused (Time.timeScale 0).
        /// </summary>
        public void DoUpdate(float deltaTime)
        {
            mBlockOP.DoUpdate(deltaTime);
            // A page may open or close pages in its tick, so the list is copied first.
            UIPageCore[] pages = mPageList.ToArray();
            for (int i = 0; i < pages.Length; i++)
            {
                if (pages[i] != null)
                {
                    pages[i].DoTick(deltaTime);
                }
            }
        }
        #endregion

        /// <summary>
        /// The page T, created from its view on first call (OnCreateChild runs then), hidden.
        /// </summary>
        public T CreateAndGetUIPage<T>() where T : UIPageCore
        {
            T page = GetUIPage<T>();
            if (page != null)
            {
                return page;
            }
            string pageName = typeof(T).Name;
            GameObject go = Object.Instantiate(Resources.Load(PAGE_VIEW_PATH + pageName)) as GameObject;
            go.name = pageName;
            go.SetActive(false);
            Transform root = UISystem.Get2DCameraPageRoot().transform;
            go.transform.SetParent(root, false);
            // The page fills the root's rectangle (the screen).
            RectTransform rect = go.transform as RectTransform;
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
            rect.anchoredPosition3D = new Vector3(0f, 0f, UISystem.PAGE_PLANE_DISTANCE);
            page = go.AddComponent<T>();
            mPageDict[typeof(T)] = page;
            mPageList.Add(page);
            page.DoCreate();
            return page;
        }

        /// <summary>
        /// The page T if it has been created, else null.
        /// </summary>
        public T GetUIPage<T>() where T : UIPageCore
        {
            UIPageCore page;
            if (mPageDict.TryGetValue(typeof(T), out page) && page != null)
            {
                return page as T;
            }
            return null;
        }
    }
}
