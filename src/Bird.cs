/*
 * Gives a bird that sits on a tile a blinking idle animation. Setup parents the bird to a tile,
 * draws it just above the tile's icon and offsets it for tree or stone tiles. If the tile is
 * hidden, Setup makes the bird transparent until Show is called. Update swaps between two sprites
 * on random timers.
 */
using DG.Tweening;
using UnityEngine;


public class Bird : MonoBehaviour
{
  [SerializeField]
  private SpriteRenderer sprite;
  private float blinkMax = 0.5f;
  private float normalMin = 1f;
  private float normalMax = 4f;
  [SerializeField]
  private Vector2 displaceTree;
  [SerializeField]
  private Vector2 displaceStone;
  [SerializeField]
  private Sprite spriteIdle;
  [SerializeField]
  private Sprite spriteIdleBlink;
  private float blinkTimer;

  internal void Setup(Tile tile)
  {
    this.transform.SetParent(tile.transform);
    // Tile.IconSortingOrder is the icon's order, so adding 1 draws the bird in front of the icon.
    this.sprite.sortingOrder = tile.IconSortingOrder + 1;
    // The offset is added to the world position after parenting, so it is applied relative to
    // where the bird already stands.
    if (tile is TileTree)
      this.transform.position += (Vector3) this.displaceTree;
    else if (tile is TileStone)
      this.transform.position += (Vector3) this.displaceStone;
    if (!tile.IsVisible)
      this.sprite.material.color = new Color(1f, 1f, 1f, 0.0f);
    else
      return;
  }

  private void Update()
  {
    this.blinkTimer -= Time.deltaTime;
    // blinkTimer starts at 0, so the first Update swaps the sprite at once.
    if (this.blinkTimer > 0.0)
      return;
    if (this.sprite.sprite == this.spriteIdle)
    {
      this.sprite.sprite = this.spriteIdleBlink;
      // A blink lasts between 0 and 0.5 seconds; the open-eyed sprite then stays for 1 to 4
      // seconds.
      this.blinkTimer = Random.Range(0.0f, this.blinkMax);
    }
    else
    {
      this.sprite.sprite = this.spriteIdle;
      this.blinkTimer = Random.Range(this.normalMin, this.normalMax);
    }
  }

  internal void Show()
  {
    this.sprite.material.color = Color.white;
    this.transform.localScale = Vector3.zero;
    // The bird grows from zero to full scale over 0.75 seconds with an elastic ease.
    this.transform.DOScale(new Vector3(1f, 1f, 1f), 0.75f).SetEase(Ease.InOutElastic);
  }
}
