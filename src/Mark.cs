/*
 * Shows a marker on a ground cell. Awake records the marker's default sprite and scale. Setup
 * registers the marker as the ground's Mark and grows it from zero scale. Exclamation briefly
 * switches to an alert sprite, hops and tints red, then returns to normal. StartFadeOut shrinks
 * the marker and destroys it.
 */
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class Mark : MonoBehaviour
{
  [SerializeField]
  private Sprite spriteExclamationMark;
  private SpriteRenderer spriteRenderer;
  private Sprite standardSprite;
  private Vector3 standardScale;
  private bool visible;
  private Tweener tweenSetup;

  private void Awake()
  {
    this.spriteRenderer = this.GetComponent<SpriteRenderer>();
    this.standardSprite = this.spriteRenderer.sprite;
    // The scale set in the prefab is the size Setup grows back to.
    this.standardScale = this.transform.localScale;
  }

  internal void Setup(Ground ground)
  {
    ground.Mark = this.gameObject;
    this.name = nameof (Mark);
    this.transform.SetParent(ground.transform);
    this.transform.localPosition = Vector3.zero;
    // A random duration between 0.65 and 0.85 seconds stops marks created together from growing in
    // lockstep.
    float duration = 0.75f + Random.Range(-0.1f, 0.1f);
    this.transform.localScale = Vector3.zero;
    // visible turns true only when this grow tween finishes, so Exclamation can tell whether the
    // tween is still running.
    this.tweenSetup = this.transform.DOScale(this.standardScale, duration).SetEase(Ease.InOutElastic).OnComplete(this.CompletedVisible);
  }

  private void CompletedVisible() => this.visible = true;

  internal void StartFadeOut()
  {
    this.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.InCirc).OnComplete(this.CompletedFadeOut);
  }

  private void CompletedFadeOut() => Object.Destroy(this.gameObject);

  internal void Exclamation()
  {
    this.spriteRenderer.sprite = this.spriteExclamationMark;
    if (!this.visible && this.tweenSetup != null)
    {
      // Completing the running grow tween snaps the mark to full scale before the hop starts.
      this.tweenSetup.Complete();
      this.visible = true;
    }
    float duration = 0.5f + Random.Range(-0.2f, 0.2f);
    // The mark hops once, 0.5 units high, over 0.3 to 0.7 seconds, and lands where it started.
    this.transform.DOJump(this.transform.position, 0.5f, 1, duration).OnComplete(this.CompletedExclamation);
    this.spriteRenderer.material.DOColor(Color.red, 0.25f);
  }

  private void CompletedExclamation()
  {
    this.spriteRenderer.sprite = this.standardSprite;
    this.spriteRenderer.material.DOColor(Color.white, 0.25f);
  }
}
