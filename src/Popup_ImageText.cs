/*
 * Image and text popup content: Setup registers the children Image and Text as Image1 and Text1,
 * which must exist, then Image2, Text2, Image3 and Text3 only when those children are present.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class Popup_ImageText : PopupFront
{

  
  
  
  ////////////
  internal override void Setup( Transform parent)
  {
    base.Setup( parent);

    this.images.Add( PopupContentType.Image1, this.transform.Find( "Image").GetComponent<SpriteRenderer>());
    this.texts.Add( PopupContentType.Text1, this.transform.Find( "Text").GetComponent<TextMeshPro>());

    // Slots left unregistered are ignored by the base setters, so this script serves prefabs with
    // or without these extra children.
    if (this.transform.Find( "Image2") != null) {  
      this.images.Add( PopupContentType.Image2, this.transform.Find( "Image2").GetComponent<SpriteRenderer>());
    }

    if (this.transform.Find( "Text2") != null) {  
      this.texts.Add( PopupContentType.Text2, this.transform.Find( "Text2").GetComponent<TextMeshPro>());
    }

    if (this.transform.Find( "Image3") != null) {
      this.images.Add( PopupContentType.Image3, this.transform.Find( "Image3").GetComponent<SpriteRenderer>());
    }

    if (this.transform.Find( "Text3") != null) {  
      this.texts.Add( PopupContentType.Text3, this.transform.Find( "Text3").GetComponent<TextMeshPro>());
    }
  }
}
