/*
 * Moves a background sprite sideways by a fixed amount each frame and removes it once it has
 * drifted past the left border. Setup stores the speed and start height, then shifts the position
 * by up to xRandom and yRandom, picks a random sprite from the pool and derives the draw order
 * from the height.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    public float minBorder;
    public float maxBorder;
    public float spriteWidth;
    public float yRandom;
    public float xRandom;

    [SerializeField] private Sprite[] spritePool;
    private float speed;
    private float startY;
    protected SpriteRenderer sprite;

    internal virtual void Setup(float speed)
    {
        this.speed = speed;
        sprite = GetComponent<SpriteRenderer>();
        startY = transform.position.y;

        Reset();
    }

    void Update()
    {
        // The step is applied per frame and is not scaled by Time.deltaTime, so the speed in world
        // units per second changes with the frame rate.
        transform.position += new Vector3(speed, 0, 0);

        // Only leftward-moving sprites are removed. They travel a further spriteWidth past
        // minBorder before being destroyed.
        if(speed < 0 && transform.position.x < minBorder - spriteWidth)
        {
            Destroy(gameObject);
        }
    }

    private void Reset()
    {
        transform.position = new Vector3(transform.position.x + Random.Range(-xRandom, xRandom), startY + Random.Range(-yRandom, yRandom), transform.position.z);
        // Lower sprites draw in front: y = 0.25 gives order 750 and y = -0.5 gives 1500. The int
        // cast drops fractions toward zero.
        sprite.sortingOrder = 1000 - (int)(transform.position.y * 1000);

        // The int overload of Random.Range excludes its upper bound, so any pool index from 0 to
        // Length - 1 can be picked.
        sprite.sprite = spritePool[Random.Range(0, spritePool.Length)];
    }
}
