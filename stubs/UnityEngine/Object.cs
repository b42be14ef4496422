// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object, with Unity's
// "destroyed equals null" comparison, Instantiate and Destroy.
namespace UnityEngine
{
    public class Object
    {
        private static int sNextInstanceId = 1;

        private string mName = "";
        private readonly int mInstanceId = sNextInstanceId++;
        internal bool mDestroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return mName; }
        internal virtual void SetName(string value) { mName = value; }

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
            // Only a GameObject gets past this cast. Unity's Instantiate also clones components
            // and assets, but here those throw InvalidCastException.
            return Engine.Instantiate((GameObject)original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }
        #endregion

        #region Destroy
        /// <summary>Destroys at once: afterwards the object compares equal to null.</summary>
        public static void Destroy(Object obj)
        {
            // Unity's Destroy also takes a component or an asset. Here anything other than a
            // GameObject throws InvalidCastException at this cast.
            Engine.Destroy((GameObject)obj);
        }
        #endregion
    }
}
