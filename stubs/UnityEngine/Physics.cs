// Stand-in for Unity's physics: plain holders; nothing is simulated and no ray hits anything.
namespace UnityEngine
{
    public enum ForceMode { Force = 0 }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;

        public void AddForce(Vector3 force) { }
        public void AddForce(Vector3 force, ForceMode mode) { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    // Nothing collides: no Collision is ever made.
    public class Collision
    {
        public Transform transform { get { return null; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; }
        public Vector3 point { get; }
    }

    public sealed class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
    }
}
