// Stand-in for the Unity engine, not the engine: plain physics over axis-aligned boxes. Rigidbodies
// fall, move by their velocity and are pushed out of solid boxes; contacts and trigger overlaps send
// their messages to both sides.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public enum RigidbodyConstraints { None, FreezeRotation = 112 }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }

        internal abstract void Box(out Vector3 min, out Vector3 max);
    }

    /// <summary>An axis-aligned box from the object's world position and scale; rotation is ignored.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(s, center);
            Vector3 half = Vector3.Scale(s, size) / 2;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            min = c - half;
            max = c + half;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        /// <summary>
        /// Constraints are stored, but the step below never reads them; Unity uses them to freeze
        /// motion.
        /// </summary>
        public RigidbodyConstraints constraints;
        internal HashSet<Collider> contacts = new HashSet<Collider>(), triggers = new HashSet<Collider>();

        /// <summary>
        /// The force is taken as mass 1 and added to the velocity at once; Unity divides by the
        /// body's mass and applies it on the next physics step.
        /// </summary>
        public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z) * Time.deltaTime;

        /// <summary>An impulse away from a point the upwards modifier below the explosion, fading to nothing at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 d = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float distance = d.magnitude;
            if (distance > explosionRadius) return;
            // The ForceMode is ignored and mass is taken as 1; Unity divides an impulse by the
            // body's mass.
            velocity += d.normalized * explosionForce * (1 - distance / explosionRadius);
        }
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// A read-only field here, whereas Unity's Physics.gravity is a settable property.
        /// </summary>
        public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        static Collider[] Colliders() => Engine.objects
            .Where(o => !o.destroyed && o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<Collider>()).ToArray();

        /// <summary>One fixed step for every rigidbody, with its contact and trigger messages.</summary>
        internal static void Step()
        {
            var all = Colliders().Select(c =>
            {
                c.Box(out Vector3 min, out Vector3 max);
                return (collider: c, body: c.attachedRigidbody, min, max);
            }).ToArray();
            foreach (Rigidbody body in all.Select(c => c.body).Where(r => r != null).Distinct().ToArray())
            {
                if (body.gameObject.destroyed || !body.gameObject.activeInHierarchy) continue;
                if (body.useGravity) body.velocity += gravity * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
                Collider[] own = all.Where(c => c.body == body).Select(c => c.collider).ToArray();
                var contacts = new HashSet<Collider>();
                var triggers = new HashSet<Collider>();
                foreach (var (other, otherBody, min, max) in all)
                {
                    if (otherBody == body) continue;
                    Vector3 bmin = min, bmax = max;
                    if (otherBody != null) other.Box(out bmin, out bmax);
                    foreach (Collider mine in own)
                    {
                        mine.Box(out Vector3 amin, out Vector3 amax);
                        float overlap = Overlap(amin, amax, bmin, bmax);
                        if (other.isTrigger || mine.isTrigger)
                        {
                            if (overlap > 0) triggers.Add(other);
                        }
                        else if (overlap > -1e-3f)
                        {
                            if (overlap > 0) PushOut(body, amin, amax, bmin, bmax);
                            contacts.Add(other);
                        }
                    }
                }
                Collider first = own[0];
                // Only enter messages go out for contacts; this stub never sends OnCollisionStay,
                // OnCollisionExit or OnTriggerStay, which Unity does.
                foreach (Collider other in contacts.Except(body.contacts))
                {
                    Notify(body.gameObject, "OnCollisionEnter", new Collision { gameObject = other.gameObject, transform = other.attachedRigidbody?.transform ?? other.transform });
                    Notify(other.gameObject, "OnCollisionEnter", new Collision { gameObject = body.gameObject, transform = body.transform });
                }
                foreach (Collider other in triggers.Except(body.triggers))
                {
                    Notify(body.gameObject, "OnTriggerEnter", other);
                    Notify(other.gameObject, "OnTriggerEnter", first);
                }
                foreach (Collider other in body.triggers.Except(triggers).Where(c => !c.gameObject.destroyed))
                {
                    Notify(body.gameObject, "OnTriggerExit", other);
                    Notify(other.gameObject, "OnTriggerExit", first);
                }
                body.contacts = contacts;
                body.triggers = triggers;
            }
        }

        static void Notify(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToArray())
                if (Engine.Runs(b)) Engine.Send(b, message, argument);
        }

        /// <summary>The smallest overlap of two boxes over the three axes; 0 or less when apart.</summary>
        static float Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            float least = float.MaxValue;
            for (int i = 0; i < 3; i++) least = Math.Min(least, Math.Min(amax[i] - bmin[i], bmax[i] - amin[i]));
            return least;
        }

        /// <summary>Moves the body out of the solid box along the axis of least overlap and stops it on that axis.</summary>
        static void PushOut(Rigidbody body, Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            int axis = 0;
            float least = float.MaxValue, shift = 0;
            for (int i = 0; i < 3; i++)
            {
                float up = bmax[i] - amin[i], down = amax[i] - bmin[i];
                if (Math.Min(up, down) < least)
                {
                    axis = i;
                    least = Math.Min(up, down);
                    shift = up < down ? up : -down;
                }
            }
            Vector3 move = Vector3.zero, v = body.velocity;
            move[axis] = shift;
            body.transform.position += move;
            if (v[axis] * shift < 0) v[axis] = 0;
            body.velocity = v;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);

        /// <summary>The nearest box the ray enters within the distance, triggers included; boxes holding the origin are skipped.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction.normalized;
            float nearest = maxDistance;
            foreach (Collider c in Colliders())
            {
                c.Box(out Vector3 min, out Vector3 max);
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(direction[i]) < 1e-6f)
                    {
                        if (origin[i] <= min[i] || origin[i] >= max[i]) exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter < 0 || enter > exit || enter > nearest) continue;
                nearest = enter;
                hitInfo = new RaycastHit { transform = c.attachedRigidbody?.transform ?? c.transform, collider = c };
            }
            return hitInfo.collider != null;
        }

        /// <summary>The colliders whose box comes within the radius of the position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) => Colliders().Where(c =>
        {
            c.Box(out Vector3 min, out Vector3 max);
            Vector3 nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
            return Vector3.Distance(nearest, position) <= radius;
        }).ToArray();
    }
}
