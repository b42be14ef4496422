// Stand-in for the Unity engine: RectTransform, a Transform with a rectangle placed by anchors, pivot
// and size relative to the parent rectangle.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        [NonSerialized]
        private Vector2 mAnchorMin = new Vector2(0.5f, 0.5f);
        [NonSerialized]
        private Vector2 mAnchorMax = new Vector2(0.5f, 0.5f);
        [NonSerialized]
        private Vector2 mPivot = new Vector2(0.5f, 0.5f);
        [NonSerialized]
        private Vector2 mSizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        internal void CopyRect(RectTransform src)
        {
            mAnchorMin = src.mAnchorMin;
            mAnchorMax = src.mAnchorMax;
            mPivot = src.mPivot;
            mSizeDelta = src.mSizeDelta;
        }

        /// <summary>
        /// Both anchor properties can only be set here, while Unity also lets them be read.
        /// </summary>
        public Vector2 anchorMin { set { SetAnchors(value, mAnchorMax); } }
        public Vector2 anchorMax { set { SetAnchors(mAnchorMin, value); } }

        public Vector2 sizeDelta
        {
            get { return mSizeDelta; }
            set { mSizeDelta = value; }
        }

        private void SetAnchors(Vector2 min, Vector2 max)
        {
            Vector2 keep = anchoredPosition;
            mAnchorMin = min;
            mAnchorMax = max;
            anchoredPosition = keep;
        }

        private Rect ParentRect()
        {
            RectTransform p = mParent as RectTransform;
            return p == null ? new Rect(0f, 0f, 0f, 0f) : p.rect;
        }

        /// <summary>Where the anchors (at the pivot's proportion between them) sit in the parent's space.</summary>
        private Vector2 AnchorReference()
        {
            Rect pr = ParentRect();
            float ax = mAnchorMin.x + (mAnchorMax.x - mAnchorMin.x) * mPivot.x;
            float ay = mAnchorMin.y + (mAnchorMax.y - mAnchorMin.y) * mPivot.y;
            return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
        }

        /// <summary>The rectangle in local space: size from sizeDelta plus the anchors' share of the parent.</summary>
        public Rect rect
        {
            get
            {
                Rect pr = ParentRect();
                float w = mSizeDelta.x + (mAnchorMax.x - mAnchorMin.x) * pr.width;
                float h = mSizeDelta.y + (mAnchorMax.y - mAnchorMin.y) * pr.height;
                return new Rect(-mPivot.x * w, -mPivot.y * h, w, h);
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 a = AnchorReference();
                return new Vector2(mLocalPosition.x - a.x, mLocalPosition.y - a.y);
            }
            set
            {
                Vector2 a = AnchorReference();
                mLocalPosition = new Vector3(value.x + a.x, value.y + a.y, mLocalPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get
            {
                Vector2 p = anchoredPosition;
                return new Vector3(p.x, p.y, mLocalPosition.z);
            }
            set
            {
                anchoredPosition = new Vector2(value.x, value.y);
                mLocalPosition.z = value.z;
            }
        }

        /// <summary>Anchors the rectangle to one parent edge, inset from it, with the given size.</summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            Vector2 pos = anchoredPosition;
            Vector2 min = mAnchorMin;
            Vector2 max = mAnchorMax;
            min[axis] = anchor;
            max[axis] = anchor;
            mAnchorMin = min;
            mAnchorMax = max;
            Vector2 sd = mSizeDelta;
            sd[axis] = size;
            mSizeDelta = sd;
            pos[axis] = end ? -inset - size * (1f - mPivot[axis]) : inset + size * mPivot[axis];
            anchoredPosition = pos;
        }
    }
}
