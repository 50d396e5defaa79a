// Plain stand-in for the Unity engine: rigid bodies and the physics step (forces, gravity, drag,
// wheels that drive and hold up a car), trigger and collision messages from overlapping world
// boxes, and Physics.Raycast. The only collision response: a body is stopped at a static wall.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        internal Vector3 force;
        internal Vector3 torque;

        public void AddForce(Vector3 force) { this.force += force; }
        public void AddRelativeForce(Vector3 force) { this.force += transform.rotation * force; }
        public void AddRelativeTorque(Vector3 torque) { this.torque += transform.rotation * torque; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public struct WheelHit
    {
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        internal const float MaxAngularVelocity = 7f;   // the engine's default limit, radians/s
        internal const float TyreGrip = 12f;            // most a tyre can speed up or slow a car, m/s^2
        internal const float YawGrip = 0.5f;            // share of a yaw spin left after a step on the ground
        internal const float DefaultWheelbase = 2.5f;

        private static readonly List<Pair> triggers = new List<Pair>();
        private static readonly List<Pair> touches = new List<Pair>();

        private struct Pair
        {
            public Object a, b;
            public bool Is(Object x, Object y) { return (ReferenceEquals(a, x) && ReferenceEquals(b, y)) || (ReferenceEquals(a, y) && ReferenceEquals(b, x)); }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            return Cast(origin, direction, out hitInfo, distance, null);
        }

        // Nearest solid box along the ray (slab test); a box the ray starts inside is not hit, as in
        // the engine. Colliders of the body `skip` are left out.
        internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, Rigidbody skip)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f) return false;
            bool found = false;
            float best = distance;
            foreach (Collider c in EngineHost.SceneComponents<Collider>())
            {
                if (c.isTrigger) continue;
                Vector3 min, max;
                if (!c.WorldBox(out min, out max)) continue;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = Get(origin, i), d = Get(dir, i), lo = Get(min, i), hi = Get(max, i);
                    if (Math.Abs(d) < 1e-9f)
                    {
                        if (o < lo || o > hi) miss = true;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > enter) { enter = t1; axis = i; }
                    if (t2 < exit) exit = t2;
                    if (enter > exit) miss = true;
                }
                if (miss || axis < 0 || enter < 0f || enter > best || (found && enter == best)) continue;
                if ((object)skip != null && ReferenceEquals(c.attachedRigidbody, skip)) continue;
                found = true;
                best = enter;
                hitInfo.point = origin + dir * enter;
                hitInfo.distance = enter;
                hitInfo.collider = c;
            }
            return found;
        }

        // One fixed step: bodies move, then triggers and collisions are reported.
        internal static void Step(float dt)
        {
            List<Collider> colliders = new List<Collider>(EngineHost.SceneComponents<Collider>());
            foreach (Rigidbody body in EngineHost.SceneComponents<Rigidbody>())
            {
                if (body.isKinematic) { body.force = body.torque = Vector3.zero; continue; }
                List<WheelCollider> wheels = new List<WheelCollider>();
                foreach (Collider w in colliders)
                    if (w is WheelCollider && ReferenceEquals(w.attachedRigidbody, body)) wheels.Add((WheelCollider)w);
                Move(body, wheels, colliders, dt);
            }
            Report(colliders);
        }

        private static void Move(Rigidbody body, List<WheelCollider> wheels, List<Collider> colliders, float dt)
        {
            Transform t = body.transform;
            float mass = body.mass > 1e-4f ? body.mass : 1e-4f;
            Vector3 v = body.velocity + body.force * (dt / mass);
            Vector3 w = body.angularVelocity + body.torque * (dt / mass);
            body.force = body.torque = Vector3.zero;

            List<WheelCollider> grounded = new List<WheelCollider>();
            List<float> depth = new List<float>();
            foreach (WheelCollider wheel in wheels)
            {
                WheelHit hit;
                float d;
                if (wheel.Grounded(out hit, out d)) { grounded.Add(wheel); depth.Add(d); }
            }
            if (body.useGravity && grounded.Count == 0) v += gravity * dt;
            v *= 1f / (1f + Math.Max(body.drag, 0f) * dt);
            w *= 1f / (1f + Math.Max(body.angularDrag, 0f) * dt);
            if (grounded.Count > 0) DriveWheels(body, wheels, grounded, depth, ref v, ref w, dt);
            // A braked wheel off the ground stops turning.
            foreach (WheelCollider wheel in wheels) if (wheel.brakeTorque > 0f && !grounded.Contains(wheel)) wheel.wheelRpm = 0f;
            if (w.magnitude > MaxAngularVelocity) w = w.normalized * MaxAngularVelocity;

            Vector3 step = v * dt;
            if (grounded.Count == 0 && wheels.Count > 0)
            {
                // A falling car lands on its wheels instead of passing through the ground.
                Vector3 up = t.up;
                float fall = -Vector3.Dot(step, up);
                float room = float.PositiveInfinity;
                foreach (WheelCollider wheel in wheels)
                {
                    WheelHit hit;
                    float d;
                    if (fall > 0f && wheel.Probe(fall, out hit, out d)) room = Math.Min(room, d - wheel.radius);
                }
                if (fall > 0f && fall > room)
                {
                    step += up * (fall - Math.Max(room, 0f));
                    float down = Vector3.Dot(v, up);
                    if (down < 0f) v -= up * down;
                }
            }
            t.position += step;
            Block(body, colliders);
            if (!body.freezeRotation && w.sqrMagnitude > 0f)
                t.rotation = Quaternion.Normalized(Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * t.rotation);
            body.velocity = v;
            body.angularVelocity = w;
        }

        // A body's solid box that ran sideways into a static solid box (a wall) is pushed back out
        // along x or z, so it slides along the wall. A box it rests on or hangs under (the
        // shallowest way out is up or down: the ground) is left to its wheels.
        private static void Block(Rigidbody body, List<Collider> colliders)
        {
            foreach (Collider own in colliders)
            {
                Vector3 min, max;
                if (own.isTrigger || !ReferenceEquals(own.attachedRigidbody, body) || !own.WorldBox(out min, out max)) continue;
                foreach (Collider wall in colliders)
                {
                    Vector3 lo, hi;
                    if (wall.isTrigger || (object)wall.attachedRigidbody != null || !wall.WorldBox(out lo, out hi) || !Overlap(min, max, lo, hi)) continue;
                    float x = hi.x - min.x < max.x - lo.x ? hi.x - min.x : lo.x - max.x;
                    float z = hi.z - min.z < max.z - lo.z ? hi.z - min.z : lo.z - max.z;
                    Vector3 push = Math.Abs(x) <= Math.Abs(z) ? new Vector3(x, 0f, 0f) : new Vector3(0f, 0f, z);
                    if (push.magnitude > Math.Min(hi.y - min.y, max.y - lo.y)) continue;
                    body.transform.position += push;
                    min += push;
                    max += push;
                }
            }
        }

        // Grounded wheels hold the car up, push it along its forward with motorTorque / radius / mass
        // (shared between the car's wheels), brake it with brakeTorque / radius / mass, cancel the
        // sideways slide and turn it by the steered wheels' angle in proportion to its speed.
        private static void DriveWheels(Rigidbody body, List<WheelCollider> wheels, List<WheelCollider> grounded, List<float> depth, ref Vector3 v, ref Vector3 w, float dt)
        {
            Transform t = body.transform;
            float mass = body.mass > 1e-4f ? body.mass : 1e-4f;
            Vector3 up = t.up, forward = t.forward;
            float into = Vector3.Dot(v, up);
            if (into < 0f) v -= up * into;
            // The lowest wheel rests on its ground point (unless the car is moving up, off the ground).
            float push = float.NegativeInfinity;
            for (int i = 0; i < grounded.Count; i++) push = Math.Max(push, grounded[i].radius - depth[i]);
            if (push > 0f || (push < 0f && into <= 0f)) t.position += up * push;

            float drive = 0f, brake = 0f, steer = 0f;
            int steered = 0;
            foreach (WheelCollider wheel in grounded)
            {
                float r = wheel.radius > 0.01f ? wheel.radius : 0.01f;
                drive += wheel.motorTorque / r / mass;
                brake += Math.Abs(wheel.brakeTorque) / r / mass;
                if (wheel.steerAngle != 0f) { steer += wheel.steerAngle; steered++; }
            }
            drive /= wheels.Count;
            brake /= wheels.Count;
            float speed = Vector3.Dot(v, forward), a;
            if (speed > 0.01f) a = drive - brake;
            else if (speed < -0.01f) a = drive + brake;
            else a = Math.Abs(drive) > brake ? drive - Math.Sign(drive) * brake : -speed / dt;
            a = Mathf.Clamp(a, -TyreGrip, TyreGrip);
            float next = speed + a * dt;
            if (speed != 0f && Math.Sign(next) != Math.Sign(speed) && Math.Abs(drive) <= brake) next = 0f;
            v = up * Vector3.Dot(v, up) + forward * next;

            float yaw = 0f;
            if (steered > 0)
            {
                float angle = Mathf.Clamp(steer / steered, -80f, 80f) * Mathf.Deg2Rad;
                yaw = next * (float)Math.Tan(angle) / Wheelbase(t, wheels);
            }
            float spin = Vector3.Dot(w, up);
            w += up * (yaw + (spin - yaw) * YawGrip - spin);
            foreach (WheelCollider wheel in grounded) wheel.wheelRpm = next / (2f * Mathf.PI * (wheel.radius > 0.01f ? wheel.radius : 0.01f)) * 60f;
        }

        // Distance between the front-most and rear-most wheel along the car's forward.
        private static float Wheelbase(Transform t, List<WheelCollider> wheels)
        {
            float lo = float.PositiveInfinity, hi = float.NegativeInfinity;
            foreach (WheelCollider wheel in wheels)
            {
                float z = Vector3.Dot(wheel.WorldCenter - t.position, t.forward);
                lo = Math.Min(lo, z);
                hi = Math.Max(hi, z);
            }
            return hi - lo > 0.5f ? hi - lo : DefaultWheelbase;
        }

        // Trigger Enter/Stay/Exit for every trigger pair with a body on one side (to both colliders'
        // objects); collision Enter once per pair of bodies (or body and static collider) whose solid
        // boxes start to overlap (to the colliders' objects and their bodies' objects).
        private static void Report(List<Collider> colliders)
        {
            List<Collider> solids = new List<Collider>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            List<Vector3> mins = new List<Vector3>(), maxs = new List<Vector3>();
            foreach (Collider c in colliders)
            {
                Vector3 min, max;
                if (!c.WorldBox(out min, out max)) continue;
                solids.Add(c);
                bodies.Add(c.attachedRigidbody);
                mins.Add(min);
                maxs.Add(max);
            }
            List<Pair> nowTriggers = new List<Pair>(), nowTouches = new List<Pair>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < solids.Count; i++)
                for (int j = i + 1; j < solids.Count; j++)
                {
                    Collider a = solids[i], b = solids[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((object)ra == null && (object)rb == null) continue;
                    if (ReferenceEquals(ra, rb) || !Overlap(mins[i], maxs[i], mins[j], maxs[j])) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Pair p = new Pair { a = a, b = b };
                        bool stay = triggers.Exists(q => q.Is(a, b));
                        nowTriggers.Add(p);
                        string name = stay ? "OnTriggerStay" : "OnTriggerEnter";
                        messages.Add(() => { Send(a.gameObject, name, b); Send(b.gameObject, name, a); });
                        continue;
                    }
                    Object actorA = (object)ra != null ? (Object)ra : a, actorB = (object)rb != null ? (Object)rb : b;
                    if (nowTouches.Exists(q => q.Is(actorA, actorB))) continue;
                    nowTouches.Add(new Pair { a = actorA, b = actorB });
                    if (touches.Exists(q => q.Is(actorA, actorB))) continue;
                    Vector3 point, normal;
                    Contact(mins[i], maxs[i], mins[j], maxs[j], out point, out normal);
                    messages.Add(() =>
                    {
                        Collide(a, b, ra, rb, point, -normal);
                        Collide(b, a, rb, ra, point, normal);
                    });
                }
            foreach (Pair old in triggers)
            {
                Collider a = (Collider)old.a, b = (Collider)old.b;
                if (nowTriggers.Exists(q => q.Is(a, b)) || !a.Live || !b.Live) continue;
                messages.Add(() => { Send(a.gameObject, "OnTriggerExit", b); Send(b.gameObject, "OnTriggerExit", a); });
            }
            triggers.Clear();
            triggers.AddRange(nowTriggers);
            touches.Clear();
            touches.AddRange(nowTouches);
            foreach (Action m in messages) m();
        }

        // A deactivated object leaves its overlaps without an exit message, as in the engine.
        internal static void Forget(GameObject go)
        {
            Predicate<Pair> gone = p => ((Component)p.a).gameObject == go || ((Component)p.b).gameObject == go;
            triggers.RemoveAll(gone);
            touches.RemoveAll(gone);
        }

        private static void Collide(Collider self, Collider other, Rigidbody selfBody, Rigidbody otherBody, Vector3 point, Vector3 normal)
        {
            Collision collision = new Collision { collider = other, rigidbody = otherBody, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
            Send(self.gameObject, "OnCollisionEnter", collision);
            if ((object)selfBody != null && !ReferenceEquals(selfBody.gameObject, self.gameObject)) Send(selfBody.gameObject, "OnCollisionEnter", collision);
        }

        private static void Send(GameObject go, string message, object arg)
        {
            if (go != null && go.active) EngineHost.SendToObject(go, message, arg);
        }

        private static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        // Centre of the overlap box, and the axis of least overlap as the normal from a toward b.
        private static void Contact(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, out Vector3 point, out Vector3 normal)
        {
            point = normal = Vector3.zero;
            float least = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float lo = Math.Max(Get(amin, i), Get(bmin, i)), hi = Math.Min(Get(amax, i), Get(bmax, i));
                Set(ref point, i, (lo + hi) * 0.5f);
                if (hi - lo < least)
                {
                    least = hi - lo;
                    normal = Vector3.zero;
                    Set(ref normal, i, Get(bmin, i) + Get(bmax, i) >= Get(amin, i) + Get(amax, i) ? 1f : -1f);
                }
            }
        }

        private static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        private static void Set(ref Vector3 v, int i, float value) { if (i == 0) v.x = value; else if (i == 1) v.y = value; else v.z = value; }
    }
}
