// Stand-in for the Unity engine: box colliders, raycasts, rigidbodies, character controllers and the camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box bounds use only position, center and size. They ignore the transform's rotation
        /// and scale, so every box stays axis-aligned, unlike Unity's BoxCollider.
        /// </summary>
        internal Vector3 min { get { return transform.position + center - size / 2; } }
        internal Vector3 max { get { return transform.position + center + size / 2; } }

        internal bool Holds(Vector3 p)
        {
            Vector3 a = min, b = max;
            return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
        }

        internal bool Overlaps(Vector3 offset)
        {
            const float e = 1e-4f;
            Vector3 a = min + offset, b = max + offset;
            foreach (BoxCollider o in All())
                if (o != this && a.x < o.max.x - e && b.x > o.min.x + e && a.y < o.max.y - e && b.y > o.min.y + e
                    && a.z < o.max.z - e && b.z > o.min.z + e) return true;
            return false;
        }

        // The distance along the ray to the box (slab test), or -1.
        internal float Enter(Vector3 origin, Vector3 dir)
        {
            float near = 0, far = float.MaxValue;
            Vector3 a = min, b = max;
            for (int i = 0; i < 3; i++)
            {
                float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z;
                float d = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
                float lo = i == 0 ? a.x : i == 1 ? a.y : a.z, hi = i == 0 ? b.x : i == 1 ? b.y : b.z;
                if (MathF.Abs(d) < 1e-8f) { if (o < lo || o > hi) return -1; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }

        internal static List<BoxCollider> All()
        {
            List<BoxCollider> all = new List<BoxCollider>();
            foreach (GameObject go in Engine.objects)
                if (go.active && go.GetComponent(typeof(BoxCollider)) is BoxCollider box) all.Add(box);
            return all;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody
        {
            get
            {
                for (Transform t = collider ? collider.transform : null; t != null; t = t.parent)
                    if (t.rigidbody) return t.rigidbody;
                return null;
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.MaxValue); }

        // The nearest box on the ray; a box that holds the ray's origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            Vector3 dir = direction.normalized;
            foreach (BoxCollider box in BoxCollider.All())
            {
                if (box.Holds(origin)) continue;
                float t = box.Enter(origin, dir);
                if (t < 0 || t > distance || (hit.collider && t >= hit.distance)) continue;
                hit.collider = box;
                hit.distance = t;
                hit.point = origin + dir * t;
            }
            return hit.collider;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        /// <summary>
        /// The position argument is ignored, so no torque arises. Unity's AddForceAtPosition also
        /// turns the body when the force is off its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { velocity += force / mass * Time.fixedDeltaTime; }

        // One fixed step: axis by axis, a move that would push the box into another collider is refused.
        internal void Step()
        {
            BoxCollider own = GetComponent(typeof(BoxCollider)) as BoxCollider;
            Vector3 step = velocity * Time.fixedDeltaTime;
            foreach (Vector3 axis in new[] { new Vector3(step.x, 0, 0), new Vector3(0, step.y, 0), new Vector3(0, 0, step.z) })
                if (own == null || !own.Overlaps(axis) || own.Overlaps(Vector3.zero)) transform.position += axis;
        }
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// The motion is applied with no collision test and nothing is returned, unlike Unity's
        /// Move, which stops at colliders and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion) { transform.position += motion; }
        public void SimpleMove(Vector3 speed) { transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                    if (go.GetComponent<Camera>()) return go.GetComponent<Camera>();
                return null;
            }
        }

        // A perspective ray from the camera's position through the screen pixel.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = MathF.Tan(fieldOfView * MathF.PI / 360f);
            float aspect = Screen.width / (float)Screen.height;
            Vector3 local = new Vector3((2 * position.x / Screen.width - 1) * tan * aspect, (2 * position.y / Screen.height - 1) * tan, 1);
            // The ray starts at the camera's position, while Unity starts it on the near clip
            // plane.
            return new Ray(transform.position, transform.TransformDirection(local));
        }
    }
}
