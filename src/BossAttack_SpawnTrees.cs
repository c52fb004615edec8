/*
 * Grows boss tree tiles around the boss over four delayed steps and makes the boss vulnerable once
 * every tree it placed is destroyed. Trigger snapshots candidate ground. Each CoTrigger step
 * places at most one tree and removes its ground from the snapshot. OnComplete fires after the
 * fourth step, with no follow-up enemy. spawnedTiles is shared with TileDestroyed and carries over
 * between triggers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossAttack_SpawnTrees : BossAttack
{
    private LevelFactory levelFactory;
    private List<Ground> validGround;
    private List<TileBossTree> tileList = new List<TileBossTree>();

    /// <summary>
    /// Counts steps; a step with no usable ground places nothing but still counts.
    /// </summary>
    private int tilesToSpawn = 4;
    private int spawnedTiles;

    /// <summary>
    /// Within 10 tiles on each axis, a 21-by-21 square, wider than the crystal and trap attacks.
    /// </summary>
    private int spawnMaxDistance = 10;

    internal override void Setup(Boss boss, GameSetupManager gameSetupManager)
    {
        base.Setup(boss, gameSetupManager);
        
        levelFactory = gameSetupManager.LevelFactory;
    }
    
    internal override void Trigger()
    {
        // findUnvisited is false, so ground with entities on it can receive a tree.
        validGround = UpdateValidGround(true, false);
        tilesToSpawn = 4;
        StartCoroutine(CoTrigger());
    }

    private IEnumerator CoTrigger()
    {
        // Slight delay to avoid all triggering exactly the same;
        float randomDelay = UnityEngine.Random.Range(0.25f, 0.75f);
        yield return new WaitForSeconds(randomDelay);
        
        SpawnTiles();
        tilesToSpawn--;

        if(tilesToSpawn > 0)
        {
            StartCoroutine(CoTrigger());
        }
        else
        {
            OnComplete.Invoke();
        }
    }

    private List<Ground> UpdateValidGround(bool findEmptyGround = true, bool findUnvisited = false)
    {
        List<Ground> levelGround = levelFactory.LevelGround;
        Tile.Position bossPosition = boss.Position;
        List<Ground> validGround = new List<Ground>();

        for(int i = 0; i < levelGround.Count; i++)
        {
            // Ground already holding a BossTree also passes, so a later Trigger can place a tree
            // there again.
            if(findEmptyGround && levelGround[i].Tile.TileType != BlueprintManager.TileType.Empty && levelGround[i].Tile.TileType != BlueprintManager.TileType.BossTree)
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

    private void SpawnTiles()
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

        // Random pick; removal from validGround keeps later steps of this Trigger off the same
        // ground.
        int index = Random.Range(0, availableGround.Count);
        Ground randomGround = availableGround[index];
        availableGround.RemoveAt(index);
        validGround.Remove(randomGround);

        randomGround.Tile.ReplaceTile(BlueprintManager.TileType.BossTree, true);

        AudioManager.PlayAudioRandomPitch(SoundType.Game_BossSpawnEntities, 0.75f, 1.25f);

        // The cast expects a TileBossTree after replacement; hooking Destroyed_Event is what lets
        // TileDestroyed count it down.
        TileBossTree tile = randomGround.Tile as TileBossTree;
        tile.Destroyed_Event.AddListener(TileDestroyed);
        tileList.Add(tile);
        spawnedTiles++;
    }

    /// <summary>
    /// Decrements only for trees registered in tileList; at zero the boss's invincibility is turned
    /// off.
    /// </summary>
    private void TileDestroyed(TileBossTree tile)
    {
        tile.Destroyed_Event.RemoveListener(TileDestroyed);

        for(int i = 0; i < tileList.Count; i++)
        {
            if(tileList[i] == tile)
            {
                spawnedTiles--;
                break;
            }
        }

        Debug.Log(spawnedTiles + " left");

        if(spawnedTiles == 0)
        {
            boss.SetInvincible(false);
        }
    }
}
