/*
 * Resizes a popup's background sprite: Setup caches the SpriteRenderer of the child named
 * Background, and the two size setters then change one axis of it at a time.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class PopupFrame : MonoBehaviour
{

  private Transform transformBackground;
  private SpriteRenderer spriteBackground;


  ////////////
  internal void Setup( Transform parent)
  {
    this.transformBackground = this.transform.Find( "Background");
    this.spriteBackground = this.transformBackground.GetComponent<SpriteRenderer>();
  }
  ////////////
  internal void SetHeight( float height)
  {
    // Size changes show only when the renderer draws in Sliced or Tiled mode.
    this.spriteBackground.size = new Vector2( this.spriteBackground.size.x, height);
  }
  ////////////
  internal void SetWidth( float width)
  {
    this.spriteBackground.size = new Vector2( width, this.spriteBackground.size.y);
  }


}
