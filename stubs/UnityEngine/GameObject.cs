// Stand-in for the Unity engine: GameObject, a named holder of components with a Transform and an
// active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal Transform mTransform;
        internal bool mActiveSelf = true;
        /// <summary>Live objects are in the scene: found by Find, awoken and updated. Templates are not.</summary>
        internal bool mLive;

        public GameObject(string name)
        {
            this.name = name;
            mLive = !Engine.sBuildingTemplate;
            AttachTransform(new Transform());
            if (mLive)
            {
                Engine.Register(this);
            }
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            for (int i = 0; i < components.Length; i++)
            {
                AddComponent(components[i]);
            }
        }

        /// <summary>Bare live object for cloning: no transform yet, not registered.</summary>
        internal GameObject()
        {
            mLive = true;
        }

        internal void AttachTransform(Transform t)
        {
            t.mGameObject = this;
            mTransform = t;
            mComponents.Insert(0, t);
        }

        public Transform transform { get { return mTransform; } }
        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (mDestroyed || !mActiveSelf)
                {
                    return false;
                }
                Transform p = mTransform.mParent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value)
            {
                return;
            }
            mActiveSelf = value;
            Engine.RefreshActivation(this);
        }

        #region Components
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return mTransform;
            }
            if (componentType == typeof(RectTransform))
            {
                // A RectTransform takes the place of the plain Transform, keeping pose and hierarchy.
                if (!(mTransform is RectTransform))
                {
                    RectTransform rt = new RectTransform();
                    rt.TakeOver(mTransform);
                    mComponents.Remove(mTransform);
                    AttachTransform(rt);
                }
                return mTransform;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (mLive)
            {
                Engine.RegisterComponent(c);
                Engine.RefreshActivation(this, c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            for (int i = 0; i < mComponents.Count; i++)
            {
                Component c = mComponents[i];
                if (!c.mDestroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            CollectComponents(this, typeof(T), list, true, false);
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            CollectComponents(this, type, list, true, false);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>This object first, then its descendants depth first; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectComponents(this, typeof(T), list, includeInactive, true);
            return list.ToArray();
        }

        private static void CollectComponents<T>(GameObject go, Type type, List<T> list, bool includeInactive, bool deep)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            for (int i = 0; i < go.mComponents.Count; i++)
            {
                Component c = go.mComponents[i];
                if (!c.mDestroyed && type.IsInstanceOfType(c))
                {
                    list.Add((T)(object)c);
                }
            }
            if (deep)
            {
                List<Transform> children = go.mTransform.mChildren;
                for (int i = 0; i < children.Count; i++)
                {
                    CollectComponents(children[i].gameObject, type, list, includeInactive, true);
                }
            }
        }
        #endregion

        /// <summary>The first live, active object with this name.</summary>
        public static GameObject Find(string name)
        {
            List<GameObject> objects = Engine.LiveObjects();
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                // This compares the whole name only; Unity's GameObject.Find also treats a name
                // containing '/' as a path through the hierarchy.
                if (!go.mDestroyed && go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
