/*
 * Provides the base behaviour for a map tile that sits on a Ground cell. The tile shows an icon,
 * optional extra sprites and a light. It reacts to entities entering and leaving, and to the
 * player activating it. Setup subscribes the tile to TickManager.Tick; OnDestroy unsubscribes it.
 * SetGround links the tile to its ground and sets its sorting order. A popup opens after the
 * player has stayed on the tile for 0.65 seconds, unless the tile is in combat or the popup is
 * disabled. Subclasses override the virtual hooks such as PlayerActivate, EntityEnter,
 * CanActivateTile and Tick.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tile : MonoBehaviour
{
  [SerializeField]
  protected SpriteRenderer light;
  [SerializeField]
  protected Sprite spriteUsed;
  [SerializeField]
  protected SoundType soundActivate;
  [SerializeField]
  private List<SpriteRenderer> additionalSprites;
  protected BlueprintManager.TileType tileType;
  protected SpriteRenderer iconSprite;
  protected int iconSortingOrder;
  protected GameSetupManager gameSetupManager;
  protected TrinketManager trinketManager;
  protected Ground ground;
  protected bool isVisible;
  protected bool canShowPopup;
  protected Popup popup;
  protected bool depleted;
  /// <summary>
  /// Seconds the player has spent on the tile since entering; reset on entry and on combat changes.
  /// </summary>
  private float playerVisitTime;
  private bool showingPopup;
  /// <summary>
  /// Controls whether the next PlayerActivateBase call runs PlayerActivate; it is recomputed after
  /// every activation and when a player enters.
  /// </summary>
  protected bool canActivateTile = true;
  private bool popupDisabled;

  public BlueprintManager.TileType TileType => this.tileType;

  public int IconSortingOrder => this.iconSortingOrder;

  public Tile.Position GroundPosition => this.ground.Position;

  public Vector2 OriginalPosition => this.ground.OriginalPosition;

  public Ground Ground => this.ground;

  public bool VisitedByPlayer => this.ground != null && this.ground.VisitedByPlayer;

  public bool VisitedByEnemy => this.ground.VisitedByEnemy;

  public bool IsVisible => this.isVisible;

  internal virtual void Setup(
    GameSetupManager gameSetupManager,
    Tile.Position position,
    BlueprintManager.TileType tileType)
  {
    TickManager.Tick += this.Tick;
    this.tileType = tileType;
    this.gameSetupManager = gameSetupManager;
    this.trinketManager = gameSetupManager.TrinketManager;
    // The icon is found through a child named "Icon". Without that child, iconSprite stays null
    // and the icon steps are skipped.
    Transform transform = this.transform.Find("Icon");
    if (transform != null)
      this.iconSprite = transform.GetComponent<SpriteRenderer>();
    if (this.iconSprite != null)
      this.iconSprite.gameObject.SetActive(true);
    if (this.light == null)
      return;
    this.light.enabled = false;
  }

  protected void SetSpriteEnabled(bool enabled)
  {
    if (this.iconSprite != null)
      this.iconSprite.enabled = enabled;
    for (int index = 0; index < this.additionalSprites.Count; ++index)
      this.additionalSprites[index].enabled = enabled;
  }

  internal void SetupReplaced() => this.SetSpriteEnabled(this.ground.Discovered);

  internal void SetGround(Ground ground, int groundSortingOrder)
  {
    this.ground = ground;
    this.SetIconSortingOrder(groundSortingOrder);
  }

  /// <summary>
  /// With a ground order of 5, the icon draws at 6 and the extra sprites at 7, so everything stays
  /// in front of the ground.
  /// </summary>
  protected virtual void SetIconSortingOrder(int groundSortingOrder)
  {
    this.iconSortingOrder = groundSortingOrder + 1;
    if (this.iconSprite != null)
      this.iconSprite.sortingOrder = this.iconSortingOrder;
    for (int index = 0; index < this.additionalSprites.Count; ++index)
      this.additionalSprites[index].sortingOrder = this.iconSortingOrder + 1;
  }

  /// <summary>
  /// The replacement is created at the same ground position and handed to the ground, then this
  /// tile is destroyed; callers must use the returned tile from then on.
  /// </summary>
  internal virtual Tile ReplaceTile(BlueprintManager.TileType type, bool appearEffect)
  {
    Tile newTile = this.gameSetupManager.LevelFactory.CreateTile(this.GroundPosition, type).GetComponent<Tile>();
    this.ground.SetupTile(newTile, appearEffect);
    UnityEngine.Object.Destroy(this.gameObject);
    return newTile;
  }

  internal void PlayerActivateBase(Player player)
  {
    if (this.canActivateTile)
    {
      this.PlayerActivate(player);
      AudioManager.PlayAudio(this.soundActivate);
    }
    // The flag is recomputed even when activation was skipped, so a tile can become usable again.
    this.canActivateTile = this.CanActivateTile(player);
  }

  internal virtual void PlayerActivate(Player player)
  {
    // The used sprite is shown only once the tile is depleted and has a used sprite assigned.
    if (!this.depleted || this.spriteUsed == null)
      return;
    this.SetSpriteUsed();
  }

  private void SetSpriteUsed()
  {
    this.iconSprite.sprite = this.spriteUsed;
    for (int index = 0; index < this.additionalSprites.Count; ++index)
      this.additionalSprites[index].enabled = false;
  }

  internal void EntityEnterBase(Entity entity)
  {
    if (entity is Player)
      this.UpdateCanActivateTile(entity as Player);
    this.EntityEnter(entity);
  }

  internal void UpdateCanActivateTile(Player player) => this.canActivateTile = this.CanActivateTile(player);

  internal virtual void EntityEnter(Entity entity)
  {
    // Entering restarts the popup timer, and only a player that passes CanActivatePopup can start
    // it.
    if (this.popup != null && entity is Player && this.CanActivatePopup(entity as Player))
    {
      this.playerVisitTime = 0.0f;
      this.canShowPopup = true;
    }
    else
      this.canShowPopup = false;
  }

  internal virtual bool CanActivateTile(Player player) => true;

  private void Update()
  {
    // The timer advances only while the player is on the ground, no popup is open, popups are
    // enabled and the game is not paused.
    if (this.VisitedByPlayer && this.canShowPopup && (!this.showingPopup && !this.popupDisabled) && !GameManager.GamePaused)
    {
      this.playerVisitTime += Time.deltaTime;
      // CanActivatePopup is checked again at the 0.65-second mark, because conditions may have
      // changed since the player entered.
      if (this.playerVisitTime >= 0.65f && this.CanActivatePopup(this.gameSetupManager.Player))
        this.SetPopupActive(true);
    }
    this.UpdateTile();
  }

  protected virtual void UpdateTile()
  {
  }

  protected virtual bool CanActivatePopup(Player player = null) => true;

  internal virtual void EntityLeave(Entity entity)
  {
    if (this.popup == null || !(entity is Player))
      return;
    this.SetPopupActive(false);
  }

  internal virtual void Tick()
  {
  }

  private void OnDestroy() => TickManager.Tick -= this.Tick;

  internal virtual void SetPopupActive(bool active)
  {
    if (this.popup != null)
      this.popup.SetActive(active, false);
    this.showingPopup = active;
  }

  internal void DisablePopup(bool disable)
  {
    this.popupDisabled = disable;
    if (!disable)
      return;
    this.SetPopupActive(false);
  }

  internal virtual void SetCombat(bool combat, Player player)
  {
    // Combat blocks the popup timer. When combat begins, the argument passed below is always
    // false, so any open popup closes.
    this.canShowPopup = !combat;
    this.playerVisitTime = 0.0f;
    if (!combat)
      return;
    this.SetPopupActive(!combat && this.CanActivatePopup(player));
  }

  internal void DoAppearEffect()
  {
    this.iconSprite.transform.localScale = Vector3.zero;
    // The icon overshoots with amplitude 1.5 as it grows from zero over 0.5 seconds. The light
    // turns on only if the tile's ground has been discovered.
    this.iconSprite.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic).easeOvershootOrAmplitude = 1.5f;
    if (this.ground == null || !this.ground.Discovered || this.light == null)
      return;
    this.light.enabled = true;
  }

  internal virtual void Hide()
  {
    this.SetSpriteEnabled(false);
    this.isVisible = false;
    if (this.light == null)
      return;
    this.light.enabled = false;
  }

  internal virtual void Show()
  {
    this.isVisible = true;
    this.iconSprite.color = Color.white;
    this.SetSpriteEnabled(true);
    this.iconSprite.transform.localScale = Vector3.zero;
    this.iconSprite.transform.DOScale(new Vector3(1f, 1f, 1f), 0.75f).SetEase(Ease.InOutElastic);
    if (this.light == null)
      return;
    this.light.enabled = true;
  }

  /// <summary>
  /// Peek makes the icon fully transparent but leaves isVisible and the sprites' enabled state
  /// unchanged.
  /// </summary>
  internal virtual void Peek() => this.iconSprite.color = new Color(1f, 1f, 1f, 0.0f);

  protected void CreateFeedback(string message, float delay = 0.25f, Enums.Resource icon = Enums.Resource.None) => this.StartCoroutine(this.CoCreateFeedback(message, delay, icon));

  private IEnumerator CoCreateFeedback(string message, float delay, Enums.Resource icon)
  {
    yield return new WaitForSeconds(delay);
    // The feedback is attached to this tile's object and appears after the delay.
    this.gameSetupManager.CanvasManager.CreateCollectFeedback(this.gameObject, message, Enums.Resource.None);
  }

  [Serializable]
  public struct Position
  {
    public int X;
    public int Y;

    public Position(int x, int y)
    {
      this.X = x;
      this.Y = y;
    }

    /// <summary>
    /// Positions add and subtract component by component. For example, [2,3] + [1,0] gives [3,3].
    /// </summary>
    public static Tile.Position operator +(Tile.Position p1, Tile.Position p2) => new Tile.Position(p1.X + p2.X, p1.Y + p2.Y);

    public static Tile.Position operator -(Tile.Position p1, Tile.Position p2) => new Tile.Position(p1.X - p2.X, p1.Y - p2.Y);

    public static bool operator ==(Tile.Position p1, Tile.Position p2) => p1.X == p2.X && p1.Y == p2.Y;

    public static bool operator !=(Tile.Position p1, Tile.Position p2) => p1.X != p2.X || p1.Y != p2.Y;

    public override string ToString() => string.Format("[{0},{1}]", this.X, this.Y);
  }
}
