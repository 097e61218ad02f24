// Stand-in for the Unity engine's physics components (Rigidbody, ForceMode, Collider, BoxCollider); no physics is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0 }

    // A pushed body is awake for a few frames, then falls asleep resting on a face: its world
    // rotation is snapped to the nearest axis-aligned orientation.
    public class Rigidbody : Component
    {
        const int FramesAwake = 10;
        static readonly List<Rigidbody> s_awake = new List<Rigidbody>();

        bool m_sleeping;
        int m_framesLeft = FramesAwake;

        [SerializeField] float m_sleepThreshold = 0.005f;
        public float sleepThreshold { get { return m_sleepThreshold; } set { m_sleepThreshold = value; } }

        public Rigidbody() { Track(this); }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { WakeUp(); }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { WakeUp(); }

        public bool IsSleeping()
        {
            if (!m_sleeping) Track(this);
            return m_sleeping;
        }

        public void Sleep()
        {
            m_sleeping = true;
            s_awake.RemoveAll(b => ReferenceEquals(b, this));
        }

        public void WakeUp()
        {
            m_sleeping = false;
            m_framesLeft = FramesAwake;
            Track(this);
        }

        static void Track(Rigidbody body)
        {
            if (!s_awake.Exists(b => ReferenceEquals(b, body))) s_awake.Add(body);
            FrameHook.Add(Step);
        }

        static void Step()
        {
            foreach (Rigidbody body in s_awake.ToArray())
            {
                if (body == null || body.m_sleeping)
                {
                    s_awake.RemoveAll(b => ReferenceEquals(b, body));
                    continue;
                }
                GameObject go = body.gameObject;
                if (go == null || !go.activeInHierarchy) continue;
                if (--body.m_framesLeft > 0) continue;
                body.Settle();
                body.Sleep();
            }
        }

        // Rests the body on the face that points most nearly down: the local axis closest to the
        // vertical becomes vertical, the next closest one turns to the nearest horizontal axis.
        void Settle()
        {
            Transform t = transform;
            Quaternion q = t.rotation;
            Vector3[] axes = { q * Vector3.right, q * Vector3.up, q * Vector3.forward };
            Vector3[] snapped = new Vector3[3];

            int vertical = 0;
            for (int i = 1; i < 3; i++)
                if (Math.Abs(axes[i].y) > Math.Abs(axes[vertical].y)) vertical = i;
            snapped[vertical] = new Vector3(0f, axes[vertical].y < 0f ? -1f : 1f, 0f);

            int second = -1;
            float best = -1f;
            bool onX = false;
            for (int i = 0; i < 3; i++)
            {
                if (i == vertical) continue;
                if (Math.Abs(axes[i].x) > best) { best = Math.Abs(axes[i].x); second = i; onX = true; }
                if (Math.Abs(axes[i].z) > best) { best = Math.Abs(axes[i].z); second = i; onX = false; }
            }
            snapped[second] = onX ? new Vector3(axes[second].x < 0f ? -1f : 1f, 0f, 0f)
                                  : new Vector3(0f, 0f, axes[second].z < 0f ? -1f : 1f);

            // The third axis follows from the other two (right = up x forward, and so on).
            int third = 3 - vertical - second;
            snapped[third] = Vector3.Cross(snapped[(third + 1) % 3], snapped[(third + 2) % 3]);
            t.rotation = Quaternion.LookRotation(snapped[2], snapped[1]);
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_enabled = true;
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
    }

    public class BoxCollider : Collider
    {
    }

    // World-space bounds of a local box, carried through the transform and its parents.
    internal static class WorldBox
    {
        public static Bounds Of(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 half = size * 0.5f;
            Bounds b = new Bounds();
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = new Vector3(
                    center.x + ((i & 1) == 0 ? -half.x : half.x),
                    center.y + ((i & 2) == 0 ? -half.y : half.y),
                    center.z + ((i & 4) == 0 ? -half.z : half.z));
                for (Transform cur = t; cur != null; cur = cur.parent)
                    p = cur.localRotation * Vector3.Scale(cur.localScale, p) + cur.localPosition;
                if (i == 0) b = new Bounds(p, Vector3.zero);
                else b.Encapsulate(p);
            }
            return b;
        }
    }

    // Hooks a stand-in's per-frame step onto Engine.OnFrame (and its clean-up onto Engine.OnReset) once.
    internal static class FrameHook
    {
        public static void Add(Action step)
        {
            Engine.OnFrame -= step;
            Engine.OnFrame += step;
        }

        public static void AddReset(Action clear)
        {
            Engine.OnReset -= clear;
            Engine.OnReset += clear;
        }
    }
}
