/*
 * Shows a mushroom that grows one sprite stage on each game tick. It subscribes to
 * TickManager.Tick in Start and unsubscribes in OnDestroy. After ticksUntilFull ticks it reports
 * IsFull.
 */
using DG.Tweening;
using UnityEngine;

public class Mushroom : MonoBehaviour
{
  [SerializeField]
  private int ticksUntilFull;
  [SerializeField]
  private Sprite[] sprites;
  [SerializeField]
  private SpriteRenderer spriteRenderer;
  private int tickCounter;
  public bool isFull;
  private int spriteIndex;

  public bool IsFull => this.isFull;

  private void Start()
  {
    // The countdown starts here, so ticks that arrive before Start are not counted.
    this.tickCounter = this.ticksUntilFull;
    TickManager.Tick += this.Tick;
  }

  internal void Setup(bool isVisible, int sortingOrder, Transform parent)
  {
    this.transform.SetParent(parent);
    this.transform.localPosition = Vector3.zero;
    this.spriteRenderer.sortingOrder = sortingOrder;
    if (isVisible)
      return;
    this.spriteRenderer.material.color = new Color(1f, 1f, 1f, 0.0f);
  }

  private void SetNextSprite()
  {
    // Stops at the last sprite, so extra ticks leave the final stage on screen.
    if (this.spriteIndex + 1 >= this.sprites.Length)
      return;
    ++this.spriteIndex;
    this.spriteRenderer.sprite = this.sprites[this.spriteIndex];
  }

  private void Tick()
  {
    --this.tickCounter;
    // With ticksUntilFull of 3, the third tick sets isFull.
    if (this.tickCounter <= 0)
      this.isFull = true;
    this.SetNextSprite();
  }

  private void OnDestroy() => TickManager.Tick -= this.Tick;

  internal void Show() => this.spriteRenderer.material.DOFade(1f, 0.25f);
}
