// Plain stand-in for the Unity engine: the colliders (Collider, BoxCollider, CapsuleCollider,
// WheelCollider). Each gives an axis-aligned world box; a wheel probes the ground with a ray down.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        // The nearest Rigidbody up the parent chain, as in the engine.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.rigidbody;
                    if (body != null) return body;
                }
                return null;
            }
        }

        public new Rigidbody rigidbody { get { return attachedRigidbody; } }

        internal bool Live { get { return !destroyed && owner != null && !owner.destroyed && owner.active && !owner.isAsset; } }

        // Centre and size in the object's own space; false when the collider has no solid box.
        internal virtual bool LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
            return false;
        }

        // The axis-aligned box around the collider's box turned and scaled into world space.
        internal bool WorldBox(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            Vector3 center, size;
            if (!LocalBox(out center, out size)) return false;
            Matrix4x4 m = transform.localToWorld;
            Vector3 c = m.MultiplyPoint3x4(center), h = size * 0.5f;
            Vector3 e = new Vector3(
                Math.Abs(m.m00 * h.x) + Math.Abs(m.m01 * h.y) + Math.Abs(m.m02 * h.z),
                Math.Abs(m.m10 * h.x) + Math.Abs(m.m11 * h.y) + Math.Abs(m.m12 * h.z),
                Math.Abs(m.m20 * h.x) + Math.Abs(m.m21 * h.y) + Math.Abs(m.m22 * h.z));
            min = c - e;
            max = c + e;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool LocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = this.size;
            return true;
        }
    }

    // The capsule stands along the local y axis.
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override bool LocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f);
            return true;
        }
    }

    // A ray-cast wheel: it has no solid box, so triggers, collisions and Physics.Raycast ignore it.
    // Physics.Step drives its body from it (see Physics.DriveWheels).
    public class WheelCollider : Collider
    {
        internal const float Margin = 0.05f;
        public Vector3 center;
        public float radius = 0.5f;
        public float suspensionDistance = 0.1f;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        internal float wheelRpm;

        public float rpm { get { return wheelRpm; } }
        public bool isGrounded { get { WheelHit hit; float d; return Grounded(out hit, out d); } }

        public bool GetGroundHit(out WheelHit hit) { float d; return Grounded(out hit, out d); }

        // The ground within the wheel's reach, and the distance to it (see Probe).
        internal bool Grounded(out WheelHit hit, out float distance)
        {
            if (Probe(0f, out hit, out distance) && distance <= Reach) return true;
            hit = default(WheelHit);
            return false;
        }

        internal float Reach { get { return radius + suspensionDistance + Margin; } }
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        // The nearest solid collider of another body straight down (along the wheel's -up) from the
        // wheel centre; distance from the centre (negative when the centre sits below the surface).
        // The ray starts one radius above the centre so a wheel that sank a little still finds the
        // ground it sank into.
        internal bool Probe(float extra, out WheelHit hit, out float distance)
        {
            hit = default(WheelHit);
            distance = 0f;
            if (!Live) return false;
            Vector3 down = -transform.up;
            float lift = radius;
            RaycastHit ray;
            if (!Physics.Cast(WorldCenter - down * lift, down, out ray, lift + Reach + extra, attachedRigidbody)) return false;
            hit.collider = ray.collider;
            distance = ray.distance - lift;
            return true;
        }
    }
}
