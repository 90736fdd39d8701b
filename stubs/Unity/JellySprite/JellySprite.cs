// Stand-in for the Jelly Sprites asset (JellySprite), written here from the game's callers: a soft body reduced to
// one central point with a Rigidbody2D. Like the asset, it passes its collisions on to its object as
// OnJellyCollisionEnter2D.
using UnityEngine;

public class JellySprite : MonoBehaviour
{
    public class ReferencePoint
    {
        public Rigidbody2D Body2D;
    }

    public class JellyCollision2D
    {
        public Collision2D Collision2D;
    }

    private ReferencePoint _centralPoint;

    public ReferencePoint CentralPoint
    {
        get
        {
            if (_centralPoint == null)
            {
                _centralPoint = new ReferencePoint { Body2D = GetComponent<Rigidbody2D>() ?? gameObject.AddComponent<Rigidbody2D>() };
            }
            return _centralPoint;
        }
    }

    public void AddForce(Vector2 force) => CentralPoint.Body2D.AddForce(force);

    public void SetFlipHorizontal(bool flip) { }

    // Teleports the body; with resetVelocity it also stops.
    public void SetPosition(Vector3 position, bool resetVelocity)
    {
        transform.position = position;
        if (resetVelocity)
        {
            CentralPoint.Body2D.velocity = Vector2.zero;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        SendMessage("OnJellyCollisionEnter2D", new JellyCollision2D { Collision2D = collision });
    }
}
