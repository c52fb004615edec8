/*
 * Rolls the numbers for one level from a loop package: group, special-tile and place counts, a
 * boss for the last level, unique tiles for the first level and the places to use. The result goes
 * to ScenarioManager.Setup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace LevelGenerator
{
    public class ScenarioGenerator : MonoBehaviour
    {
        internal ScenarioPlan GenerateScenarioPlan(int levelIndex, PlaceManager placeManager, ref bool success, LoopPackage loopPackage = null)
        {
            ScenarioPlan scenario = new ScenarioPlan();

            int countPlace = 0;
            if (loopPackage != null)
            {
                // Each count is drawn from its MinMax range, both ends included.
                scenario.CountGroup = GetRandomValue(loopPackage.LevelSize);
                scenario.CountBerry = GetRandomValue(loopPackage.CountBerries);
                scenario.CountChest = GetRandomValue(loopPackage.CountChest);
                scenario.CountRepair = GetRandomValue(loopPackage.CountRepair);
                scenario.CountSpawn = GetRandomValue(loopPackage.CountSpawn);
                scenario.CountTraps = GetRandomValue(loopPackage.CountTraps);
                countPlace = GetRandomValue(loopPackage.CountPlaces);
            }

            //If last level rush-hour, add boss room.
            if (levelIndex == loopPackage.LevelCount - 1 && loopPackage.Boss != EnemyManager.EnemyType.None)
            {
                scenario.Boss = loopPackage.Boss;
            }

            //Add unique tiles to first level
            if (levelIndex == 0 && loopPackage.UniqueTiles.Count > 0 && levelIndex == 0)
            {
                scenario.UniqueTiles = new List<BlueprintManager.TileType>();
                scenario.UniqueTiles.AddRange(loopPackage.UniqueTiles);
            }

            // Uses every defined place except NewTileTest, each exactly once, and ignores
            // countPlace.
            if (loopPackage.AllowAllPlaces)
            {
                for (int i = 0; i < placeManager.Content.Places.Length; i++)
                {
                    if (placeManager.Content.Places[i].Name != NamePlace.NewTileTest)
                    {
                        var namePlace = placeManager.Content.Places[i].Name;
                        PlacePlan placePlan = new PlacePlan
                        {
                            NamePlace = namePlace
                        };
                        scenario.Places.Add(placePlan);
                    }
                }
            }
            else if (loopPackage.AllowedPlaces.Count > 0)
            {
                // Draws with replacement, at most as many times as there are allowed places, so
                // names can repeat; e.g. 3 allowed and countPlace 5 gives 3 draws, possibly all
                // the same place.
                int bound = Mathf.Min(loopPackage.AllowedPlaces.Count, countPlace);
                for (int i = 0; i < bound; i++)
                {
                    var namePlace = loopPackage.AllowedPlaces[UnityEngine.Random.Range(0, loopPackage.AllowedPlaces.Count)];
                    PlacePlan placePlan = new PlacePlan
                    {
                        NamePlace = namePlace
                    };
                    scenario.Places.Add(placePlan);
                }
            }
            return scenario;
        }

        /// <summary>
        /// Unity's integer Range excludes its upper bound, hence Max + 1: Min 2, Max 4 yields 2, 3
        /// or 4.
        /// </summary>
        private int GetRandomValue(MinMax minMax)
        {
            return UnityEngine.Random.Range(minMax.Min, minMax.Max + 1);
        }
    }

    [Serializable]
    public class MinMax
    {
        public int Min;
        public int Max;
    }

    /// <summary>
    /// Boss None means no boss group; both lists start empty.
    /// </summary>
    [Serializable]
    public class ScenarioPlan
    {
        public int CountGroup;
        public int CountChest;
        public int CountBerry;
        public int CountRepair;
        public int CountSpawn;
        public int CountTraps;
        public List<PlacePlan> Places;
        public EnemyManager.EnemyType Boss = EnemyManager.EnemyType.None;
        public List<BlueprintManager.TileType> UniqueTiles = new List<BlueprintManager.TileType>();
        public ScenarioPlan()
        {
            Places = new List<PlacePlan>();
        }
    }
}
