using UnityEngine;

namespace Menu
{
    public class RepeatingBackground : MonoBehaviour
    {
        [SerializeField] private Vector2 force;

        private BoxCollider2D groundCollider;
        private float groundHorizontalLength;

        private void Awake()
        {
            // Get the collider
            groundCollider = GetComponent<BoxCollider2D>();
            // Horizontal bounds
            groundHorizontalLength = groundCollider.size.x;

            // A single push at Awake; the rigidbody carries the motion after that.
            GetComponent<Rigidbody2D>().AddForce(force);
        }

        private void Update()
        {
            // Checks if we've moved past the end of the level, only x-axis, and then triggers a reposition
            if (transform.position.x < -groundHorizontalLength)
            {
                RepositionBackground();
            }
        }

        private void RepositionBackground()
        {
            // The jump is two widths, for two copies placed side by side. With width 20, x = -20.1
            // moves to 19.9.
            Vector2 groundOffset = new Vector2(groundHorizontalLength * 2f, 0);
            transform.position = (Vector2)transform.position + groundOffset;
        }
    }
}
