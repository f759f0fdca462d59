// Stand-in for UnityEngine.Ray, RaycastHit, Physics, Collider, BoxCollider and Rigidbody (Unity engine is not part of
// this project): physics is not simulated; colliders and bodies hold the values the scripts set, and a raycast hits
// nothing.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 mOrigin, mDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            mOrigin = origin;
            mDirection = direction.normalized;
        }

        public Vector3 origin { get { return mOrigin; } }
        public Vector3 direction { get { return mDirection; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; private set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        // No physics world here: nothing is hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class Collider : Component
    {
        bool mEnabled = true;

        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
    }

    public class BoxCollider : Collider
    {
        Vector3 mSize = Vector3.one;

        public Vector3 center { get; set; }
        public Vector3 size { get { return mSize; } set { mSize = value; } }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation { get; set; }
    }
}
