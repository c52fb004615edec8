/*
 * Decides after each collected resource whether an enemy appears. Collections up to a threshold of
 * one tenth of the level's resources never spawn one; past it, the chance grows with each further
 * collection, scaled by the difficulty multiplier. Setup must run before any collection.
 */
using UnityEngine;
using static Enums;

public class GreedManager : MonoBehaviour
{
    private int safeCollectedResourcesCount = 10;
    private float enemySpawnChancePerResource = 1f; // chance for enemy spawn on collected resource
    private int thresholdResourceTier1Count;
    private float thresholdResourceTier1 = .1f;
    private Player player;
    private EnemyManager enemyManager;
    public int timesCollectedResources = 0;
    private float spawnChanceMultiplier;
    private int totalResourceCount;

    internal void Setup(GameSetupManager gameSetupManager)
    {
        player = gameSetupManager.Player;
        enemyManager = gameSetupManager.EnemyManager;
        spawnChanceMultiplier = gameSetupManager.GamePackage.GamePackage.DifficultyPackage.ResourceEnemySpawnMultiplier;
        int levelRessourceTileCount = gameSetupManager.LevelFactory.ResourceTileCount;
        totalResourceCount = levelRessourceTileCount * 3; // x3 because 3 different types of ressources exist
        thresholdResourceTier1Count = (int)(totalResourceCount * thresholdResourceTier1);
    }

    internal void PlayerCollectedResource(Resource resource)
    {
        timesCollectedResources++;
        bool debug = false;

        if (timesCollectedResources > thresholdResourceTier1Count)
        {
            // Integer Random.Range excludes its maximum, so dice is uniform over 0..range, where
            // range = total − threshold. With 40 tiles, total is 120, threshold 12 and range 108:
            // the 13th collection gives chance 1 (2 of 109 outcomes spawn), and from the 120th on,
            // with multiplier 1, every collection spawns.
            int dice = totalResourceCount - thresholdResourceTier1Count - Random.Range(0, totalResourceCount - thresholdResourceTier1Count + 1);
            float chance = enemySpawnChancePerResource * spawnChanceMultiplier * ((float)timesCollectedResources - (float)thresholdResourceTier1Count);
            if (debug)
            {
                Debug.Log("dice " + dice + "/" + (totalResourceCount - thresholdResourceTier1Count));
                Debug.Log("chance " + chance);
            }

            if (dice <= chance)
            {
                if (debug) Debug.Log("Spawn");
                enemyManager.CreateResourceEnemyTokenOnTile(resource, player);
            }
        }
    }
}
