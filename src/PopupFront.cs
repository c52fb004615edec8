/*
 * Base for popup contents: it maps PopupContentType slots to sprite renderers and text meshes that
 * subclasses register in Setup, and its setters change a slot by its type. Setup must run before
 * any setter, as it creates both dictionaries; calling it again discards earlier registrations.
 * Setters quietly ignore a type with nothing registered. The empty virtual hooks let subclasses
 * react to item, tile, show and hide events; Popup calls OnShow and OnHide from SetActive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class PopupFront : MonoBehaviour
{

  public enum PopupContentType
  {
    Image1,
    Image2,
    Image3,
    Image4,
    Image5,
    Image6,
    Image7,
    Image8,
    Image9,
    Image10,
    Text1,
    Text2,
    Text3,
    Text4,
    Text5,
    Text6,
    Text7,
    Text8,
    Text9,
    Text10
  }

  protected Dictionary<PopupContentType, SpriteRenderer> images;
  protected Dictionary<PopupContentType, TextMeshPro> texts;


  ////////////
  internal virtual void Setup( Transform parent)
  {
    // A null parent keeps the current parent.
    if (parent != null) {
      this.transform.SetParent( parent);
    }

    this.texts = new Dictionary<PopupContentType, TextMeshPro>();
    this.images = new Dictionary<PopupContentType, SpriteRenderer>();
  }
  ////////////
  internal virtual void SetContent( PopupContentType type, string text)
  {
    if (this.texts.ContainsKey( type)) { this.texts[type].text = text; }
  }
  ///////////
  internal void SetContent( PopupContentType type, int value)
  {
    if (this.texts.ContainsKey( type)) { this.texts[type].text = value.ToString();  }
  }
  ////////////
  internal virtual void SetContent( PopupContentType type, Sprite sprite)
  {
    if (this.images.ContainsKey( type)) { this.images[type].sprite = sprite; }
  }
  //////////// 
  internal virtual void SetColor( PopupContentType type, Color color) 
  {
    if (this.texts.ContainsKey( type)) { this.texts[type].color = color; }
  }
  ///////////
  internal virtual void SetRotation( PopupContentType type, float rotation)
  {
    if (this.images.ContainsKey( type)) { 
      // This rotates about z by the given angle in degrees.
      this.images[type].transform.localRotation = Quaternion.Euler( 0, 0, rotation);
    }
  }
  ////////////
  internal virtual void UpdateItem( Item item) { }
  ////////////
  internal virtual void SetTile( Tile tile) { }
  ////////////
  internal void SetPosition( Vector2 position)
  {
    this.transform.localPosition = position;
  }
  ////////////
  internal void SetContentPosition( PopupContentType type, Vector2 position)
  {
    // Images are checked before texts, so a type registered in both only moves the image.
    if (this.images.ContainsKey( type)) { this.images[type].transform.localPosition = position; }
    else if (this.texts.ContainsKey( type)) { this.texts[type].transform.localPosition = position; }
  }
  ///////////
  internal void SetFontSize( PopupContentType type, float size)
  {
    if (this.texts.ContainsKey( type)) { this.texts[type].fontSize = size; }
  }
  ///////////
  internal void SetFontWidth( PopupContentType type, float size)
  {
    // Changes the text box width only, keeping its height; SetFontHeight does the reverse.
    if (this.texts.ContainsKey( type)) { this.texts[type].rectTransform.sizeDelta = new Vector2( size, this.texts[type].rectTransform.sizeDelta.y); }
  }
  ///////////
  internal void SetFontHeight( PopupContentType type, float size)
  {
    if (this.texts.ContainsKey( type)) { this.texts[type].rectTransform.sizeDelta = new Vector2( this.texts[type].rectTransform.sizeDelta.x, size); }
  }
  //////////
  internal void SetEnabled( PopupContentType type, bool enabled)
  {
    // Texts are checked first here, the reverse order of SetContentPosition.
    if (this.texts.ContainsKey( type)) { this.texts[type].enabled = enabled; }
    else if (this.images.ContainsKey( type)) { this.images[type].enabled = enabled; }
  }
  ///////////
  internal virtual void OnHide() { }
  ///////////
  internal virtual void OnShow() { }
}
