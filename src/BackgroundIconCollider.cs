/*
 * Passes hits from fader and hider trigger zones to the owning BackgroundIcon. After each reaction
 * it destroys its own BoxCollider2D, so an icon reacts only once.
 */
using UnityEngine;

public class BackgroundIconCollider : MonoBehaviour
{
    private bool isBig;
    private BackgroundIcon backgroundIcon;

    /// <summary>
    /// Any BackgroundColoring on this object receives the sprite list; without that component the
    /// sprites are ignored.
    /// </summary>
    internal void Setup(bool isBig, BackgroundIcon backgroundIcon, SpriteRenderer[] sprites)
    {
        this.isBig = isBig;
        this.backgroundIcon = backgroundIcon;

        BackgroundColoring backgroundColoring = GetComponent<BackgroundColoring>();
        if(backgroundColoring != null)
        {
            backgroundColoring.Sprites = sprites;
        }
    }

    private void OnTriggerEnter2D(Collider2D collider) 
    {
        // Only big icons fade. A big icon entering a hider falls through to the hide branch, and a
        // small icon ignores faders.
        if(isBig && collider.tag == "BackgroundFader")
        {
            backgroundIcon.FadeOut();
            Destroy(GetComponent<BoxCollider2D>());
        }
        else if(collider.tag == "BackgroundHider")
        {
            backgroundIcon.Hide();
            Destroy(GetComponent<BoxCollider2D>());
        }
    }
}
