using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Arrow trap; it faces the direction with the most ground within vision and fires when the player
/// has visited a tile in that line.
/// </summary>
public class TileTrapArrow : Tile
{
    #region Variables

    [SerializeField]
    private GameObject prefabArrow;

    [SerializeField]
    private int vision = 3;
    [SerializeField]
    private float timeReload = 2;

    public Enums.Direction direction = Enums.Direction.Right;
    private Position directionPosition;
    private List<Ground> visionGround = new List<Ground>();

    private bool canFire = true;
    private float timerReload;

    private bool isSetup;

    #endregion Variables

    #region Setup 

    private LevelManager levelManager;
    private EnemyManager enemyManager;
    private CombatManager combatManager;
    private EnemyTrapArrow enemy;
    private Player player;

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        levelManager = gameSetupManager.LevelManager;

        enemyManager = gameSetupManager.EnemyManager;
        combatManager = gameSetupManager.CombatManager;
        player = gameSetupManager.Player;
    }

    /// <summary>
    /// Runs from the first update, once the level grid exists, because the ground lookups need
    /// every tile in place.
    /// </summary>
    void SetupLate()
    {
        // level is already setup, spawn enemies, init enemies
        isSetup = true;

        #region Calculate largest amount of ground, set as direction

        Enums.Direction newDirection = Enums.Direction.None;
        Position newDirectionPosition = new Position(0, 0);
        int greatestAmount = 0; // kept here to compare with other directions each loop

        // Loop through the 4 directions, find the one with the largest space
        for (int i = 0; i < 4; i++)
        {
            int currentAmount = 0; // see how much ground there is in this direction
            Enums.Direction tempDirection = Enums.Direction.None; // which direction we're working with on this loop
            Position tempPosition; // the directional position we're using to find space in this loop
            // get direction position and direction that aligns with it in one fell swoop  
            if (i == 0)
            {
                tempPosition = new Position(1, 0);
                tempDirection = Enums.Direction.Right;
            }  
            else if (i == 1)
            {
                tempPosition = new Position(-1, 0);
                tempDirection = Enums.Direction.Left;
            }
            else if (i == 2)
            {
                tempPosition = new Position(0, 1);
                tempDirection = Enums.Direction.Up;
            }
            else
            {
                tempPosition = new Position(0, -1);
                tempDirection = Enums.Direction.Down;
            }
            // here is where we figure out the actual amount of space in this direction
            for (int j = 0; j < vision; j++)
            {
                // if we are within bounds of the grid
                if(levelManager.GetGroundObject(GroundPosition + new Position(tempPosition.X * (j + 1), tempPosition.Y * (j + 1))) != null)
                {
                    currentAmount++;
                }
            }

            // check if this direction has a greater space than the other largest ones, save the tile if so
            // if direction has not been set or current amount is greater than previous greatest amount
            if (newDirection == Enums.Direction.None || currentAmount > greatestAmount)
            {
                newDirection = tempDirection;
                greatestAmount = currentAmount;
                newDirectionPosition = tempPosition;
            }
            // if the two tiles are equal, randomly pick one to select
            else if(currentAmount == greatestAmount && Random.Range(0, 2) == 0)
            {
                newDirection = tempDirection;
                newDirectionPosition = tempPosition;
            }
        }
        // save the new directions
        direction = newDirection;
        directionPosition = newDirectionPosition;

        #endregion Calculate largest amount of ground, set as direction

        // Unlike the counting above, this stops at the first missing tile, so the arrow's line of
        // sight ends at a gap.
        for (int i = 0; i < vision; i++) // vision must be at least 1
        {
            GameObject objectGround = levelManager.GetGroundObject(GroundPosition + new Position(directionPosition.X * (i + 1), directionPosition.Y * (i + 1)));
            if (objectGround == null)
                break;

            visionGround.Add(objectGround.GetComponent<Ground>());
        }

        // The enemy has been spawned - now we can save it and later access it to hit the player
        GameObject enemy = enemyManager.SpawnEnemy(GroundPosition, EnemyManager.EnemyType.TrapArrow);
        if (enemy != null)
            this.enemy = enemy.GetComponent<EnemyTrapArrow>();

        // remove the floater
        SetSpriteEnabled(false);
    }


#endregion Setup

#region Game Methods

protected override void UpdateTile()
    {
        if(isSetup == false) // To way it's executed here is because of variations in level loading, and the order of execution of Updates()
        {
            SetupLate();
        }

        // No firing or reloading in combat, before the player's first move, after depletion or
        // while paused.
        if (gameSetupManager.Player.InCombat)
            return;
        if (player.HasMoved == false) // dont update if the player hasnt moved after setup
            return;
        if (depleted)
            return;
        if (GameManager.GamePaused)
            return;

        base.UpdateTile();

        // Fire if player in direction
        if (ground.Discovered && canFire)
        {
            // Fires on the first visited tile in the line and stops, so one arrow goes out per
            // reload.
            foreach (var visionTile in visionGround)
            {
                if (visionTile.VisitedByPlayer)
                {
                    Fire();
                    return;
                }
            }
        }
        else if(ground.Discovered && !canFire)
        {
            // Reload timer
            timerReload -= Time.deltaTime;
            if (timerReload <= 0)
                canFire = true;
        }
    }

    void Fire()
    {
        // Firing is blocked until timeReload seconds have passed.
        canFire = false;
        timerReload = timeReload;

        GameObject newFlameball = Instantiate(prefabArrow, transform.position, Quaternion.identity);

        newFlameball.GetComponent<TrapArrow>().SetupDirection(direction);
        newFlameball.GetComponent<TrapArrow>().Setup(gameSetupManager, ground.gameObject);

        AudioManager.PlayAudio(SoundType.Game_ShootArrow);
    }

    #endregion Game Methods

    #region Player Interactions

    internal override void PlayerActivate(Player player)
    {
        if (depleted == false)
        {
            combatManager.StartCombatBuilding(ground, enemy);
            base.PlayerActivate(player);
        }
    }

    #endregion Player Interactions

    #region Game Events

    internal override void SetCombat(bool combat, Player player)
    {
        base.SetCombat(combat, player);

        // A missing trap enemy counts as beaten, so combat ending here always depletes the trap.
        if (enemy == null || enemy.Health <= 0)
            EnemyDeath();
    }

    internal void EnemyDeath()
    {
        // Pays 1 iron, less than a spawner's 3.
        gameSetupManager.Player.AddResourceIron(1, true);
        iconSprite.sprite = spriteUsed;
        SetSpriteEnabled(true);
        depleted = true;
        SetPopupActive(false);
    }

    #endregion Game Events
}
