/*
 * Builds a level layout by chaining randomly chosen node groups loaded from the group file, and in
 * debug mode can also draw and tint them. Setup clears the previous result and places the first
 * group. Each later group starts from a direction that differs from the previous one and steps
 * toward the layout until it overlaps a placed group, then backs off so it sits beside it. The
 * shared groups list serves as both the collision world and the result. Each landing also records
 * the group's hop count from the first group in DistanceToStart. In createMultiple mode, Update
 * repeats the whole build once per frame.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace LevelGenerator
{
    public class LevelGenerator : MonoBehaviour
    {
        [SerializeField] bool isDebug = true;
        [SerializeField] int groupsToSpawn;
        [SerializeField] GameObject prefabNode;
        [SerializeField] float waitDelay;

        [SerializeField] bool showSlowly;
        [SerializeField] bool createMultiple;
        [SerializeField] int createMultipleCount;
        [SerializeField] bool showColors;
        [SerializeField] bool showInstances;

        /// <summary>
        /// Loaded once by InitialSetup; every random group pick draws from its Groups list.
        /// </summary>
        private GroupGenerator.GroupContainer groupContainer;

        /// <summary>
        /// Debug objects in the same order as groups, so gameObjects[i] draws groups[i]; null until
        /// InitialSetup runs.
        /// </summary>
        List<UnityEngine.GameObject> gameObjects;
        /*--------------------------
         * Create Multiple
         * ----------------------- */
        int index = 0;
        /// <summary>
        /// index counts builds done in the current createMultiple run; while creatingMultiple is
        /// set, Update keeps building until index reaches createMultipleCount.
        /// </summary>
        bool creatingMultiple;

        int missedPositionX = 10;
        /// <summary>
        /// Side the previous group entered from; GetRandomDirection never returns it, so two
        /// consecutive groups never come from the same side.
        /// </summary>
        Enums.Direction lastDirection;
        List<Group> groups = new List<Group>();

        /// <summary>
        /// Tint per DistanceToStart hop count; a distance past the last entry reuses the last
        /// colour.
        /// </summary>
        List<Color> colors = new List<Color>();

        /// <summary>
        /// Set only after the loaded container holds at least one group, so Setup keeps retrying
        /// the load until it does.
        /// </summary>
        bool isSetup;
        bool isProduction;

        /// <summary>
        /// InitialSetup replaces both lists with new instances, so references taken before the
        /// first Setup do not see later builds.
        /// </summary>
        public List<Group> Groups => groups;
        public List<UnityEngine.GameObject> GameObjects => gameObjects;

        /// <summary>
        /// Returning early on an empty container leaves isSetup false, so the next Setup call runs
        /// this again.
        /// </summary>
        private void InitialSetup()
        {
            gameObjects = new List<UnityEngine.GameObject>();
            groups = new List<Group>();

            groupContainer = GroupGenerator.FileManager.LoadGroupContainer();

            if (!isProduction && isDebug)
            {
                AddColorsToList();
            }

            if (groupContainer.Groups.Count == 0)
            {
                UnityEngine.Debug.Log("No groups to load");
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

        /// <summary>
        /// In single mode this builds once right away. Otherwise it hands the work to Update and
        /// turns showSlowly off, so each build there finishes inside one Setup call.
        /// </summary>
        internal void SetupUpdate()
        {
            if (!createMultiple)
            {
                Setup(false);
            }
            else
            {
                creatingMultiple = true;
                showSlowly = false;
            }
        }

        /// <summary>
        /// Runs one full build per frame while a createMultiple run is active. It then resets the
        /// counter so a later SetupUpdate can start a fresh run.
        /// </summary>
        private void Update()
        {
            if (isDebug)
            {
                if (creatingMultiple)
                {
                    if (index < createMultipleCount)
                    {
                        Setup(false);
                        index++;
                    }
                    else
                    {
                        index = 0;
                        creatingMultiple = false;
                    }
                }
            }
        }

        internal void Setup(bool production = false)
        {
            // Stored before InitialSetup because it also decides whether the debug colours get
            // loaded.
            isProduction = production;
            if (!isSetup)
            {
                InitialSetup();
                if (!isSetup)
                {
                    return;
                }
            }

            // Clean must run first so collisions are only checked against this build's groups.
            Clean();
            SetupNewGroup();
            // The first group is never moved and is the root from which every hop count is
            // measured.
            groups[0].DistanceToStart = 0;

            if (!showSlowly)
            {
                // Without showSlowly, the remaining groupsToSpawn - 1 groups are placed here one
                // after another; e.g. groupsToSpawn 5 gives 4 more calls.
                for (int i = 0, c = groupsToSpawn - 1; i < c; i++)
                {
                    SetupNewGroup();
                }
                LevelGenerationCompleted();
            }
            else
            {
                // With showSlowly only the second group is started here; MoveIntoPlace starts each
                // following one when the previous lands.
                SetupNewGroup();
            }
        }

        private void SetupNewGroup()
        {
            var group = GetRandomGroup();
            var instance = InstantiateGroupSilent(group);
            // InstantiateGroupSilent has already appended the group, so Count > 1 means this is
            // not the first one; only later groups get a start position and slide.
            if (groups.Count > 1)
            {
                var movement = new GroupMovement(GetRandomDirection());
                instance.Position = new Vector2(movement.X, movement.Y);
                HandleMoveIntoPlace(instance, movement);
            }
        }

        /// <summary>
        /// Draws 0..3 until the result differs from lastDirection; e.g. after Left, a draw of 0 is
        /// rejected and the loop draws again.
        /// </summary>
        private Enums.Direction GetRandomDirection()
        {
            var direction = lastDirection;
            while (direction == lastDirection)
            {
                int index = UnityEngine.Random.Range(0, 4);
                if (index == 0)
                    direction = Enums.Direction.Left;
                else if (index == 1)
                    direction = Enums.Direction.Right;
                else if (index == 2)
                    direction = Enums.Direction.Down;
                else if (index == 3)
                    direction = Enums.Direction.Up;
            }
            lastDirection = direction;
            return direction;
        }

        private void HandleMoveIntoPlace(Group instance, GroupMovement movement)
        {
            MoveIntoPlace(instance, movement);
        }

        /// <summary>
        /// Moves the group one movement step per call and recurses until it lands. A step that ends
        /// on another group is undone by stepping back until no node overlaps, which leaves the
        /// group touching its neighbour. If the movement reports a miss, the group restarts from
        /// the start position and keeps travelling.
        /// </summary>
        private void MoveIntoPlace(Group instance, GroupMovement movement)
        {
            if (instance != null)
            {
                instance.Position += new Vector2(movement.Vector.x, movement.Vector.y);

                // Captured before the back-off loop, which only ends once no overlap remains; this
                // value is what marks the group as landed.
                var collisionBefore = CollisionCheck(instance);
                var missed = movement.Missed(instance.Position);

                int i = 0;
                while (CollisionCheck(instance))
                {
                    i++;
                    instance.Position += new Vector2(-movement.Vector.x, -movement.Vector.y);
                }

                if (missed)
                {
                    movement.ResetStartPosition();
                    instance.Position = new Vector2(movement.X, movement.Y);
                }

                // A landing while groups are still short of groupsToSpawn ends this group's
                // travel; slow mode starts the next group from here.
                if (collisionBefore && groups.Count < groupsToSpawn)
                {
                    if (showSlowly)
                    {
                        SetupNewGroup();
                    }
                    return;
                }

                // In slow mode the last group's landing finishes the build.
                if(showSlowly && collisionBefore && groups.Count >= groupsToSpawn)
                {
                    LevelGenerationCompleted();
                }

                // Takes another step only while the group is still travelling: it has not hit
                // anything yet, or it restarted after a miss.
                if (missed || !collisionBefore)
                {
                    HandleMoveIntoPlace(instance, movement);
                }
            }
        }

        /// <summary>
        /// Draws every group. With showColors it tints all but the first by a clamped colour index;
        /// e.g. DistanceToStart 7 uses index Min(7, 5) = 5, the last colour.
        /// </summary>
        private void LevelGenerationCompleted()
        {
            if (!isProduction && isDebug && showInstances)
            {
                for (int i = 0; i < groups.Count; i++)
                {
                    InstantiateGroup(groups[i]);
                }

                if (showColors)
                {
                    for (int i = 1; i < gameObjects.Count; i++)
                    {
                        ColorGroup(gameObjects[i], colors[System.Math.Min(groups[i].DistanceToStart, colors.Count - 1)]);
                    }
                }
            }
        }

        /// <summary>
        /// Compares every node cell of the group with every node cell of every other group, each
        /// taken as group position plus node offset. Only the first overlap found sets
        /// DistanceToStart, to that group's value plus one; e.g. touching the first group gives 1.
        /// No overlap leaves it unchanged.
        /// </summary>
        private bool CollisionCheck(Group instance)
        {
            var hasCollided = false;
            for (int k = 0; k < groups.Count; k++)
            {
                if (groups[k] != instance)
                {
                    for (int i = 0; i < instance.Nodes.Count; i++)
                    {
                        for (int j = 0; j < groups[k].Nodes.Count; j++)
                        {
                            //When collided, mark it as collided
                            if (instance.Position + instance.Nodes[i] == groups[k].Position + groups[k].Nodes[j] && !hasCollided)
                            {
                                hasCollided = true;
                                instance.DistanceToStart = groups[k].DistanceToStart + 1;
                            }
                        }
                    }
                }
            }
            return hasCollided;
        }

        /// <summary>
        /// Gets a random group from the group container.
        /// </summary>
        /// <returns></returns>
        private GroupGenerator.GroupModel GetRandomGroup()
        {
            return groupContainer.Groups[UnityEngine.Random.Range(0, groupContainer.Groups.Count)];
        }

        /// <summary>
        /// Instantiates a group and returns it for color
        /// </summary>
        /// <returns></returns>
        private UnityEngine.GameObject InstantiateGroup(Group group)
        {
            //Setup GameObject
            UnityEngine.GameObject gameObject = new UnityEngine.GameObject("Group #: " + gameObjects.Count);
            gameObject.transform.position = group.Position;

            //Setup nodes
            for (int j = 0; j < group.Nodes.Count; j++)
            {
                var instance = Instantiate(prefabNode);
                // The position is set while the node has no parent, and SetParent keeps world
                // position by default, so the node sits at group position plus its offset.
                instance.transform.localPosition = new UnityEngine.Vector3(group.Position.x + group.Nodes[j].x, group.Position.y + group.Nodes[j].y, 0);
                instance.transform.SetParent(gameObject.transform);
            }
            gameObjects.Add(gameObject);
            return gameObject;
        }

        /// <summary>
        /// Instantiates a group and returns it for color
        /// </summary>
        /// <returns></returns>
        private Group InstantiateGroupSilent(GroupGenerator.GroupModel group)
        {
            var instance = new Group();

            for (int i = 0; i < group.Nodes.Count; i++)
            {
                // Copies only node offsets; SetupNewGroup sets the group's position afterwards.
                instance.Nodes.Add(group.Nodes[i].Position);
            }

            // Added before any movement so it takes part in collisions at once; CollisionCheck
            // skips it by reference.
            groups.Add(instance);

            return instance;
        }

        private void ColorGroup(UnityEngine.GameObject parent, Color color)
        {
            for (int j = 0; j < parent.transform.childCount; j++)
            {
                // Each node prefab is expected to have a child named Sprite with a SpriteRenderer.
                parent.transform.GetChild(j).transform.Find("Sprite").
                    GetComponent<SpriteRenderer>().color = color;
            }
        }

        /// <summary>
        /// CLEAN FIELDS
        /// </summary>
        internal void Clean()
        {
            // gameObjects is null before the first InitialSetup, so the first build has nothing to
            // destroy.
            if (gameObjects != null)
            {
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    Destroy(gameObjects[i]);
                }
                gameObjects.Clear();
            }

            groups.Clear();
        }
    }
}
