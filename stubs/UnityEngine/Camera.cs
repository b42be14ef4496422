// Stand-in for the Unity engine: Camera, a perspective or orthographic projection from the camera's
// transform pose onto the whole screen (pixels, origin bottom-left). Nothing is drawn.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField]
        private float mFieldOfView = 60f;
        [SerializeField]
        private float mNearClipPlane = 0.3f;
        [SerializeField]
        private bool mOrthographic;
        [SerializeField]
        private float mOrthographicSize = 5f;

        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView { set { mFieldOfView = value; } }
        public float nearClipPlane { set { mNearClipPlane = value; } }
        public bool orthographic { set { mOrthographic = value; } }
        /// <summary>Half the view's height in world units.</summary>
        public float orthographicSize { set { mOrthographicSize = value; } }

        /// <summary>Width over height of the screen.</summary>
        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>World to camera space; camera space looks down -z, as in Unity.</summary>
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Transform t = transform;
                Matrix4x4 camToWorld = Matrix4x4.TRS(t.position, t.rotation, Vector3.one);
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * camToWorld.inverse;
            }
        }

        /// <summary>Half extents of the view at one unit ahead (perspective) or in world units (orthographic).</summary>
        private Vector2 HalfExtents()
        {
            if (mOrthographic)
            {
                return new Vector2(mOrthographicSize * aspect, mOrthographicSize);
            }
            float tan = (float)Math.Tan(mFieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(tan * aspect, tan);
        }

        /// <summary>The ray from the near plane through a screen pixel.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Transform t = transform;
            Vector2 half = HalfExtents();
            float nx = position.x / Screen.width * 2f - 1f;
            float ny = position.y / Screen.height * 2f - 1f;
            Quaternion rot = t.rotation;
            if (mOrthographic)
            {
                Vector3 local = new Vector3(nx * half.x, ny * half.y, mNearClipPlane);
                return new Ray(t.position + rot * local, rot * Vector3.forward);
            }
            Vector3 dir = new Vector3(nx * half.x, ny * half.y, 1f);
            return new Ray(t.position + rot * (dir * mNearClipPlane), rot * dir);
        }

        /// <summary>Screen pixels (x, y) of a world point and its depth ahead of the camera (z).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            Vector2 half = HalfExtents();
            float nx;
            float ny;
            if (mOrthographic)
            {
                nx = local.x / half.x;
                ny = local.y / half.y;
            }
            else
            {
                nx = local.x / (local.z * half.x);
                ny = local.y / (local.z * half.y);
            }
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
        }
    }

    /// <summary>Screen and rectangle helpers for UI, computed through a camera's projection.</summary>
    public sealed class RectTransformUtility
    {
        private RectTransformUtility()
        {
        }

        /// <summary>Without a camera the ray starts 100 units before the screen point and runs along +z.</summary>
        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            if (cam != null)
            {
                return cam.ScreenPointToRay(screenPos);
            }
            return new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null)
            {
                return new Vector2(worldPoint.x, worldPoint.y);
            }
            return cam.WorldToScreenPoint(worldPoint);
        }

        /// <summary>Where the screen point's ray meets the rectangle's plane, in world space.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = ScreenPointToRay(cam, screenPoint);
            Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
            float enter;
            if (!plane.Raycast(ray, out enter))
            {
                return false;
            }
            worldPoint = ray.GetPoint(enter);
            return true;
        }

        /// <summary>As ScreenPointToWorldPointInRectangle, in the rectangle's local space.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world))
            {
                return false;
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
