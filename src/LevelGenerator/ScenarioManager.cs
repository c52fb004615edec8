/*
 * Turns a ScenarioPlan into a ScenarioBlueprint. It creates one GroupBlueprint per planned group,
 * marks the first as start area, assigns places to random groups and picks for each place a group
 * shape it fits. After GroupManager.Setup it reads DistanceToStart to put the exit, and any boss,
 * in the furthest group. It then spreads special and unique tiles over the non-start groups. The
 * result is also kept in debugBlueprint so it shows in the inspector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LevelGenerator
{
    public class ScenarioManager : MonoBehaviour
    {
        [SerializeField] GroupManager groupManager;
        [SerializeField] PlaceManager placeManager;
        [SerializeField] ScenarioPlan debugScenario;
        [SerializeField] ScenarioBlueprint debugBlueprint;

        /// <summary>
        /// Reloaded on every Setup; GetValidGroup and GetRandomGroup pick from it.
        /// </summary>
        private GroupGenerator.GroupContainer groupContainer;
        internal ScenarioBlueprint Setup(ScenarioPlan scenarioPlan, ref bool success)
        {
            ScenarioBlueprint scenarioBlueprint = new ScenarioBlueprint();

            //Setup GroupContainer
            groupContainer = GroupGenerator.FileManager.LoadGroupContainer();

            //Setup the scenario blueprint
            for (int i = 0; i < scenarioPlan.CountGroup; i++)
            {
                GroupBlueprint group = new GroupBlueprint();
                // GroupIndex equals the group's position in Groups.
                group.GroupIndex = i;
                scenarioBlueprint.Groups.Add(group);
            }

            //Make first group always Start Area
            if(scenarioBlueprint.Groups.Count > 0)
            {
                scenarioBlueprint.Groups[0].StartArea = true;
            }

            //Static places
            List<int> indexes = new List<int>();
            // All groups are new here, so every index is free to receive a place.
            for (int i = 0; i < scenarioBlueprint.Groups.Count; i++)
            {
                if(scenarioBlueprint.Groups[i].PlacePlan == null)
                {
                    indexes.Add(i);
                }
            }

            List<PlacePlan> places = scenarioPlan.Places;
            places.OrderBy(a => a.IsStatic).ThenBy(b => b.NamePlace);

            // Makes one assignment per planned place until free groups run out. Each pass takes a
            // random free group and a place drawn with replacement, so one plan can land on
            // several groups while another goes unused. E.g. 3 places and 2 groups stop after 2
            // assignments, and the start group can receive a place too.
            for (int i = 0; i < scenarioPlan.Places.Count; i++)
            {
                if(indexes.Count == 0)
                {
                    break;
                }

                var randomGroupBlueprintIndex = indexes[UnityEngine.Random.Range(0, indexes.Count)];
                var randomPlaceIndex = UnityEngine.Random.Range(0, scenarioPlan.Places.Count);

                scenarioBlueprint.Groups[randomGroupBlueprintIndex].PlacePlan = scenarioPlan.Places[randomPlaceIndex];
                indexes.Remove(randomGroupBlueprintIndex);
            }


            // Must follow place assignment, because a group holding a place needs a shape that its
            // place fits into.
            for (int i = 0; i < scenarioBlueprint.Groups.Count; i++)
            {
                scenarioBlueprint.Groups[i].GroupModel = GetValidGroup(scenarioBlueprint.Groups[i]);
            }

            //Assign smart places
            groupManager.Setup(scenarioBlueprint);

            //Distance to start
            int furthestAway = -1;
            // Needs at least one group; because the comparison is strict, ties keep the lowest
            // index.
            int distance = int.MinValue;
            for (int j = 0; j < scenarioBlueprint.Groups.Count; j++)
            {
                if(scenarioBlueprint.Groups[j].DistanceToStart > distance)
                {
                    furthestAway = j;
                    distance = scenarioBlueprint.Groups[j].DistanceToStart;
                }
            }

            scenarioBlueprint.Groups[furthestAway].ContainsExit = true;

            // The boss shares the exit group.
            if(scenarioPlan.Boss != EnemyManager.EnemyType.None)
            {
                scenarioBlueprint.Groups[furthestAway].ContainsBoss = true;
            }

            //Distribute special tiles
            DistributeSpecialTiles(scenarioBlueprint, scenarioPlan.CountBerry, BlueprintManager.TileType.Berries);
            DistributeSpecialTiles(scenarioBlueprint, scenarioPlan.CountChest, BlueprintManager.TileType.Chest);
            DistributeSpecialTiles(scenarioBlueprint, scenarioPlan.CountRepair, BlueprintManager.TileType.Repair);
            DistributeSpecialTiles(scenarioBlueprint, scenarioPlan.CountSpawn, BlueprintManager.TileType.TreeStump);
            DistributeSpecialTiles(scenarioBlueprint, scenarioPlan.CountTraps, BlueprintManager.TileType.TrapBear);

            for (int j = 0; j < scenarioPlan.UniqueTiles.Count; j++)
            {
                // Each unique tile goes to a random non-start group, drawn independently, so one
                // group may collect several.
                scenarioBlueprint.Groups[UnityEngine.Random.Range(1, scenarioBlueprint.Groups.Count)].UniqueTiles.Add(scenarioPlan.UniqueTiles[j]);
            }

            debugBlueprint = scenarioBlueprint;
            return scenarioBlueprint;
        }

        /// <summary>
        /// Gives each requested tile to a random non-start group that lacks that type yet, dropping
        /// groups that already have it and trying again. A group holds at most one of each type, so
        /// surplus tiles are lost: 3 berries over 2 non-start groups set ContainsBerry on both and
        /// drop the third. With a single group there are no candidates.
        /// </summary>
        private void DistributeSpecialTiles(ScenarioBlueprint scenarioBlueprint, int tileCount, BlueprintManager.TileType type)
        {
            for (int i = 0; i < tileCount; i++)
            {
                List<int> indexes = new List<int>();
                for (int j = 1; j < scenarioBlueprint.Groups.Count; j++)
                {
                    indexes.Add(j);
                }

                // c stays fixed at the candidate count, so the tries can remove every candidate
                // once before giving up.
                for (int j = 0, c = indexes.Count; j < c; j++)
                {
                    var randomNewScenarioGroupIndex = indexes[UnityEngine.Random.Range(0, indexes.Count)];

                    if (ContainsType(type, scenarioBlueprint.Groups[randomNewScenarioGroupIndex]))
                    {
                        indexes.Remove(randomNewScenarioGroupIndex);
                    }
                    else
                    {
                        //Set tile
                        SetContainsType(type, scenarioBlueprint.Groups[randomNewScenarioGroupIndex]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// For a group with a place, it tries each group model at most once, in random order, until
        /// the place fits, and records the place position, blueprint and locked cells. If none
        /// fits, clearing PlacePlan turns ContainsPlace off and a random model is used.
        /// </summary>
        private GroupGenerator.GroupModel GetValidGroup(GroupBlueprint groupScenario)
        {
            if (groupScenario.ContainsPlace)
            {
                var validGroups = new List<GroupGenerator.GroupModel>();
                validGroups.AddRange(groupContainer.Groups);
                var startingCount = validGroups.Count;

                var blueprint = placeManager.GetPlaceBlueprint(groupScenario.PlacePlan.NamePlace);

                for (int i = 0; i < startingCount; i++)
                {
                    var randomFilterIndex = UnityEngine.Random.Range(0, validGroups.Count);
                    var validGroup = validGroups[randomFilterIndex];

                    Vector2 position = Vector2.zero;

                    // Writes the fitting offset into position through ref.
                    if (GroupManager.PlaceFitsInGroup(ref position, blueprint, validGroup.Nodes))
                    {
                        groupScenario.PlacePosition = position;
                        groupScenario.PlaceBlueprint = blueprint;

                        groupScenario.LockedPositions = new List<Vector2>();
                        for (int j = 0; j < blueprint.Tiles.Count; j++)
                        {
                            // Locked cells are tile cells shifted by the place offset: tile (1,0)
                            // with PlacePosition (3,2) gives (4,2).
                            groupScenario.LockedPositions.Add(blueprint.Tiles[j].Position + groupScenario.PlacePosition);
                        }

                        return validGroup;
                    }
                    else
                    {
                        //Remove group and try again
                        validGroups.RemoveAt(randomFilterIndex);
                    }
                }

                UnityEngine.Debug.LogWarning("Disabling place (doesn't fit) : " + groupScenario.PlacePlan.NamePlace.ToString());
                groupScenario.PlacePlan = null;
                return GetRandomGroup();
            }
            else
            {
                //Return a random group if there isn't a place
                return GetRandomGroup();
            }
        }

        /// <summary>
        /// Gets a random group from the group container.
        /// </summary>
        /// <returns></returns>
        private GroupGenerator.GroupModel GetRandomGroup()
        {
            // The integer Range excludes its upper bound, so any model index can be picked.
            return groupContainer.Groups[UnityEngine.Random.Range(0, groupContainer.Groups.Count)];
        }

        internal void Clean()
        {

        }

        /// <summary>
        /// TreeStump maps to ContainsSpawn and TrapBear to ContainsTrap; any type not listed reads
        /// as absent.
        /// </summary>
        private bool ContainsType(BlueprintManager.TileType type, GroupBlueprint group)
        {
            if (type == BlueprintManager.TileType.Berries)
            {
                return group.ContainsBerry;
            }
            else if (type == BlueprintManager.TileType.Chest)
            {
                return group.ContainsChest;
            }
            else if (type == BlueprintManager.TileType.TreeStump)
            {
                return group.ContainsSpawn;
            }
            else if (type == BlueprintManager.TileType.Repair)
            {
                return group.ContainsRepair;
            }
            else if (type == BlueprintManager.TileType.TrapBear)
            {
                return group.ContainsTrap;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same mapping as ContainsType; types not listed change nothing.
        /// </summary>
        private void SetContainsType(BlueprintManager.TileType type, GroupBlueprint group)
        {
            if (type == BlueprintManager.TileType.Berries)
            {
                group.ContainsBerry = true;
            }
            else if (type == BlueprintManager.TileType.Chest)
            {
                group.ContainsChest = true;
            }
            else if (type == BlueprintManager.TileType.TreeStump)
            {
                group.ContainsSpawn = true;
            }
            else if (type == BlueprintManager.TileType.Repair)
            {
                group.ContainsRepair = true;
            }
            else if (type == BlueprintManager.TileType.TrapBear)
            {
                group.ContainsTrap = true;
            }
        }
    }

    /// <summary>
    /// The blueprint of the scenario that is finished
    /// </summary>
    [Serializable]
    public class ScenarioBlueprint
    {
        public List<GroupBlueprint> Groups;

        public ScenarioBlueprint()
        {
            Groups = new List<GroupBlueprint>();
        }
    }

    /// <summary>
    /// The finished product that would go into a group.
    /// </summary>
    [Serializable]
    public class GroupBlueprint
    {
        public int GroupIndex;
        public bool StartArea;
        public bool ContainsExit;
        public bool ContainsChest;
        public bool ContainsSpawn;
        public bool ContainsBerry;
        public bool ContainsRepair;
        public bool ContainsTrap;
        public bool ContainsBoss;
        public GroupGenerator.GroupModel GroupModel;
        public Vector2 Position;
        public int DistanceToStart;
        public Group Group;
        public bool HasWater;
        /// <summary>
        /// True exactly when a PlacePlan is set; GetValidGroup clears it when the place fits no
        /// model.
        /// </summary>
        public bool ContainsPlace => PlacePlan != null;
        public PlacePlan PlacePlan;

        public Vector2 PlacePosition;
        public PlaceBlueprint PlaceBlueprint;
        /// <summary>
        /// Tile cells of the place shifted by PlacePosition; filled by GetValidGroup when the place
        /// fits.
        /// </summary>
        public List<Vector2> LockedPositions = new List<Vector2>();

        public List<BlueprintManager.TileType> UniqueTiles = new List<BlueprintManager.TileType>();
    }
}
