/*
 * Moves an arrow fired by a trap in a straight line across ground cells at a fixed speed.
 * SetupDirection sets the heading, the rotation and the step between cells. Setup detaches the
 * arrow from its start cell and finds the first target cell. Each frame, Update moves the arrow
 * and advances it to the next cell when it crosses a cell edge. The arrow is destroyed when it
 * finds no further ground or hits a cell the player is on, dealing 10 damage.
 */
using DG.Tweening;
using UnityEngine;

public class TrapArrow : Entity
{
  private GameSetupManager gameSetupManager;
  private Player player;
  /// <summary>
  /// The speed is in world units per second along directionVector.
  /// </summary>
  private float speed = 6f;
  private int damage = 10;
  private Vector3 directionVector;
  private Tile.Position directionPosition;
  private Ground groundTarget;
  private Ground thisGround;
  /// <summary>
  /// The tile size, converted through GameSetupManager.PixelPosition, is used for the edge test in
  /// HasReachedGroundTarget.
  /// </summary>
  private Vector2 tileDistance;
  private Enums.Direction direction;

  internal override void Setup(GameSetupManager gameSetupManager, GameObject startGround)
  {
    base.Setup(gameSetupManager, startGround);
    this.tileDistance = new Vector2(GameSetupManager.PixelPosition(gameSetupManager.LevelFactory.TileSizePixels.x), GameSetupManager.PixelPosition(gameSetupManager.LevelFactory.TileSizePixels.y));
    this.gameSetupManager = gameSetupManager;
    this.player = gameSetupManager.Player;
    this.thisGround = this.ground.GetComponent<Ground>();
    this.thisGround.EntityLeave(this, true);
    // directionPosition comes from SetupDirection, so that call must come first. Otherwise the
    // step is [0,0] and the lookup returns the arrow's own cell.
    GameObject groundObject = gameSetupManager.LevelManager.GetGroundObject(this.thisGround.Position + this.directionPosition);
    if (groundObject != null)
      this.groundTarget = groundObject.GetComponent<Ground>();
    this.UpdateSpriteSortingOrder();
  }

  internal void SetupDirection(Enums.Direction direction)
  {
    this.direction = direction;
    int x = 0;
    int y = 0;
    float angle = 0.0f;
    // The sprite's default angle faces left, so right is 180, up is 270 and down is 90.
    if (direction == Enums.Direction.Right)
    {
      x = 1;
      angle = 180f;
    }
    else if (direction == Enums.Direction.Left)
    {
      x = -1;
      angle = 0.0f;
    }
    else if (direction == Enums.Direction.Up)
    {
      y = 1;
      angle = 270f;
    }
    else if (direction == Enums.Direction.Down)
    {
      y = -1;
      angle = 90f;
    }
    this.directionVector = new Vector3(x, y, 0.0f);
    this.directionPosition = new Tile.Position(x, y);
    this.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
  }

  private void Update()
  {
    this.transform.position += this.directionVector * this.speed * Time.deltaTime;
    if (this.HasReachedGroundTarget())
    {
      // A null target means no ground lies ahead, so the arrow leaves the map and is removed.
      if (this.groundTarget == null)
      {
        this.DestroyThis();
        return;
      }
      this.thisGround = this.groundTarget;
      this.ground = this.thisGround.gameObject;
      this.groundTarget = null;
      // The grid position moves one cell, and the lookup then reads the cell after that one.
      this.position += this.directionPosition;
      GameObject groundObject = this.gameSetupManager.LevelManager.GetGroundObject(this.position + this.directionPosition);
      if (groundObject != null)
      {
        this.groundTarget = groundObject.GetComponent<Ground>();
        // The sorting order is updated only when a further cell exists.
        this.UpdateSpriteSortingOrder();
      }
    }
    // The player check runs every frame against the arrow's current cell, not only when the arrow
    // crosses an edge.
    if (!this.thisGround.VisitedByPlayer)
      return;
    AudioManager.PlayAudio(SoundType.Game_CombatHit);
    this.player.TakeDamageNoCombat(this.damage);
    this.DestroyThis();
  }

  private bool HasReachedGroundTarget()
  {
    // The test uses the current cell's centre plus half a tile. With a 1-unit tile centred at x=3,
    // an arrow moving right crosses at x > 3.5, which takes about 0.08 seconds at speed 6.
    if (this.direction == Enums.Direction.Right)
      return this.transform.position.x > this.ground.transform.position.x + this.tileDistance.x / 2.0;
    if (this.direction == Enums.Direction.Left)
      return this.transform.position.x < this.ground.transform.position.x - this.tileDistance.x / 2.0;
    if (this.direction == Enums.Direction.Up)
      return this.transform.position.y > this.ground.transform.position.y + this.tileDistance.y / 2.0;
    // A direction other than the four listed never reports a crossing.
    return this.direction == Enums.Direction.Down && this.transform.position.y < this.ground.transform.position.y - this.tileDistance.y / 2.0;
  }

  private void DestroyThis() => Object.Destroy(this.gameObject);
}
