// Stand-in for Unity's Physics: raycasts against collider boxes and the floor y = 0, trigger messages, NavMeshAgent steps.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        private static HashSet<(Collider mover, Collider trigger)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// The nearest enabled non-trigger collider box or the floor plane y = 0 (from above) within maxDistance.
        /// Triggers are not hit, as with the project setting "Queries Hit Triggers" off; a box the ray starts in is not hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            bool found = false;
            // Unity has no such floor: its Raycast hits only colliders, while this stub also stops
            // rays at the plane y = 0 when they come from above.
            if (ray.origin.y > 0f && ray.direction.y < 0f)
            {
                float t = -ray.origin.y / ray.direction.y;
                if (t <= nearest)
                {
                    nearest = t;
                    found = true;
                    hitInfo.normal = Vector3.up;
                }
            }
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || c.isTrigger)
                {
                    continue;
                }
                // Each collider is tested as its world axis-aligned box, where Unity uses the
                // exact sphere, capsule or rotated box shape.
                Bounds box = c.bounds;
                float t;
                if (box.IntersectRay(ray, out t) && t <= nearest)
                {
                    nearest = t;
                    found = true;
                    hitInfo.collider = c;
                    hitInfo.normal = BoxNormal(box, ray.GetPoint(t));
                }
            }
            if (found)
            {
                hitInfo.distance = nearest;
                hitInfo.point = ray.GetPoint(nearest);
            }
            return found;
        }

        private static Vector3 BoxNormal(Bounds b, Vector3 p)
        {
            Vector3 d = p - b.center;
            float x = b.extents.x > 0f ? Mathf.Abs(d.x) / b.extents.x : 0f;
            float y = b.extents.y > 0f ? Mathf.Abs(d.y) / b.extents.y : 0f;
            float z = b.extents.z > 0f ? Mathf.Abs(d.z) / b.extents.z : 0f;
            if (x >= y && x >= z)
            {
                return new Vector3(Mathf.Sign(d.x), 0f, 0f);
            }
            return y >= z ? new Vector3(0f, Mathf.Sign(d.y), 0f) : new Vector3(0f, 0f, Mathf.Sign(d.z));
        }

        /// <summary>
        /// Once a frame: trigger enter/exit messages for colliders of objects with a CharacterController or Rigidbody
        /// whose boxes start or stop overlapping enabled triggers, then every enabled NavMeshAgent steps.
        /// As in Unity, a collider disabled, deactivated or destroyed inside a trigger gets no exit.
        /// </summary>
        internal static void StepFrame()
        {
            var movers = new List<(Collider c, Bounds b)>();
            var triggers = new List<(Collider c, Bounds b)>();
            // Only an enabled non-trigger collider on a CharacterController or under a Rigidbody
            // can be a mover here; Unity also reports a trigger that carries a Rigidbody touching
            // a static collider or another trigger.
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled)
                {
                    continue;
                }
                if (c.isTrigger)
                {
                    triggers.Add((c, c.bounds));
                }
                else if (c is CharacterController || c.attachedRigidbody != null)
                {
                    movers.Add((c, c.bounds));
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            foreach (var m in movers)
            {
                Rigidbody body = m.c.attachedRigidbody;
                foreach (var t in triggers)
                {
                    if (m.c.gameObject != t.c.gameObject && (body == null || body != t.c.attachedRigidbody) && m.b.Intersects(t.b))
                    {
                        now.Add((m.c, t.c));
                    }
                }
            }
            var exits = new List<(Collider, Collider)>();
            foreach (var pair in contacts)
            {
                if (!now.Contains(pair) && Live(pair.mover) && Live(pair.trigger) && pair.trigger.isTrigger)
                {
                    exits.Add(pair);
                }
            }
            var enters = new List<(Collider, Collider)>();
            foreach (var pair in now)
            {
                if (!contacts.Contains(pair))
                {
                    enters.Add(pair);
                }
            }
            contacts = now;
            // Unity also sends OnTriggerStay each frame during an overlap; this stub sends only
            // exit and enter.
            foreach (var pair in exits)
            {
                Send(pair.Item1, pair.Item2, "OnTriggerExit");
            }
            foreach (var pair in enters)
            {
                Send(pair.Item1, pair.Item2, "OnTriggerEnter");
            }
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                if (agent != null && agent.isActiveAndEnabled)
                {
                    agent.Step(Time.deltaTime);
                }
            }
        }

        private static bool Live(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        private static void Send(Collider mover, Collider trigger, string message)
        {
            if (mover == null || trigger == null)
            {
                return;
            }
            Rigidbody body = mover.attachedRigidbody;
            mover.gameObject.SendMessage(message, trigger, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.gameObject != mover.gameObject)
            {
                body.gameObject.SendMessage(message, trigger, SendMessageOptions.DontRequireReceiver);
            }
            if (trigger != null && mover != null)
            {
                trigger.gameObject.SendMessage(message, mover, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
