// Stand-in for the Unity engine: Rect, Bounds, Ray and Plane.
using System;

namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Vector2 size { get { return new Vector2(width, height); } }
    }

    public struct Bounds
    {
        private Vector3 mCenter;
        private Vector3 mExtents;

        public Bounds(Vector3 center, Vector3 size)
        {
            mCenter = center;
            mExtents = size * 0.5f;
        }

        public Vector3 min { get { return mCenter - mExtents; } }
        public Vector3 max { get { return mCenter + mExtents; } }
    }

    public struct Ray
    {
        private Vector3 mOrigin;
        private Vector3 mDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            mOrigin = origin;
            mDirection = direction.normalized;
        }

        public Vector3 origin { get { return mOrigin; } }
        public Vector3 direction { get { return mDirection; } }

        public Vector3 GetPoint(float distance)
        {
            return mOrigin + mDirection * distance;
        }
    }

    public struct Plane
    {
        private Vector3 mNormal;
        private float mDistance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            mNormal = inNormal.normalized;
            mDistance = -Vector3.Dot(mNormal, inPoint);
        }

        /// <summary>False when the ray runs parallel to the plane or meets it behind its origin.</summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, mNormal);
            float ndot = -Vector3.Dot(ray.origin, mNormal) - mDistance;
            if (Math.Abs(vdot) < 1E-06f)
            {
                enter = 0f;
                return false;
            }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }
}
