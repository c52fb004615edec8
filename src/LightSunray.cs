/*
 * Makes a sprite's transparency flicker. About once a second it picks a new alpha in [alphaMin,
 * alphaMax] and keeps the sprite's original RGB. The timer restarts at a random 0 to 0.5, so the
 * blend starts partway along and each cycle lasts 0.5 to 1 second.
 */
using UnityEngine;

public class LightSunray : MonoBehaviour
{
    [SerializeField]
    private float alphaMin;
    [SerializeField]
    private float alphaMax;

    SpriteRenderer sprite;
    Color originalColor;
    Color oldColor;
    Color newColor;
    float timer = 0.0f;

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        originalColor = sprite.color;
        oldColor = sprite.color;
        newColor = sprite.color;
    }


    void Update()
    {
        timer += Time.deltaTime;
        if ( timer >= 1.0f )
        {
            timer = Random.Range ( 0.0f, 0.5f );
            oldColor = newColor;
            newColor = originalColor;
            newColor.a = Random.Range ( alphaMin, alphaMax );
        }
        // The timer doubles as the blend factor. A restart at 0.3 shows the new color at 30
        // percent right away.
        sprite.color = Color.Lerp ( oldColor, newColor, timer );
    }
}
