// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object, with Unity's
// "destroyed equals null" comparison, Instantiate and Destroy.
namespace UnityEngine
{
    public class Object
    {
        private static int sNextInstanceId = 1;

        private string mName = "";
        private int mInstanceId = sNextInstanceId++;
        internal bool mDestroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return mName; }
        internal virtual void SetName(string value) { mName = value; }

        public int GetInstanceID() { return mInstanceId; }

        #region Comparison
        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.mDestroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return mInstanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
        #endregion

        #region Instantiate
        public static Object Instantiate(Object original)
        {
            return Engine.Instantiate(original, null, true, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Engine.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Engine.Instantiate(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Instantiate(original, null, true, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Engine.Instantiate(original, parent, true, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        /// <summary>Copy of a plain asset (material and the like); game objects are cloned by Engine.</summary>
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.mInstanceId = sNextInstanceId++;
            copy.mDestroyed = false;
            copy.mName = mName + "(Clone)";
            return copy;
        }
        #endregion

        #region Destroy
        /// <summary>Destroys at once: afterwards the object compares equal to null.</summary>
        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        /// <summary>Destroys the object once t seconds of scaled time have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            Engine.DestroyLater(obj, t);
        }

        /// <summary>There is a single scene here, so nothing is ever unloaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
        #endregion
    }
}
