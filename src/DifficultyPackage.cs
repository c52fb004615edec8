/*
 * Holds difficulty settings and builds three preset instances, Normal, Hard and Demo, each with
 * BossThing false.
 */
using UnityEngine;

[System.Serializable]
public class DifficultyPackage
{
    public string Name;
    public int DiscoveryThreshold_Berries;
    public int DiscoveryThreshold_Mushroom;
    public int DiscoveryThreshold_EnemySpawn;
    public float ResourceEnemySpawnMultiplier;
    public bool BossThing;

    /// <summary>
    /// Every call returns a new instance, so changing one never alters a later preset.
    /// </summary>
    public static DifficultyPackage GetDifficultyNormal()
    {
        return new DifficultyPackage() { Name = "Normal", DiscoveryThreshold_Berries = 20, DiscoveryThreshold_Mushroom = 10, DiscoveryThreshold_EnemySpawn = 10, ResourceEnemySpawnMultiplier = 1f, BossThing = false };
    }

    /// <summary>
    /// Compared with Normal, Hard has a berry threshold of 30 instead of 20, mushroom and
    /// enemy-spawn thresholds of 7 instead of 10, and a multiplier of 1.5.
    /// </summary>
    public static DifficultyPackage GetDifficultyHard()
    {
        return new DifficultyPackage() { Name = "Hard", DiscoveryThreshold_Berries = 30, DiscoveryThreshold_Mushroom = 7, DiscoveryThreshold_EnemySpawn = 7, ResourceEnemySpawnMultiplier = 1.5f, BossThing = false };
    }

    public static DifficultyPackage GetDifficultyDemo()
    {
        return new DifficultyPackage() { Name = "Demo", DiscoveryThreshold_Berries = 15, DiscoveryThreshold_Mushroom = 9, DiscoveryThreshold_EnemySpawn = 10, ResourceEnemySpawnMultiplier = 0.8f, BossThing = false };
    }
}
