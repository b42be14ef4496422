// Stand-in for the Unity engine: Transform, the local pose (position, rotation, scale) in a parent/child
// hierarchy, with world values composed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized]
        internal Transform mParent;
        [NonSerialized]
        internal List<Transform> mChildren = new List<Transform>();
        [NonSerialized]
        internal Vector3 mLocalPosition = Vector3.zero;
        [NonSerialized]
        internal Quaternion mLocalRotation = Quaternion.identity;
        [NonSerialized]
        internal Vector3 mLocalScale = Vector3.one;

        protected internal Transform()
        {
        }

        /// <summary>Takes the place of another transform on the same object (pose, parent, children).</summary>
        internal void TakeOver(Transform old)
        {
            mLocalPosition = old.mLocalPosition;
            mLocalRotation = old.mLocalRotation;
            mLocalScale = old.mLocalScale;
            mParent = old.mParent;
            if (mParent != null)
            {
                int index = mParent.mChildren.IndexOf(old);
                mParent.mChildren[index] = this;
            }
            mChildren = old.mChildren;
            for (int i = 0; i < mChildren.Count; i++)
            {
                mChildren[i].mParent = this;
            }
            old.mChildren = new List<Transform>();
            old.mParent = null;
        }

        #region Local pose
        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }
        #endregion

        #region World pose
        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        /// <summary>
        /// Read-only here; Unity's Transform.eulerAngles can also be set.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        /// <summary>Scale through the parents, ignoring their rotation, as Unity approximates it.</summary>
        public Vector3 lossyScale
        {
            get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }
        #endregion

        #region Space conversion
        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, position);
            return mParent == null ? p : mParent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = mParent == null ? position : mParent.InverseTransformPoint(position);
            p = Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition);
            return new Vector3(Div(p.x, mLocalScale.x), Div(p.y, mLocalScale.y), Div(p.z, mLocalScale.z));
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
        #endregion

        #region Movement
        /// <summary>Turns about the local axes.</summary>
        public void Rotate(Vector3 eulers)
        {
            mLocalRotation = mLocalRotation * Quaternion.Euler(eulers);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }
        #endregion

        #region Hierarchy
        /// <summary>
        /// Read-only here; Unity's Transform.parent can also be assigned, which reparents like
        /// SetParent(value).
        /// </summary>
        public Transform parent
        {
            get { return mParent; }
        }

        public int childCount { get { return mChildren.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= mChildren.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return mChildren[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>With worldPositionStays the world pose is kept, else the local one.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == mParent)
            {
                return;
            }
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            if (mParent != null)
            {
                mParent.mChildren.Remove(this);
            }
            mParent = parent;
            if (parent != null)
            {
                parent.mChildren.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                mLocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            if (mGameObject.mLive)
            {
                Engine.RefreshActivation(mGameObject);
            }
        }

        public Transform Find(string name)
        {
            Transform t = this;
            string[] parts = name.Split('/');
            for (int p = 0; p < parts.Length && t != null; p++)
            {
                Transform found = null;
                for (int i = 0; i < t.mChildren.Count; i++)
                {
                    if (t.mChildren[i].name == parts[p])
                    {
                        found = t.mChildren[i];
                        break;
                    }
                }
                t = found;
            }
            return t;
        }

        /// <summary>The direct children, as they were when the loop began.</summary>
        public IEnumerator GetEnumerator()
        {
            // Unity's enumerator reads the live child list by index as it goes, so reparenting
            // inside the loop can skip or repeat children there; this copy does not.
            return mChildren.ToArray().GetEnumerator();
        }
        #endregion
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
