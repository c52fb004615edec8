/*
 * Trigger snapshots candidate ground once. Six delayed CoTrigger steps each place at most one trap
 * and remove its ground from the snapshot. After the sixth step SpawnEnemy runs and OnComplete
 * fires. The invincibility is lifted by that enemy's death alone, not by the traps.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Spawns bear trap tiles near the boss, each triggered at once, and then an enemy whose death
/// lifts the boss's invincibility; validGround is filled by Trigger.
/// </summary>
public class BossAttack_SpawnTraps : BossAttack
{
    private LevelFactory levelFactory;
    private List<Ground> validGround;
    private List<TileTrapBear> trapList = new List<TileTrapBear>();

    /// <summary>
    /// Counts steps, not placed traps; Trigger resets it to 6, and a step with no usable ground
    /// still counts.
    /// </summary>
    private int trapsToSpawn = 6;
    private int spawnedTraps;

    //X +- 6
    private int spawnMaxDistance = 6;

    internal override void Setup(Boss boss, GameSetupManager gameSetupManager)
    {
        base.Setup(boss, gameSetupManager);
        
        levelFactory = gameSetupManager.LevelFactory;
    }
    
    internal override void Trigger()
    {
        validGround = UpdateValidGround(true, true);
        trapsToSpawn = 6;
        StartCoroutine(CoTrigger());
    }

    private IEnumerator CoTrigger()
    {
        // Slight delay to avoid all triggering exactly the same;
        float randomDelay = UnityEngine.Random.Range(0.25f, 0.75f);
        yield return new WaitForSeconds(randomDelay);

        SpawnTraps(1);
        trapsToSpawn--;

        if(trapsToSpawn > 0)
        {
            StartCoroutine(CoTrigger());
        }
        else
        {
            SpawnEnemy();
            OnComplete.Invoke();
        }
    }

    private void SpawnEnemy()
    {
        // Any tile type qualifies here if it is entity-free and in range. If none does, no enemy
        // spawns and nothing in this attack lifts the invincibility.
        List<Ground> unvisitedGround = UpdateValidGround(false, true);

        if(unvisitedGround.Count > 0)
        {
            int index = Random.Range(0, unvisitedGround.Count);
            Ground targetGround = unvisitedGround[index];

            GameObject newEnemy = enemyManager.SpawnEnemy(targetGround.Position, EnemyManager.EnemyType.BossSpawnTest, true);
            newEnemy.GetComponent<Enemy>().Death_Event.AddListener(SpawnKilled);
            AudioManager.PlayAudioRandomPitch(SoundType.Game_BossSpawnEntities, 0.75f, 1.25f);
        }
    }

    private void SpawnKilled(Enemy enemy)
    {
        enemy.Death_Event.RemoveListener(SpawnKilled);
        boss.SetInvincible(false);
    }

    /// <summary>
    /// With findEmptyGround set, accepts only Empty or BossCrystal tiles. With findUnvisited set,
    /// accepts only entity-free ground. In every case the ground must lie within 6 tiles of the
    /// boss on each axis, a 13-by-13 square.
    /// </summary>
    private List<Ground> UpdateValidGround(bool findEmptyGround = true, bool findUnvisited = false)
    {
        List<Ground> levelGround = levelFactory.LevelGround;
        Tile.Position bossPosition = boss.Position;
        List<Ground> validGround = new List<Ground>();

        for(int i = 0; i < levelGround.Count; i++)
        {
            if(findEmptyGround && levelGround[i].Tile.TileType != BlueprintManager.TileType.Empty && levelGround[i].Tile.TileType != BlueprintManager.TileType.BossCrystal)
            {
                continue;
            }

            if(findUnvisited && levelGround[i].Entities.Count > 0)
            {
                continue;
            }

            if(Mathf.Abs(bossPosition.X - levelGround[i].Position.X) <= spawnMaxDistance && Mathf.Abs(bossPosition.Y - levelGround[i].Position.Y) <= spawnMaxDistance)
            {
                validGround.Add(levelGround[i]);
            }
        }

        return validGround;
    }

    private void SpawnTraps(int maxSpawn)
    {
        if(validGround.Count == 0)
        {
            return;
        }

        List<Ground> availableGround = new List<Ground>();
        availableGround.AddRange(validGround);
        
        //Paranoid about ordering etc
        for(int i = availableGround.Count - 1; i >= 0; --i)
        {
            if(availableGround[i].Tile.transform.parent.transform.localScale.x != 1)
            {
                //Don't spawn in off-level areas that don't render
                availableGround.RemoveAt(i);
            }
        }

        if(availableGround.Count == 0)
        {
            return;
        }

        // Random pick; removing it from validGround keeps later steps of this Trigger off the same
        // ground.
        int index = Random.Range(0, availableGround.Count);
        Ground randomGround = availableGround[index];
        availableGround.RemoveAt(index);
        validGround.Remove(randomGround);

        randomGround.Tile.ReplaceTile(BlueprintManager.TileType.TrapBear, true);
        // The new trap is set off as soon as it appears; GetComponent expects the replaced tile
        // object to carry a TileTrapBear.
        randomGround.Tile.GetComponent<TileTrapBear>().Trigger();

        AudioManager.PlayAudioRandomPitch(SoundType.Game_BossSpawnEntities, 0.75f, 1.25f);

        TileTrapBear crystal = randomGround.Tile as TileTrapBear;
        trapList.Add(crystal);
        spawnedTraps++;
    }
}
