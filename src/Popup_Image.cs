/*
 * Single-image popup content: Setup registers the child named Image as the Image1 slot.
 */
using UnityEngine;
using UnityEngine.Events;

public class Popup_Image : PopupFront
{

  
  
  
  ////////////
  internal override void Setup( Transform parent)
  {
    base.Setup( parent);

    this.images.Add( PopupContentType.Image1, this.transform.Find( "Image").GetComponent<SpriteRenderer>());
  }
}
