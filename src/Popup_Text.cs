/*
 * Text-only popup content: Setup registers the child Text as Text1 and, only when present, the
 * child Text2 as Text2.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class Popup_Text : PopupFront
{

  
  
  
  ////////////
  internal override void Setup( Transform parent)
  {
    base.Setup( parent);

    this.texts.Add( PopupContentType.Text1, this.transform.Find( "Text").GetComponent<TextMeshPro>());

    if (this.transform.Find( "Text2") != null) {  
      this.texts.Add( PopupContentType.Text2, this.transform.Find( "Text2").GetComponent<TextMeshPro>());
    }
  }
}
