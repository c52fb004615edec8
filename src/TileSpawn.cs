/*
 * A spawner tile hosts a stationary spawn enemy. On each discovery event it counts down a timer
 * and then spawns a gnome, until it holds maxEnemies of them. Setup wires the managers and
 * subscribes to the static discovery event, the first UpdateTile creates the spawn enemy, and
 * OnDestroy unsubscribes. Gnomes leave the list through HandleEnemyKilled, which frees room for
 * more. Activating the tile starts building combat against the spawn enemy; when combat ends with
 * that enemy missing or at zero health, the tile pays iron, raises TileSpawnDestroyed and becomes
 * depleted.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class TileSpawn : Tile
{
    #region Variables

    /// <summary>
    /// Number of discovery events between gnome spawns; it is also the countdown's starting value.
    /// </summary>
    [SerializeField]
    private int tickSpawnTime;
    [SerializeField]
    private int maxEnemies;

    private EnemySpawn enemySpawn;
    private int tickSpawnTimer;

    private EnemyManager enemyManager;
    private CombatManager combatManager;

    private bool isSetup = false;

    /// <summary>
    /// Gnomes from this spawner that are still tracked; its count is capped by maxEnemies.
    /// </summary>
    private List<GameObject> enemies = new List<GameObject>();

    /// <summary>
    /// SpawnTileDeath invokes this without a null check, so something must be subscribed before a
    /// spawner dies.
    /// </summary>
    public static Action<TileSpawn> TileSpawnDestroyed;

    #endregion Variables

    #region Setup

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        enemyManager = gameSetupManager.EnemyManager;
        combatManager = gameSetupManager.CombatManager;

        tickSpawnTimer = tickSpawnTime;
        // The event is static, so the handler stays subscribed until OnDestroy removes it.
        DiscoveryManager.DiscoveryEvent += DiscoveryEvent;

        popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleMessage, this);
        popup.Front.SetContent(PopupFront.PopupContentType.Text1, "ATTACK");
        popup.Front.SetFontWidth(PopupFront.PopupContentType.Text1, 1.1f);
    }

    #endregion Setup

    #region Gameloop Methods

    private void DiscoveryEvent()
    {
        // The countdown pauses while the tile is depleted or the gnome cap is reached.
        if (depleted == false && enemies.Count < maxEnemies)
        {
            tickSpawnTimer--;
            // With tickSpawnTime 3, the third event reaches 0. If the ground will not be empty,
            // the timer stays at or below 0 and every later event retries.
            if (tickSpawnTimer <= 0 && enemyManager.CheckGroundWillBeEmpty(GroundPosition))
            {
                // The timer is reset even if SpawnEnemy returns null, so a failed spawn still
                // waits a full cycle.
                tickSpawnTimer = tickSpawnTime;
                GameObject enemy = enemyManager.SpawnEnemy(GroundPosition, EnemyManager.EnemyType.SpawnGnome);
                if (enemy != null)
                {
                    enemy.GetComponent<EnemySpawnUnit>().SetSpawnOwner(this);
                    enemies.Add(enemy);
                }
            }
        }
    }

    /// <summary>
    /// Only the first matching entry is removed, and an enemy not in the list is ignored.
    /// </summary>
    internal void HandleEnemyKilled(GameObject enemy)
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i] == enemy)
            {
                enemies.Remove(enemy);
                break;
            }
        }
    }

    #endregion Gameloop Methods

    #region Player Interactions

    internal override void PlayerActivate(Player player)
    {
        if (!depleted)
        {
            // enemySpawn can be null here if SpawnEnemy returned null in UpdateTile.
            combatManager.StartCombatBuilding(ground, enemySpawn);
            base.PlayerActivate(player);
        }
    }

    protected override bool CanActivatePopup(Player player)
    {
        return !depleted;
    }

    #endregion Player Interactions

    #region Game Events

    internal override void SetCombat(bool combat, Player player)
    {
        base.SetCombat(combat, player);

        // Ending combat while the spawn enemy is still alive leaves the tile active and attackable
        // again.
        if (enemySpawn == null || enemySpawn.Health <= 0)
            SpawnTileDeath();
    }

    internal void SpawnTileDeath()
    {
        // The destroyed spawner pays 3 iron, then swaps to the used sprite and hides its popup.
        gameSetupManager.Player.AddResourceIron(3, true);
        TileSpawnDestroyed(this);
        iconSprite.sprite = spriteUsed;
        SetSpriteEnabled(true);
        depleted = true;
        SetPopupActive(false);
    }

    protected override void UpdateTile()
    {
        // The spawn enemy is created only once, on the first update rather than in Setup.
        if (!isSetup) // loaded levels get messed up if spawns get created earlier
        {
            isSetup = true;
            GameObject enemy = enemyManager.SpawnEnemy(GroundPosition, EnemyManager.EnemyType.Spawn);
            if (enemy != null)
                enemySpawn = enemy.GetComponent<EnemySpawn>();

            SetSpriteEnabled(true);
        }

        base.UpdateTile();
    }

    private void OnDestroy()
    {
        // Must be unsubscribed when the scene dies, otherwise references get lost in scene transition
        DiscoveryManager.DiscoveryEvent -= DiscoveryEvent;
    }

    #endregion Game Events
}
