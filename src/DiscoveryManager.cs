/*
 * Turns the player's exploration into periodic game events. Each non-instant move adds the count
 * of discovered tiles near the player as points to four separate counters. A counter that reaches
 * its threshold either fires a static event (general, berries or mushroom) or spawns enemies on
 * peeked, empty, non-exit tiles. Setup must run first: it resets the static events, limits the
 * inspector spawn table to the loop's allowed enemies, and reads the thresholds and spawns per
 * discovery from the game package. Peeked undiscovered tiles get question-mark markers, which fade
 * once they are nearby and show an exclamation when an enemy spawns there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DiscoveryManager : MonoBehaviour
{
    [SerializeField]
    private GameObject prefabQuestionMark;
    private EnemyManager enemyManager;
    private GroundManager groundManager;
    private Text discoveryText;
    private Image discoveryIcon;
    private int discoveryCurrent = 0;
    /// <summary>
    /// Fixed at 10; unlike the other three thresholds, it is not read from the difficulty package.
    /// Every counter pair works the same way: points add up, and on reaching the threshold the
    /// threshold is subtracted, so the overshoot carries into the next cycle.
    /// </summary>
    private int discoveryThreshold = 10;
    private int discoveryCurrent_Berries = 0;
    private int discoveryThreshold_Berries;
    private int discoveryCurrent_Mushroom = 0;
    private int discoveryThreshold_Mushroom;
    private int discoveryCurrent_EnemySpawn = 0;
    private int discoveryThreshold_EnemySpawn;
    /// <summary>
    /// Sum of Chance over the filtered pool; GetRandomEnemyType draws against it.
    /// </summary>
    private int totalChance = 0;
    public float spawnCountPerDiscovery = 0f;
    /// <summary>
    /// Fractional spawns carried between enemy-spawn triggers; only whole units become enemies.
    /// </summary>
    public float savedSpawnCount = 0f;
    [SerializeField]
    private EnemySpawnContainer[] spawnContainer;
    private List<EnemySpawnContainer> enemySpawnPool;
    public static Action DiscoveryEvent;
    public static Action DiscoveryEvent_Berries;
    public static Action DiscoveryEvent_Mushroom;

    internal void Setup(GameSetupManager gameSetupManager, LevelModel levelModel)
    {
        enemyManager = gameSetupManager.EnemyManager;
        groundManager = gameSetupManager.GroundManager;
        // Assigning empty delegates drops any subscribers left from before Setup and lets the
        // Trigger methods call Invoke without a null check, so listeners must subscribe after
        // Setup.
        DiscoveryEvent = delegate { };
        DiscoveryEvent_Berries = delegate { };
        DiscoveryEvent_Mushroom = delegate { };

        enemySpawnPool = new List<EnemySpawnContainer>();
        enemySpawnPool.AddRange(spawnContainer);
        List<EnemyManager.EnemyType> allowedTypes = gameSetupManager.GamePackage.GamePackage.LoopPackage.AllowedEnemies;
        // Walks backward so RemoveAt does not shift entries that are still unchecked.
        for (int i = enemySpawnPool.Count - 1; i >= 0; i--)
        {
            bool isAllowed = false;
            for (int j = 0; j < allowedTypes.Count; j++)
            {
                if (enemySpawnPool[i].Type == allowedTypes[j])
                {
                    isAllowed = true;
                    break;
                }
            }
            if (!isAllowed)
            {
                enemySpawnPool.RemoveAt(i);
            }
        }
        totalChance = 0;
        for (int i = 0; i < enemySpawnPool.Count; i++)
        {
            totalChance += enemySpawnPool[i].Chance;
        }

        spawnCountPerDiscovery = gameSetupManager.GamePackage.GamePackage.LoopPackage.DiscoverySpawnPoints;
        savedSpawnCount = 0f;

        var difficultyPackage = gameSetupManager.GamePackage.GamePackage.DifficultyPackage;
        discoveryCurrent_Berries = 0;
        discoveryCurrent_Mushroom = 0;
        discoveryCurrent_EnemySpawn = 0;
        discoveryThreshold_Berries = difficultyPackage.DiscoveryThreshold_Berries;
        discoveryThreshold_Mushroom = difficultyPackage.DiscoveryThreshold_Mushroom;
        discoveryThreshold_EnemySpawn = difficultyPackage.DiscoveryThreshold_EnemySpawn;
    }

    internal void PlayerMoved(List<Ground> nearbyGround, List<Ground> peekedGround, bool instant)
    {
        // Counts nearby tiles whose Discovered flag is set, so a tile scores again on every move
        // that keeps it nearby.
        int foundNewTiles = 0;
        // An instant move skips counting, marker fading and points, but new markers are still
        // placed below.
        if (!instant)
        {
            for (int i = 0; i < nearbyGround.Count; i++)
            {
                if (nearbyGround[i].Discovered)
                {
                    foundNewTiles++;
                }

                if (nearbyGround[i].Mark != null)
                {
                    nearbyGround[i].Mark.GetComponent<Mark>().StartFadeOut();
                    nearbyGround[i].Mark = null;
                }
            }
        }

        for (int i = 0; i < peekedGround.Count; i++)
        {
            // A marker goes only on a peeked tile that is undiscovered, not NeckenRock and not
            // already marked, so repeated peeks do not stack markers.
            if (peekedGround[i].Tile.TileType != BlueprintManager.TileType.NeckenRock &&
                !peekedGround[i].Discovered && peekedGround[i].Mark == null)
            {
                SetupMark(peekedGround[i]);
            }
        }

        if (!instant)
        {
            AddDiscoveryPoints(foundNewTiles);
        }
    }

    private void SetupMark(Ground ground)
    {
        GameObject instance = Instantiate(prefabQuestionMark);
        instance.GetComponent<Mark>().Setup(ground);
    }

    /// <summary>
    /// Each counter fires at most once per call. With threshold 10, current 8 and 25 points, the
    /// counter reaches 33, fires, drops to 23 and waits for the next call. A zero threshold fires
    /// on every call.
    /// </summary>
    internal void AddDiscoveryPoints(int points)
    {
        discoveryCurrent += points;
        discoveryCurrent_Berries += points;
        discoveryCurrent_Mushroom += points;
        discoveryCurrent_EnemySpawn += points;

        if (discoveryCurrent >= discoveryThreshold)
        {
            HandleDiscovery();
        }
        if (discoveryCurrent_Berries >= discoveryThreshold_Berries)
        {
            TriggerEventBerries();
        }
        if (discoveryCurrent_Mushroom >= discoveryThreshold_Mushroom)
        {
            TriggerEventMushroom();
        }
        if (discoveryCurrent_EnemySpawn >= discoveryThreshold_EnemySpawn)
        {
            TriggerEnemySpawn();
        }
    }

    private void TriggerEventBerries()
    {
        discoveryCurrent_Berries -= discoveryThreshold_Berries;
        DiscoveryEvent_Berries.Invoke();
    }

    private void TriggerEventMushroom()
    {
        discoveryCurrent_Mushroom -= discoveryThreshold_Mushroom;
        DiscoveryEvent_Mushroom.Invoke();
    }

    private void TriggerEnemySpawn()
    {
        discoveryCurrent_EnemySpawn -= discoveryThreshold_EnemySpawn;
        // With 0.4 per discovery, the saved count goes 0.4, 0.8, 1.2, so the third trigger spawns
        // one enemy and keeps 0.2.
        savedSpawnCount += spawnCountPerDiscovery;
        int enemySpawnCount = 0;
        // The whole points are counted once before the loop spends them, so 3.4 spawns three and
        // keeps 0.4.
        for (int i = (int)savedSpawnCount; i > 0; i--)
        {
            if (savedSpawnCount >= 1f)
            {
                enemySpawnCount++;
                savedSpawnCount--;
            }
        }
        List<Ground> possibleSpawnLocations = new List<Ground>();
        // Candidates are peeked tiles that hold no entities and are not exit tiles.
        possibleSpawnLocations.AddRange(groundManager.PeekedGround);
        for (int i = possibleSpawnLocations.Count - 1; i >= 0; i--)
        {
            if (possibleSpawnLocations[i].Entities.Count > 0)
            {
                possibleSpawnLocations.RemoveAt(i);
            }
        }
        for (int i = possibleSpawnLocations.Count - 1; i >= 0; i--)
        {
            if (possibleSpawnLocations[i].Tile is TileExit)
            {
                possibleSpawnLocations.RemoveAt(i);
            }
        }

        List<Ground> finalSpawnLocations = new List<Ground>();
        // Picks without repetition. If candidates run out, the rest of enemySpawnCount is lost,
        // since savedSpawnCount was already reduced.
        for (int i = 0; i < enemySpawnCount;i++)
        {
            if (possibleSpawnLocations.Count > 0)
            {
                int rand = UnityEngine.Random.Range(0, possibleSpawnLocations.Count);
                finalSpawnLocations.Add(possibleSpawnLocations[rand]);
                possibleSpawnLocations.RemoveAt(rand);
            }
        }
        for (int i = 0; i < finalSpawnLocations.Count; i++)
        {
            EnemyManager.EnemyType enemyType = GetRandomEnemyType();
            // SpawnEnemy returns null for None, for a type the loop does not allow, or when there
            // is no ground object; in those cases no exclamation is shown.
            GameObject instance = enemyManager.SpawnEnemy(finalSpawnLocations[i].Position, enemyType, false);
            if (finalSpawnLocations[i].Mark != null && instance != null)
            {
                finalSpawnLocations[i].Mark.GetComponent<Mark>().Exclamation();
            }
        }
    }

    private void HandleDiscovery()
    {
        discoveryCurrent -= discoveryThreshold;
        DiscoveryEvent.Invoke();
    }

    internal EnemyManager.EnemyType GetRandomEnemyType()
    {
        // Integer Random.Range excludes its max, so rand runs from 0 to totalChance. Weights 3 and
        // 5 give totalChance 8: rand 0–3 picks the first type (4 of 9 draws) and rand 4–8 the
        // second (5 of 9). An empty pool leaves index at -1 and returns None.
        int rand = UnityEngine.Random.Range(0, totalChance + 1);
        int total = 0;
        int index = -1;
        for (int i = 0; i < enemySpawnPool.Count; i++)
        {
            total += enemySpawnPool[i].Chance;
            if (total >= rand)
            {
                index = i;
                break;
            }
        }
        if (index == -1)
        {
            return EnemyManager.EnemyType.None;
        }

        return enemySpawnPool[index].Type;
    }

    /// <summary>
    /// One inspector row of the spawn table; Chance is an integer weight summed into totalChance.
    /// </summary>
    [Serializable]
    public class EnemySpawnContainer
    {
        public EnemyManager.EnemyType Type;
        public int Chance;
    }
}
