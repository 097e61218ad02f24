// Stand-in for the Unity engine's Camera: projection math only, nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_cameras = new List<Camera>();

        float m_aspect = -1f;

        public Camera() { s_cameras.Add(this); }

        [SerializeField] float m_fieldOfView = 60f;
        public float fieldOfView { get { return m_fieldOfView; } set { m_fieldOfView = value; } }
        [SerializeField] float m_orthographicSize = 5f;
        public float orthographicSize { get { return m_orthographicSize; } set { m_orthographicSize = value; } }
        [SerializeField] float m_depth;
        public float depth { get { return m_depth; } set { m_depth = value; } }
        [SerializeField] Rect m_rect = new Rect(0f, 0f, 1f, 1f);
        public Rect rect { get { return m_rect; } set { m_rect = value; } }

        /// <summary>
        /// Unity's pixelWidth and pixelHeight are ints; here they stay unrounded floats.
        /// </summary>
        public float pixelWidth { get { return Screen.width * rect.width; } }
        public float pixelHeight { get { return Screen.height * rect.height; } }

        // Width over height of the camera's part of the screen, unless set.
        public float aspect
        {
            get
            {
                if (m_aspect > 0f) return m_aspect;
                return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f;
            }
            set { m_aspect = value; }
        }

        // The enabled camera on an active object named "Main Camera". When the
        // scene has none, a placeholder root "Main Camera" is made for it, as scene content is
        // made on demand.
        public static Camera main
        {
            get
            {
                s_cameras.RemoveAll(c => c == null);
                foreach (Camera c in s_cameras)
                {
                    GameObject go = c.gameObject;
                    if (go == null || !c.enabled || !go.activeInHierarchy) continue;
                    // Unity picks the main camera by its MainCamera tag; this stub goes by the
                    // object's name instead.
                    if (go.name == "Main Camera" || go.name == "MainCamera") return c;
                }
                GameObject root = Engine.Find("Main Camera") ?? Engine.Find("MainCamera");
                // Where Unity would give null for a scene with no main camera, this stub makes the
                // object, so main is null here only when the found object is inactive or its
                // camera disabled.
                if (root == null) root = Engine.NewSceneRoot("Main Camera");
                Camera cam = root.GetComponent<Camera>();
                if (cam == null) cam = root.AddComponent<Camera>();
                return cam.enabled && root.activeInHierarchy ? cam : null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH, halfW;
            HalfExtent(c.z, out halfW, out halfH);
            return new Vector3(0.5f + 0.5f * c.x / halfW, 0.5f + 0.5f * c.y / halfH, c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH, halfW;
            HalfExtent(position.z, out halfW, out halfH);
            Vector3 c = new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z);
            return transform.position + transform.rotation * c;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = rect;
            return new Vector3(Screen.width * r.x + v.x * pixelWidth, Screen.height * r.y + v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = rect;
            float vx = pixelWidth != 0f ? (position.x - Screen.width * r.x) / pixelWidth : 0f;
            float vy = pixelHeight != 0f ? (position.y - Screen.height * r.y) / pixelHeight : 0f;
            return ViewportToWorldPoint(new Vector3(vx, vy, position.z));
        }

        // Half the size of the visible area at depth z in front of the camera.
        void HalfExtent(float z, out float halfW, out float halfH)
        {
            float d = Math.Abs(z) < 1e-6f ? 1e-6f : z;
            halfH = d * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
            if (halfH == 0f) halfH = 1e-6f;
            halfW = halfH * aspect;
        }
    }
}
