/*
 * Shows and hides a popup built from a frame, a main front and optional secondary, title and cost
 * fronts. Setup or SetupPremade parents the popup and starts it hidden, and the Add methods attach
 * parts. SetActive scales the popup in or out with a DOTween tween, finishing any running tween
 * first. The remaining setters pass size, position, cost and title on to the parts, skipping a
 * missing frame position, cost row or title front.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using TMPro;
using DG.Tweening;

public class Popup : MonoBehaviour
{

  /// <summary>
  /// Height above the parent used by Setup; SetupPremade uses the serialized displaceY instead, so
  /// the two setup paths can place the popup at different heights.
  /// </summary>
  private float positionDisplaceY = 1.5f;
  [SerializeField] private float displaceY = 1.5f;

  [SerializeField] protected PopupFrame frame = default;
  [SerializeField] protected PopupFront front = default;
  /// <summary>
  /// Optional cost row; every use checks it for null, and SetActive shows or hides it at once
  /// without the scale animation.
  /// </summary>
  [SerializeField] protected Popup_Cost frontCost = default;
  protected PopupFront frontSecondary;
  protected PopupFront frontTitle;
  public PopupFront Front { get { return front; } }
  public PopupFront FrontSecondary { get { return frontSecondary; } }
  public PopupFront FrontTitle { get { return frontTitle; } } 

  /// <summary>
  /// Last state passed to SetActive; hiding plays the shrink animation only when this was true, so
  /// hiding an already hidden popup just deactivates it.
  /// </summary>
  private bool isActive;
  /// <summary>
  /// Running scale tween, kept so the next SetActive call can finish it before starting another.
  /// </summary>
  private Tweener tweener;


  ////////////
  internal void Setup( Transform parent, bool onlyDeactivate = false)
  {
    // With onlyDeactivate the popup keeps its current parent and position and is only hidden.
    if (!onlyDeactivate) {
      this.transform.SetParent( parent);
      this.transform.localPosition = new Vector3( 0, positionDisplaceY, 0);
    }

    // Starts hidden without the shrink tween; front must already be assigned, since SetActive
    // calls its OnHide.
    SetActive( false, true);
  }
////////////
  internal void SetupPremade( Transform tileTransform)
  {
    // Front and frame are both dereferenced here, so they must already be assigned.
    this.front.Setup( this.transform);
    this.frame.Setup( this.transform);
    this.transform.SetParent( tileTransform);
    this.transform.localPosition = new Vector3( 0, this.displaceY, 0);

    // A null parent leaves the cost row where it sits in the hierarchy.
    if (this.frontCost != null) { this.frontCost.Setup( null); }
    this.SetActive( false, true);
  }
////////////
  internal void AddFrame( PopupFrame frame)
  {
    this.frame = frame;

    if (frame != null) {
      frame.Setup( this.transform);
    }
  }
////////////
  internal void AddFront( PopupFront front)
  {
    this.front = front;
  }
////////////
  internal void AddFrontSecondary( PopupFront front)
  {
    this.frontSecondary = front;
  }
////////////
  internal void AddFrontTitle( PopupFront front)
  {
    this.frontTitle = front;
  }
////////////
  internal void AddFrontCost( Popup_Cost cost)
  {
    this.frontCost = cost;

    if (this.frontCost != null) {
      this.frontCost.Setup( null);
    }
  }
///////////
  internal virtual void SetActive( bool active, bool skipJuice = false)
  {
    if (this.frontCost != null) { this.frontCost.gameObject.SetActive( active); }

    // Finishing the previous tween first stops a show and a hide animation from driving the scale
    // at the same time.
    if (this.tweener != null) {
      this.tweener.Complete();
      this.tweener = null;
    }

    if (active) {
      this.gameObject.SetActive( active);
      this.front.OnShow();

      if (!skipJuice) {
        // Example: scale starts at 0 and grows to 1 over 0.25 seconds, overshooting slightly with
        // OutBack.
        this.gameObject.transform.localScale = Vector3.zero;
        this.tweener = this.gameObject.transform.DOScale( 1, 0.25f).SetEase( Ease.OutBack);
      }
      else { this.gameObject.transform.localScale = Vector3.one; }
    }
    else {
      this.front.OnHide();

      // The object stays active through the 0.2 second shrink and is deactivated by
      // DisableGameObject when the tween completes; otherwise it is deactivated at once.
      if (!skipJuice && this.isActive) {
        this.gameObject.transform.localScale = Vector3.one;
        this.tweener = this.gameObject.transform.DOScale( 0, 0.20f).SetEase( Ease.InBack).OnComplete( this.DisableGameObject);
      }
      else { this.gameObject.SetActive( active); }
    }

    this.isActive = active;
  }
  //////////
  private void DisableGameObject() {
    this.gameObject.SetActive( false);
  }
  //////////
  internal void SetFrameHeight( float height)
  {
    // Requires a non-null frame, unlike SetPositionFrame, which skips a missing one.
    this.frame.SetHeight( height);
  }
  //////////
  internal void SetFrameWidth( float width)
  {
    this.frame.SetWidth( width);
  }
  //////////
  internal void SetPosition( Vector2 position)
  {
    // Z is always reset to 0.
    this.transform.localPosition = new Vector3( position.x, position.y, 0);
  }
  //////////
  internal void SetPositionFrame( Vector2 position)
  {
    if (this.frame != null) {
      this.frame.transform.localPosition = position;
    }
  }
  ////////
  internal void SetPositionFrontCost( Vector2 position)
  {
    if (this.frontCost != null) {
      this.frontCost.transform.localPosition = position;
    }
  }
  ////////
  internal void SetCost( Cost cost)
  {
    if (this.frontCost != null) {
      this.frontCost.SetCost( cost);
    }
  }
    //////////
    internal void SetTitle(string title)
    {
        if(this.frontTitle != null)
        {
            // The title goes into the title front's Text1 slot; nothing happens when no title
            // front was added or it has no Text1.
            this.frontTitle.SetContent(PopupFront.PopupContentType.Text1, title);
        }
    }
}
