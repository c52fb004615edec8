/*
 * Drives a projectile that homes on an enemy. Setup records the enemy and its current position,
 * sets the sprite's sorting order and hides the sprite. Each frame Update counts down the launch
 * delay, then moves the projectile toward the target, re-aims it, and follows the enemy while it
 * still exists. Within 0.1 units of the target point, Hit applies damage and destroys the
 * projectile.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    [SerializeField]
    private float delay = 0.0f;
    [SerializeField]
    private float spriteRotationDisplace = 0.0f;
    [SerializeField]
    private float speed;
    [SerializeField]
    private SpriteRenderer sprite = null;

    private Enemy target;
    private Vector3 targetPosition;
    private int damage;
    
    internal void Setup( int damage, Enemy target, int iconSortingOrder )
    {
        this.target = target;
        // Cached so flight can go on toward the last known spot if the enemy is destroyed
        // mid-flight.
        this.targetPosition = target.transform.position;
        this.damage = damage;
        sprite.sortingOrder = iconSortingOrder;
        sprite.enabled = false;
        Rotate();
    }

    private void Hit()
    {
        // Unity's null check is also true for a destroyed enemy, so a target that died first takes
        // no damage.
        if ( target != null )
        {
            if ( !target.InCombat )
            {
                target.TakeDamage( damage );
            }
        }
        // Runs whether or not damage was dealt, so every projectile ends once it reaches its
        // point.
        Destroy ( gameObject );
    }

    private void Update()
    {
        delay -= Time.deltaTime;

        if ( delay <= 0.0f )
        {
            sprite.enabled = true;
            float step = speed * Time.deltaTime;
            // MoveTowards never overshoots, so at speed 10 and 0.02 s per frame the projectile
            // covers at most 0.2 units that frame.
            transform.position = Vector3.MoveTowards( transform.position, targetPosition, step );
            Rotate();

            if ( target != null )
            {
                targetPosition = target.transform.position;
            }

            if (( transform.position - targetPosition ).magnitude <= 0.1f )
            {
                Hit();
            }
        }
    }

    private void Rotate()
    {
        Vector3 direction = (targetPosition - transform.position);
        // Atan2 gives the heading in radians from +X. A direction of (0, 1) gives 90 degrees, plus
        // the displacement, as a rotation about Z.
        Quaternion rotation = Quaternion.AngleAxis( Mathf.Atan2( direction.y, direction.x ) * Mathf.Rad2Deg  + spriteRotationDisplace, Vector3.forward ); ;
        transform.rotation = rotation;
    }
}
