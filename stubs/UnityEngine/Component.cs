// Stand-in for the Unity engine: Component and Behaviour, the parts a GameObject holds.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized]
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.mTransform; } }

        internal override string GetName() { return mGameObject.name; }
        internal override void SetName(string value) { mGameObject.name = value; }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return mGameObject.GetComponents(type); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }

        /// <summary>Old accessor for the ParticleSystem on this object (null when none).</summary>
        public ParticleSystem particleSystem { get { return mGameObject.GetComponent<ParticleSystem>(); } }

        /// <summary>Old accessor for the Animation on this object (null when none).</summary>
        public Animation animation { get { return mGameObject.GetComponent<Animation>(); } }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
        }

        public bool isActiveAndEnabled
        {
            get { return mEnabled && mGameObject != null && mGameObject.activeInHierarchy; }
        }
    }
}
