// Stand-in for UnityEngine (Unity engine): Camera. Real perspective projection both ways; no rendering.
// Camera space: x right, y up, z = depth along the camera's forward axis. Screen: pixels from the bottom-left corner.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float m_FieldOfView = 60f;
        private float m_NearClipPlane = 0.3f;
        private float m_Aspect = -1f; // below zero: follows the pixel size
        private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The enabled camera on the first active scene object tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                if (go == null) return null;
                Camera cam = go.GetComponent<Camera>();
                return cam != null && cam.enabled ? cam : null;
            }
        }

        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }

        /// <summary>Viewport rect in normalized screen coordinates.</summary>
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }

        public Rect pixelRect
        {
            get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); }
        }

        /// <summary>Width over height: the pixel rect's unless set.</summary>
        public float aspect
        {
            get
            {
                if (m_Aspect > 0f) return m_Aspect;
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set { m_Aspect = value; }
        }

        private float TanHalfFov { get { return (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad * 0.5f); } }

        /// <summary>Half the view's width and height at depth 1.</summary>
        private Vector2 HalfExtent()
        {
            float h = TanHalfFov;
            return new Vector2(h * aspect, h);
        }

        /// <summary>Camera space to world: position plus rotated offset (scale is ignored).</summary>
        private Vector3 CameraToWorld(Vector3 p) { return transform.position + transform.rotation * p; }
        private Vector3 WorldToCamera(Vector3 p) { return Quaternion.Inverse(transform.rotation) * (p - transform.position); }

        /// <summary>Viewport point (0..1, z = depth in world units in front of the camera) of a world point.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = WorldToCamera(position);
            Vector2 half = HalfExtent();
            return new Vector3(0.5f + 0.5f * c.x / (half.x * c.z), 0.5f + 0.5f * c.y / (half.y * c.z), c.z);
        }

        /// <summary>World point at the viewport point; z is the depth in world units in front of the camera.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtent();
            Vector3 c = new Vector3((position.x - 0.5f) * 2f * half.x * position.z, (position.y - 0.5f) * 2f * half.y * position.z, position.z);
            return CameraToWorld(c);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        /// <summary>Screen point in pixels (origin bottom-left) of a world point; z is its depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        /// <summary>World point under the screen pixel, at depth z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        /// <summary>Ray from the near clip plane through the viewport point.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane + 1f));
            return new Ray(origin, far - origin);
        }

        /// <summary>Ray from the near clip plane through the screen point (pixels, origin bottom-left).</summary>
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }
}
