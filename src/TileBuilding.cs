/*
 * Adds health to a building tile that player or enemy actions can damage. Each Damage call removes
 * one point. At zero health, a repairable building switches to its broken sprite and state; any
 * other building is replaced by an Empty tile. RepairTile restores the normal sprite and full
 * health. Subclasses react to destruction through TriggerBuildingDestroyed.
 */
using DG.Tweening;
using UnityEngine;

public class TileBuilding : Tile
{
  [SerializeField]
  private bool canBeRepaired;
  [SerializeField]
  private int maxHealth;
  [SerializeField]
  private Sprite brokenSprite;
  private Sprite normalSprite;
  protected bool isBroken;
  protected int health;

  public bool IsBroken => this.isBroken;

  public int MaxHealth => this.maxHealth;

  public bool IsDamaged => this.health < this.maxHealth;

  internal override void Setup(GameSetupManager gameSetupManager, Tile.Position position, BlueprintManager.TileType tileType)
  {
    base.Setup(gameSetupManager, position, tileType);
    // The icon is looked up directly, so a building must have a child named "Icon".
    this.iconSprite = this.transform.Find("Icon").GetComponent<SpriteRenderer>();
    this.health = this.maxHealth;
    // The starting icon sprite is kept so that a repair can restore it.
    this.normalSprite = this.iconSprite.sprite;
    Debug.Log("Popup for broken building");
  }

  internal override void EntityEnter(Entity entity)
  {
    base.EntityEnter(entity);
    if (!(entity is Player))
      return;
    // A working building keeps its popup only if CanActivatePopup allows it. A broken building
    // always shows its popup.
    if (!this.isBroken)
    {
      Player player = entity as Player;
      if (this.CanActivatePopup(player))
        return;
      this.SetPopupActive(false);
    }
    else
      this.SetPopupActive(true);
  }

  internal bool Damage()
  {
    --this.health;
    // With a maxHealth of 3, the third call reaches zero and returns true; earlier calls return
    // false.
    if (this.health <= 0)
    {
      if (this.canBeRepaired)
        this.SetBrokenState(true);
      else
        this.ReplaceTile(BlueprintManager.TileType.Empty, false);
      return true;
    }
    return false;
  }

  protected void RepairTile() => this.SetBrokenState(false);

  private void SetBrokenState(bool broken)
  {
    this.iconSprite.sprite = broken ? this.brokenSprite : this.normalSprite;
    this.isBroken = broken;
    if (this.isBroken)
    {
      this.SetPopupActive(false);
      this.TriggerBuildingDestroyed();
    }
    // Health resets only on repair; a broken building keeps its health at zero or below.
    if (this.isBroken)
      return;
    this.health = this.maxHealth;
  }

  protected virtual void TriggerBuildingDestroyed()
  {
  }
}
