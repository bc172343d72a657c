// Stand-in for the game engine's 2D physics: Rigidbody2D moved each frame under gravity and drag,
// circle and box colliders held as values, and a point-hit Raycast. No collision solver: contacts are
// reported by the host (Host.Touch).
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    public enum ForceMode2D { Force = 0 }

    public class Rigidbody2D : Component
    {
        public static readonly Vector2 Gravity = new Vector2(0, -9.81f);

        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float drag;
        public float mass = 1;
        public bool isKinematic;
        public bool simulated = true;
        public RigidbodyConstraints2D constraints;

        /// <summary>The z angle of the body, in degrees (the transform's).</summary>
        public float rotation
        {
            get => transform.localEulerAngles.z;
            set { var e = transform.localEulerAngles; transform.localEulerAngles = new Vector3(e.x, e.y, value); }
        }

        /// <summary>Adds force / mass to the velocity (the game's forces are one-off pushes).</summary>
        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic) return;
            velocity += force / (mass > 0 ? mass : 1);
        }

        internal void Step(float dt)
        {
            if (!simulated || dt <= 0) return;
            if (!isKinematic)
            {
                velocity += Gravity * gravityScale * dt;
                velocity *= 1f / (1f + drag * dt);
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0;
            Vector3 p = transform.position;
            p.x += velocity.x * dt;
            p.y += velocity.y * dt;
            transform.position = p;
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) == 0 && angularVelocity != 0)
                rotation += angularVelocity * dt;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual bool Holds(Vector2 point) => false;
        internal Vector2 Center => (Vector2)transform.position + offset;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool Holds(Vector2 point) => (point - Center).sqrMagnitude <= radius * radius;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override bool Holds(Vector2 point)
        {
            Vector2 d = point - Center;
            return Math.Abs(d.x) <= size.x / 2 && Math.Abs(d.y) <= size.y / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>The first active, enabled collider on a masked layer whose shape holds <paramref name="origin"/>.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            foreach (var go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.comps)
                    if (c is Collider2D col && !col.destroyed && col.enabled && col.Holds(origin))
                        return new RaycastHit2D { collider = col };
            }
            return default;
        }
    }
}
