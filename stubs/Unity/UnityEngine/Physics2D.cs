// Stand-in for Unity's 2D physics (UnityEngine: Rigidbody2D, Collider2D, Collision2D), written here from the game's
// callers. Plain: no collision detection; a body moves by its velocity under gravity each fixed step, and contacts
// come from the host.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        public Vector2 velocity;

        // A force on a body of unit mass, over one fixed step.
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;

        internal void Step(float deltaTime)
        {
            velocity += gravity * deltaTime;
            transform.position += (Vector3)(velocity * deltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }
}
