// Stand-in for the engine's 2D physics components: nothing collides or moves, they hold their values.
namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; }
    }

    public class Rigidbody2D : Component
    {
        /// <summary>No physics runs: the body keeps its place.</summary>
        public void AddForce(Vector2 force) { }
    }
}
