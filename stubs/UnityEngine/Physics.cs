// Stand-in for UnityEngine's physics (Physics, Ray, RaycastHit, colliders, Rigidbody): held values; rays hit nothing.
namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>
        /// Always misses in this stub, unlike Unity, which tests colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            return false;
        }
    }

    public struct Ray { }

    public struct RaycastHit
    {
        public Collider collider => null;
    }

    public class Collider : Behaviour { }
    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }
    public sealed class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }
}
