/*
 * Shows a row of resource costs: each of nine resources gets an icon and a text, found by child
 * name in Setup and paired in a fixed order. SetCost writes every amount, makes icons and texts
 * transparent for amounts that are not positive, then AlignCostIcons centres the non-zero entries
 * in a row. Setup must run before SetCost, or the list is empty and no text changes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class Popup_Cost : PopupFront {

  /// <summary>
  /// Ties one resource to its text and icon and keeps the last amount shown, which AlignCostIcons
  /// reads.
  /// </summary>
  class CostPair {

    public TextMeshPro Text;
    public SpriteRenderer Image;
    public Enums.Resource Type;
    public int Value;

    public CostPair( TextMeshPro text, SpriteRenderer image, Enums.Resource type) {
      this.Value = 0;
      this.Text = text;
      this.Image = image;
      this.Type = type;
    }
  }

  private List<CostPair> listCost = new List<CostPair>();
  
  
  
  ////////////
  internal override void Setup( Transform parent)
  {
    base.Setup( parent);

    // Each child must exist: Find returns null for a missing name and GetComponent on it then
    // fails, stopping Setup.
    this.texts.Add( PopupContentType.Text1, this.transform.Find( "TextCostWood").GetComponent<TextMeshPro>());
    this.texts.Add( PopupContentType.Text2, this.transform.Find( "TextCostStone").GetComponent<TextMeshPro>());
    this.texts.Add( PopupContentType.Text3, this.transform.Find( "TextCostCopper").GetComponent<TextMeshPro>());
    this.texts.Add( PopupContentType.Text4, this.transform.Find( "TextCostIron").GetComponent<TextMeshPro>());
    this.texts.Add( PopupContentType.Text5, this.transform.Find( "TextCostLeather").GetComponent<TextMeshPro>());
    this.texts.Add( PopupContentType.Text6, this.transform.Find( "TextCostTin").GetComponent<TextMeshPro>());
    this.texts.Add( PopupContentType.Text7, this.transform.Find( "TextCostBronze").GetComponent<TextMeshPro>());
    this.texts.Add( PopupContentType.Text8, this.transform.Find( "TextCostCoal").GetComponent<TextMeshPro>());
    this.texts.Add( PopupContentType.Text9, this.transform.Find( "TextCostSteel").GetComponent<TextMeshPro>());

    this.images.Add( PopupContentType.Image1, this.transform.Find( "ImageWood").GetComponent<SpriteRenderer>());
    this.images.Add( PopupContentType.Image2, this.transform.Find( "ImageStone").GetComponent<SpriteRenderer>());
    this.images.Add( PopupContentType.Image3, this.transform.Find( "ImageCopper").GetComponent<SpriteRenderer>());
    this.images.Add( PopupContentType.Image4, this.transform.Find( "ImageIron").GetComponent<SpriteRenderer>());
    this.images.Add( PopupContentType.Image5, this.transform.Find( "ImageLeather").GetComponent<SpriteRenderer>());
    this.images.Add( PopupContentType.Image6, this.transform.Find( "ImageTin").GetComponent<SpriteRenderer>());
    this.images.Add( PopupContentType.Image7, this.transform.Find( "ImageBronze").GetComponent<SpriteRenderer>());
    this.images.Add( PopupContentType.Image8, this.transform.Find( "ImageCoal").GetComponent<SpriteRenderer>());
    this.images.Add( PopupContentType.Image9, this.transform.Find( "ImageSteel").GetComponent<SpriteRenderer>());

    // List order sets the left-to-right order of the icons in AlignCostIcons.
    this.listCost = new List<CostPair> {
      new CostPair( this.texts[PopupContentType.Text1], this.images[PopupContentType.Image1], Enums.Resource.Wood),
      new CostPair( this.texts[PopupContentType.Text2], this.images[PopupContentType.Image2], Enums.Resource.Stone),
      new CostPair( this.texts[PopupContentType.Text3], this.images[PopupContentType.Image3], Enums.Resource.Copper),
      new CostPair( this.texts[PopupContentType.Text4], this.images[PopupContentType.Image4], Enums.Resource.Iron),
      new CostPair( this.texts[PopupContentType.Text5], this.images[PopupContentType.Image5], Enums.Resource.Leather),
      new CostPair( this.texts[PopupContentType.Text6], this.images[PopupContentType.Image6], Enums.Resource.Tin),
      new CostPair( this.texts[PopupContentType.Text7], this.images[PopupContentType.Image7], Enums.Resource.Bronze),
      new CostPair( this.texts[PopupContentType.Text8], this.images[PopupContentType.Image8], Enums.Resource.Coal),
      new CostPair( this.texts[PopupContentType.Text9], this.images[PopupContentType.Image9], Enums.Resource.Steel)
    };
  }
  ////////////
  internal void SetCost( Cost cost)
  {
    for (var i = 0; i < this.listCost.Count; i++) {
      this.listCost[i].Value = cost.GetValue( this.listCost[i].Type);
      // Example: an amount of 3 shows as -3; an amount of 0 shows -0 but is made transparent
      // below.
      this.listCost[i].Text.text = "-" + this.listCost[i].Value;
      // Made transparent rather than disabled, so the slot reappears on the next SetCost with a
      // positive amount.
      this.listCost[i].Image.color = this.listCost[i].Value > 0 ? Color.white : Color.clear;
      this.listCost[i].Text.color = this.listCost[i].Value > 0 ? Color.white : Color.clear;
    }

    this.AlignCostIcons( cost);
  }
  //////////
  private void AlignCostIcons( Cost cost)
  {
    var distance = 0.7f;
    // Example: with 3 costs and spacing 0.7, firstX is -(2 / 2) * 0.7 = -0.7, so icons land at
    // -0.7, 0 and 0.7, centred on the popup. The row is centred when GetNumberOfCosts equals the
    // number of non-zero entries.
    var firstX = -((cost.GetNumberOfCosts() - 1) / 2f) * distance;
    var start = new Vector3( firstX, 0, 0);

    foreach (var c in this.listCost) {
      // Zero entries are skipped and keep their old positions, so they leave no gap in the row.
      if (c.Value != 0) { 
        c.Image.transform.localPosition = start;
        // Each amount sits 0.4 units below its icon.
        c.Text.transform.localPosition = start + new Vector3( 0, -0.4f, 0);
        start.x += distance;
      }
    }
  }
}
