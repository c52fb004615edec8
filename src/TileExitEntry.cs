/*
 * Tile that shows a static direction sprite chosen by SetDirection and, on its first update,
 * spawns a StaticBoss enemy at its ground position. The spawn is skipped when the loop package
 * names a boss and this is the last level of the area. Spawning is put off until UpdateTile rather
 * than done in Setup, with isSetup as a one-shot flag.
 */
using UnityEngine;

public class TileExitEntry : Tile
{
    [SerializeField] private Sprite spriteLeft;
    [SerializeField] private Sprite spriteUp;
    [SerializeField] private Sprite spriteRight;
    [SerializeField] private Sprite spriteDown;

    private bool isSetup;
    private bool spawnGuard = true;
    private EnemyManager enemyManager;

    private Enemy blockingEnemy;

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        enemyManager = gameSetupManager.EnemyManager;

        if (gameSetupManager.GamePackage.GamePackage.LoopPackage.Boss != EnemyManager.EnemyType.None && gameSetupManager.IsLastLevelInArea)
        {
            spawnGuard = false;
        }
    }

    internal void SetDirection(LevelGenerator.TileManager.ExitSpawnOptions.Direction direction)
    {
        if (direction == LevelGenerator.TileManager.ExitSpawnOptions.Direction.Left)
        {
            iconSprite.sprite = spriteLeft;
        }
        else if (direction == LevelGenerator.TileManager.ExitSpawnOptions.Direction.Up)
        {
            iconSprite.sprite = spriteUp;
        }
        else if (direction == LevelGenerator.TileManager.ExitSpawnOptions.Direction.Right)
        {
            iconSprite.sprite = spriteRight;
        }
        else if (direction == LevelGenerator.TileManager.ExitSpawnOptions.Direction.Down)
        {
            iconSprite.sprite = spriteDown;
        }
    }

    protected override void UpdateTile()
    {
        if (!isSetup)
        {
            isSetup = true;

            if (spawnGuard)
            {
                // Runs once, before the base update; a null result from SpawnEnemy leaves
                // blockingEnemy unset.
                GameObject enemy = enemyManager.SpawnEnemy(GroundPosition, EnemyManager.EnemyType.StaticBoss);

                if (enemy != null)
                {
                    blockingEnemy = enemy.GetComponent<EnemySpawn>();
                }
            }
        }

        base.UpdateTile();
    }
}
