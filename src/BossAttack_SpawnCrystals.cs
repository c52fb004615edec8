/*
 * Places boss crystal tiles near the boss one at a time and lifts the boss's invincibility once
 * every crystal it placed is destroyed. Trigger snapshots candidate ground into validGround. A
 * chain of delayed CoTrigger steps each calls SpawnCrystals, and after the last step a pickaxe
 * enemy spawns and OnComplete fires. The snapshot shrinks as crystals are placed, so one Trigger
 * never picks the same ground twice. spawnedCrystals is shared with CrystalDestroyed and carries
 * over between triggers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossAttack_SpawnCrystals : BossAttack
{
    private LevelFactory levelFactory;
    private List<Ground> validGround;
    private List<TileBossCrystal> crystalList = new List<TileBossCrystal>();

    /// <summary>
    /// Counts steps rather than placed crystals; Trigger resets it to 4.
    /// </summary>
    private int crystalsToSpawn = 4;
    private int spawnedCrystals;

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
        crystalsToSpawn = 4;
        StartCoroutine(CoTrigger());
    }

    private IEnumerator CoTrigger()
    {
        // Slight delay to avoid all triggering exactly the same;
        float randomDelay = UnityEngine.Random.Range(0.25f, 0.75f);
        yield return new WaitForSeconds(randomDelay);
        
        SpawnCrystals(1);
        crystalsToSpawn--;

        // A step with no usable ground places nothing but still counts, so the pickaxe always
        // follows the fourth step.
        if(crystalsToSpawn > 0)
        {
            StartCoroutine(CoTrigger());
        }
        else
        {
            SpawnPickaxe();
            OnComplete.Invoke();
        }
    }

    private void SpawnPickaxe() 
    {
        // With findEmptyGround false any tile type qualifies, as long as no entity stands on it
        // and it is in range. If none qualifies, no pickaxe appears.
        List<Ground> unvisitedGround = UpdateValidGround(false, true);

        if(unvisitedGround.Count > 0)
        {
            int index = Random.Range(0, unvisitedGround.Count);
            Ground targetGround = unvisitedGround[index];

            enemyManager.SpawnEnemy(targetGround.Position, EnemyManager.EnemyType.BossSpawnPickaxe, true);
            AudioManager.PlayAudioRandomPitch(SoundType.Game_BossSpawnEntities, 0.75f, 1.25f);
        }
    }

    /// <summary>
    /// Keeps ground that is Empty or already a BossCrystal when findEmptyGround is set, and ground
    /// with no entities when findUnvisited is set. Ground must also lie within spawnMaxDistance of
    /// the boss on both axes, a 13-by-13 square. With the boss at (10,4), X runs 4 to 16 and Y runs
    /// -2 to 10.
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

    private void SpawnCrystals(int maxSpawn)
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

        // Uniform pick; removing it from validGround keeps later steps of this Trigger off the
        // same ground.
        int index = Random.Range(0, availableGround.Count);
        Ground randomGround = availableGround[index];
        availableGround.RemoveAt(index);
        validGround.Remove(randomGround);

        randomGround.Tile.ReplaceTile(BlueprintManager.TileType.BossCrystal, true);

        AudioManager.PlayAudioRandomPitch(SoundType.Game_BossSpawnEntities, 0.75f, 1.25f);

        // The cast expects the replaced tile to be a TileBossCrystal. Hooking its Destroyed_Event
        // lets CrystalDestroyed count it down.
        TileBossCrystal crystal = randomGround.Tile as TileBossCrystal;
        crystal.Destroyed_Event.AddListener(CrystalDestroyed);
        crystalList.Add(crystal);
        spawnedCrystals++;
    }

    /// <summary>
    /// Decrements spawnedCrystals only for crystals registered in crystalList; at zero the boss
    /// becomes vulnerable again.
    /// </summary>
    private void CrystalDestroyed(TileBossCrystal tile)
    {
        tile.Destroyed_Event.RemoveListener(CrystalDestroyed);

        for(int i = 0; i < crystalList.Count; i++)
        {
            if(crystalList[i] == tile)
            {
                spawnedCrystals--;
                break;
            }
        }

        Debug.Log(spawnedCrystals + " left");

        if(spawnedCrystals == 0)
        {
            boss.SetInvincible(false);
        }
    }
}
