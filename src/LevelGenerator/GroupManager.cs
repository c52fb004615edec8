/*
 * Places a scenario's group shapes on a shared grid so they touch without overlapping, then writes
 * each placed group back into the scenario. The first group stays at the origin with distance
 * zero. Each later group starts outside the layout on a random side and steps inward one cell at a
 * time until its nodes meet another group's, then backs off until clear. The group it met sets its
 * distance to one more than that group's. PlaceFitsInGroup is a separate static helper that finds
 * where a place's tiles fit inside a group's nodes.
 */
using GroupGenerator;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LevelGenerator
{
    public class GroupManager : MonoBehaviour
    {
        #region Public Fields
        public List<Group> Groups { get { return groups; } }
        public List<GameObject> GameObjects { get { return gameObjects; } }
        #endregion

        #region Private Fields
        private GroupContainer groupContainer;
        private List<GameObject> gameObjects; // holds inscantiated group-GameObjects
        private List<Group> groups = new List<Group>();
        private List<Color> colors = new List<Color>();
        private ScenarioBlueprint currentScenario;
        /// <summary>
        /// Scenario index of the group being placed; MoveIntoPlace writes its position and distance
        /// to this entry.
        /// </summary>
        private int currentGroupIndex;
        private int index;
        private int missedPositionX = 10;
        private bool creatingMultiple;
        /// <summary>
        /// Side used by the previous group; GetRandomDirection never returns it for the next one.
        /// </summary>
        private Enums.Direction lastDirection;
        #endregion

        #region Private
        /// <summary>
        /// isSetup is only set when the loaded container holds at least one group, so an empty load
        /// is retried on the next Setup.
        /// </summary>
        private void InitialSetup()
        {
            gameObjects = new List<GameObject>();
            groups = new List<Group>();

            groupContainer = FileManager.LoadGroupContainer();

            if (!isProduction)
            {
                AddColorsToList();
            }

            if (groupContainer.Groups.Count == 0)
            {
                Debug.Log("No groups to load");
                return;
            }

            isSetup = true;
        }

        private void AddColorsToList()
        {
            colors.Add(Color.white);

            colors.Add(new Color(1f, 0.8f, 0.6f));
            colors.Add(new Color(1f, 0.7f, 0.35f));
            colors.Add(new Color(1f, 0.47f, 0.95f));
            colors.Add(new Color(0.8f, 0.267f, 0f));

            colors.Add(Color.red);
        }
        #endregion

        #region Internal
        bool isSetup;
        bool isProduction;
        /// <summary>
        /// Expects scenario.Groups to be non-empty, since group 0 is created before the loop. Clean
        /// runs after the first-use load, so groups from an earlier level are dropped and indices
        /// in groups match scenario indices.
        /// </summary>
        internal void Setup(ScenarioBlueprint scenario)
        {
            currentScenario = scenario;
            isProduction = true;

            if (!isSetup)
            {
                InitialSetup();
            }
            Clean();
            SetupNewGroup(0);
            // Group 0 is the anchor: it keeps its default zero position and is the only group
            // whose distance is known before placement; every other distance comes from a
            // neighbour through CollisionCheck.
            groups[0].DistanceToStart = 0;
            for (int i = 1; i < scenario.Groups.Count; i++)
            {
                SetupNewGroup(i);
            }

            LevelGenerationCompleted();
            int maxDepth = int.MinValue;
            for (int i = 0; i < scenario.Groups.Count; i++)
            {
                if (scenario.Groups[i].DistanceToStart > maxDepth)
                {
                    maxDepth = groups[i].DistanceToStart;
                }
            }
        }

        private void SetupNewGroup(int indexGroupScenario)
        {
            currentGroupIndex = indexGroupScenario;

            GroupModel model = currentScenario.Groups[indexGroupScenario].GroupModel;

            Group newGroup = InstantiateGroupSilent(model);

            // InstantiateGroupSilent has already added the new group, so the count is 1 only for
            // the first group, which stays at the origin; from the second group on, each is
            // launched from a random side.
            if (groups.Count > 1)
            {
                GroupMovement movement = new GroupMovement(GetRandomDirection());
                newGroup.Position = new Vector2(movement.X, movement.Y);
                HandleMoveIntoPlace(newGroup, movement);
            }
        }

        /// <summary>
        /// Draws 0 to 3 until the side differs from the previous group's, so two groups in a row
        /// never come from the same side; the first call compares against the enum's default value.
        /// </summary>
        private Enums.Direction GetRandomDirection()
        {
            Enums.Direction direction = lastDirection;

            while(direction == lastDirection)
            {
                int t = UnityEngine.Random.Range(0, 4);
                if (t == 0)
                {
                    direction = Enums.Direction.Left;
                }

                else if (t == 1)
                {
                    direction = Enums.Direction.Right;
                }

                else if (t == 2)
                {
                    direction = Enums.Direction.Down;
                }

                else if (t == 3)
                {
                    direction = Enums.Direction.Up;
                }
            }
            lastDirection = direction;

            return direction;
        }

        private void HandleMoveIntoPlace(Group instance, GroupMovement movement)
        {
            MoveIntoPlace(instance, movement);
        }

        /// <summary>
        /// Takes one step and checks for overlap. With overlap, it steps back until clear and
        /// stops, leaving the group touching a neighbour; without overlap, it calls itself to take
        /// another step. Example: coming from Right, a group starts at x 20 and steps to 19, 18 and
        /// so on; if it overlaps at x 3, it returns to x 4 and stops.
        /// </summary>
        private void MoveIntoPlace(Group instance, GroupMovement movement)
        {
            if (instance != null)
            {
                instance.Position += new Vector2(movement.Vector.x, movement.Vector.y);
                bool started = CollisionCheck(instance);

                // Tested on the position just stepped to, before any backing off.
                bool missed = movement.Missed(instance.Position);
                int numberOfTries = 0;

                while (CollisionCheck(instance))
                {
                    numberOfTries++;
                    instance.Position += new Vector2(-movement.Vector.x, -movement.Vector.y);
                }

                // The scenario entry is written on every step, so it ends with the final resting
                // position and the distance from the last overlap found.
                currentScenario.Groups[currentGroupIndex].Position = instance.Position;
                currentScenario.Groups[currentGroupIndex].DistanceToStart = instance.DistanceToStart;

                // A group that passed the far threshold without touching gets a new random start
                // and begins its approach again.
                if (missed)
                {
                    movement.ResetStartPosition();
                    instance.Position = new Vector2(movement.X, movement.Y);
                }

                if (missed || !started)
                {
                    HandleMoveIntoPlace(instance, movement);
                }
            }
        }

        /// <summary>
        /// In production, only the scenario link is made. Otherwise each group gets a GameObject,
        /// and groups after the first are tinted by distance; distances past the end of the colour
        /// list use its last entry.
        /// </summary>
        private void LevelGenerationCompleted()
        {
            for (int i = 0; i < groups.Count; i++)
            {
                currentScenario.Groups[i].Group = groups[i];
            }

            if (!isProduction)
            {
                for (int i = 0; i < groups.Count; i++)
                {
                    InstantiateGroup(groups[i]);
                }

                //Start at 1 to avoid colouring the first group
                for (int i = 1; i < gameObjects.Count; i++)
                {
                    ColorGroup(gameObjects[i], colors[Math.Min(groups[i].DistanceToStart, colors.Count - 1)]);
                }
            }
        }

        /// <summary>
        /// Compares every node of the instance, offset by its position, with every node of each
        /// other group. On the first match it sets the instance's distance to that group's distance
        /// plus one; later matches in the same call leave it unchanged.
        /// </summary>
        private bool CollisionCheck(Group instance)
        {
            bool collision = false;
            for (int i = 0; i < groups.Count; i++)
            {
                if (groups[i] != instance)
                {
                    for (int y = 0; y < instance.Nodes.Count; y++)
                    {
                        for (int e = 0; e < groups[i].Nodes.Count; e++)
                        {
                            if (instance.Position + instance.Nodes[y] == groups[i].Position + groups[i].Nodes[e])
                            {
                                if (!collision)
                                {
                                    collision = true;
                                    instance.DistanceToStart = groups[i].DistanceToStart + 1;
                                }
                            }
                        }
                    }
                }
            }
            return collision;
        }

        private GroupModel GetRandomGroup()
        {
            return groupContainer.Groups[UnityEngine.Random.Range(0, groupContainer.Groups.Count)];
        }

        private GameObject InstantiateGroup(Group group)
        {
            return null;
        }

        /// <summary>
        /// Copies the model's node positions into a new Group at the default zero position and
        /// appends it, so its index in groups matches the scenario index being set up.
        /// </summary>
        private Group InstantiateGroupSilent(GroupModel group)
        {
            Group newGroup = new Group();

            for (int i = 0; i < group.Nodes.Count; i++)
            {
                newGroup.Nodes.Add(group.Nodes[i].Position);
            }
            groups.Add(newGroup);
            return newGroup;
        }

        private void ColorGroup(GameObject parent, Color color)
        {
            for (int i = 0; i < parent.transform.childCount; i++)
            {
                parent.transform.GetChild(i).transform.Find("Sprite").GetComponent<SpriteRenderer>().color = color;
            }
        }

        /// <summary>
        /// Destroys spawned GameObjects and empties both lists; gameObjects must already exist,
        /// which InitialSetup ensures.
        /// </summary>
        internal void Clean()
        {
            for (int i = 0; i < gameObjects.Count; i++)
            {
                Destroy(gameObjects[i]);
            }
            gameObjects.Clear();
            groups.Clear();
        }
        #region Static Internal
        /// <summary>
        /// Looks for an anchor node in groupList where every tile offset of the blueprint lands on
        /// some node of the list, and writes that anchor to position. Returns false for a null
        /// blueprint, an empty list or when no anchor fits. Example: with nodes (0,0),(1,0) and
        /// tiles (0,0),(1,0), anchor (1,0) fails because (2,0) is missing, and anchor (0,0) fits,
        /// so position becomes (0,0).
        /// </summary>
        internal static bool PlaceFitsInGroup(ref Vector2 position, PlaceBlueprint placeBlueprint, List<NodeModel> groupList)
        {
            if (placeBlueprint == null)
            {
                return false;
            }
            List<NodeModel> sortedList = new List<NodeModel>();
            sortedList.AddRange(groupList);

            int maxInterations = sortedList.Count;
            Vector2 positionToCheck = Vector2.zero;

            for (int i = 0; i < maxInterations; i++)
            {
                NodeModel attempt = sortedList[UnityEngine.Random.Range(0, sortedList.Count)];

                Vector2 attemptPosition = attempt.Position;
                bool positionFits = true;

                for (int y = 0; y < placeBlueprint.Tiles.Count; y++)
                {
                    if (!positionFits)
                    {
                        break;
                    }

                    bool foundTile = false;

                    for (int e = 0; e < groupList.Count; e++)
                    {
                        if (groupList[e].Position == attemptPosition + placeBlueprint.Tiles[y].Position)
                        {
                            foundTile = true;
                            break;
                        }
                    }

                    if (!foundTile)
                    {
                        positionFits = false;
                        break;
                    }
                }



                if (!positionFits)
                {
                    // Each failed anchor is removed, so random draws never repeat it and every
                    // node is tried at most once; once all are gone, the place fits nowhere.
                    sortedList.Remove(attempt);
                    if (sortedList.Count == 0)
                    {
                        return false;
                    }
                }
                else
                {
                    positionToCheck = attemptPosition;
                    position = positionToCheck;
                    return true;
                }
            }
            return false;
        }
        #endregion
        #endregion
    }
}
