/*
 * Generates random connected groups of cells on a square grid, draws them as prefab nodes, and
 * lets them be edited, loaded and turned into models for saving. Generation seeds the centre cell
 * and grows breadth-first: each processed node adds neighbours by a percent chance that falls
 * after every node, and the attempt restarts with a higher starting chance when too few nodes
 * result. The int grid drives everything else: UpdateInstance syncs scene objects to it,
 * GenerateToModel reads it, and the input and load methods write to it. groupState records whether
 * the grid is new, matches the file, or has been edited since.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GroupGenerator
{
    public class GroupGenerator : MonoBehaviour
    {
        public enum GroupState
        {
            New,
            Saved,
            Edited
        }

        private List<GameObject> groupList = new List<GameObject>();

        [SerializeField]
        private GameObject prefabNode;

        /// <summary>
        /// Percent chances are compared against Random.Range(0, 100), which yields 0 to 99, so a
        /// chance of 100 or more always adds a neighbour and 0 or less never does.
        /// </summary>
        [SerializeField]
        private int baseChance;
        /// <summary>
        /// Subtracted from chance after each processed node, not after each ring: with base 80 and
        /// drop 5, the sixteenth processed node rolls at 5 and later nodes at 0 or less.
        /// </summary>
        [SerializeField]
        private int dropChance;
        /// <summary>
        /// Side length of the square grid; the seed sits at maxGroupSize / 2 on both axes, for
        /// example cell 5 when the side is 11.
        /// </summary>
        [SerializeField]
        private int maxGroupSize;
        /// <summary>
        /// If the frontier empties with fewer nodes than this, generation restarts from the seed
        /// with a higher chance.
        /// </summary>
        [SerializeField]
        private int minimumNodeCount;
        [SerializeField]
        private int stressTestCount;
        /// <summary>
        /// Caps the number of processed nodes across all restarts of one TryCreateGroup call, so an
        /// unreachable minimum still ends with whatever grid exists at that point.
        /// </summary>
        [SerializeField]
        private int maxLoops = 1000;
        /// <summary>
        /// Added to baseChance once for each failed attempt counted in noOfFailedAttempts.
        /// </summary>
        [SerializeField]
        private int chanceIncreaseOnFail;

        /// <summary>
        /// Cell grid indexed [x, y], where 1 marks a node and 0 an empty cell.
        /// </summary>
        private int[,] group;
        /// <summary>
        /// Parallel to group, true where a node object currently exists, so UpdateInstance only
        /// creates or destroys objects for cells whose state changed.
        /// </summary>
        private bool[,] instancedGroup;
        private GameObject[,] instances;
        /// <summary>
        /// Stays -1 until Setup or LoadLevel assigns an ID; copied into every model that
        /// GenerateToModel builds.
        /// </summary>
        private int id = -1;

        /// <summary>
        /// New after generation, Saved after a load or save, Edited after input changes a saved
        /// group; FileManager.SaveGroup uses it to decide between appending and replacing.
        /// </summary>
        private GroupState groupState;
        public GroupState State => groupState;

        /// <summary>
        /// Breadth-first frontier: nodes are taken from the front and new neighbours are appended
        /// at the back.
        /// </summary>
        private List<NodePosition> nodesToProcess;
        private GameObject groupParent;

        private int nodeCount;
        private int chance;
        private int loopCount;
        /// <summary>
        /// ResetGenerateProcess does not reset this, so every failure raises the starting chance of
        /// all later generations in this component.
        /// </summary>
        private int noOfFailedAttempts;
        private int noOfTotalResets;
        private int noOfOneNeighbors;
        private int noOfTwoNeighbors;
        private int noOfThreeNeighbors;
        private int noOfFourNeighbors;

        public int MaxGroupSize => maxGroupSize;

        private class NodePosition
        {
            public int X;
            public int Y;

            public NodePosition(int x, int y)
            {
                this.X = x;
                this.Y = y;
            }
        }

        // Use this for initialization
        void Start()
        {
            Setup(true);
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Setup(true);
            }
        }

        /// <summary>
        /// Allocates fresh grids, seeds the centre cell and queues it. The starting chance includes
        /// the bonus from all earlier failures: base 50, bonus 10 and two failures give 70.
        /// </summary>
        private void ResetGenerateProcess()
        {
            group = new int[maxGroupSize, maxGroupSize];
            instancedGroup = new bool[maxGroupSize, maxGroupSize];
            instances = new GameObject[maxGroupSize, maxGroupSize];

            int startX = maxGroupSize / 2;
            int startY = maxGroupSize / 2;

            group[startX, startY] = 1;

            nodesToProcess = new List<NodePosition>();
            nodesToProcess.Add(new NodePosition(startX, startY));

            nodeCount = 1;

            chance = baseChance;
            chance += chanceIncreaseOnFail * noOfFailedAttempts;
        }

        /// <summary>
        /// Called after a successful save, so the next input edit marks the group Edited.
        /// </summary>
        internal void Saved()
        {
            groupState = GroupState.Saved;
        }

        /// <summary>
        /// Clears the drawn group; for a new group it also takes the lowest ID free in the file.
        /// Unsaved groups are not in the file, so repeated Space presses reuse the same ID until
        /// one is saved.
        /// </summary>
        private void Setup(bool isNew, bool debug = false)
        {
            Clear();

            if (isNew)
            {
                groupState = GroupState.New;

                //Next ID
                id = FileManager.GetNextIDFromFile();
                Debug.Log($"Current ID: {id}");
            }

            TryCreateGroup(debug);
        }

        /// <summary>
        /// Grows a connected blob outward from the centre: each processed node rolls once per side
        /// and queues any neighbour it newly sets. The loop runs at most twice the grid side in
        /// steps, so growth can stop with nodes still waiting in the frontier.
        /// </summary>
        private void TryCreateGroup(bool debug = false)
        {
            ResetGenerateProcess();

            loopCount = maxLoops;

            int stepCount = group.GetLength(0) + group.GetLength(1);

            for (int i = 0; i < stepCount; i++)
            {
                // The frontier is never empty here, because the loop either breaks or reseeds as
                // soon as it empties.
                NodePosition currentPosition = nodesToProcess[0];
                int x = currentPosition.X;
                int y = currentPosition.Y;

                if (chance > Random.Range(0, 100))
                {
                    AddNode(x + 1, y);
                }
                if (chance > Random.Range(0, 100))
                {
                    AddNode(x - 1, y);
                }
                if (chance > Random.Range(0, 100))
                {
                    AddNode(x, y + 1);
                }
                if (chance > Random.Range(0, 100))
                {
                    AddNode(x, y - 1);
                }

                nodesToProcess.RemoveAt(0);
                // Chance falls per processed node, so later nodes rarely expand and the blob stays
                // bounded.
                chance -= dropChance;
                loopCount--;

                if (loopCount <= 0)
                {
                    break;
                }

                if (nodesToProcess.Count == 0 && nodeCount < minimumNodeCount)
                {
                    noOfTotalResets++;
                    noOfFailedAttempts++;

                    // The for increment runs next, so the retry starts at step 1 of stepCount.
                    // Only group is reallocated here; instancedGroup is still all false because
                    // nothing is drawn until after the loop.
                    i = 0; //Resets forloop
                    int startX = maxGroupSize / 2;
                    int startY = maxGroupSize / 2;
                    group = new int[maxGroupSize, maxGroupSize];
                    group[startX, startY] = 1;
                    nodesToProcess.Add(new NodePosition(startX, startY));
                    nodeCount = 1;
                    chance = baseChance;
                    chance += chanceIncreaseOnFail * noOfFailedAttempts;
                    Debug.Log("Resetting");
                }
                else if (nodesToProcess.Count == 0 && nodeCount >= minimumNodeCount)
                {
                    break;
                }
            }

            //Temporary - Stat gathering
            for (int i = 0; i < group.GetLength(0); i++)
            {
                for (int j = 0; j < group.GetLength(1); j++)
                {
                    int neighbourCount = 0;

                    if (group[i, j] == 1)
                    {
                        if (IsValid(i + 1, j) && group[i + 1, j] == 1)
                        {
                            neighbourCount++;
                        }
                        if (IsValid(i - 1, j) && group[i - 1, j] == 1)
                        {
                            neighbourCount++;
                        }
                        if (IsValid(i, j + 1) && group[i, j + 1] == 1)
                        {
                            neighbourCount++;
                        }
                        if (IsValid(i, j - 1) && group[i, j - 1] == 1)
                        {
                            neighbourCount++;
                        }

                        if (neighbourCount == 1)
                        {
                            noOfOneNeighbors++;
                        }
                        else if (neighbourCount == 2)
                        {
                            noOfTwoNeighbors++;
                        }
                        else if (neighbourCount == 3)
                        {
                            noOfThreeNeighbors++;
                        }
                        else if (neighbourCount == 4)
                        {
                            noOfFourNeighbors++;
                        }
                    }
                }
            }

            UpdateInstance();
        }

        /// <summary>
        /// Syncs scene objects with the grid by comparing each cell with instancedGroup: it creates
        /// a prefab at (i, j) for newly set cells and destroys the objects of cleared ones. It then
        /// centres the main camera over the grid, for example at (5, 5, -10) when the side is 11.
        /// </summary>
        private void UpdateInstance()
        {
            if (groupParent == null)
            {
                groupParent = new GameObject("Group");
            }

            for (int i = 0; i < group.GetLength(0); i++)
            {
                for (int j = 0; j < group.GetLength(1); j++)
                {
                    if (group[i, j] == 1 && !instancedGroup[i, j])
                    {
                        //Make
                        GameObject node = Instantiate(prefabNode);
                        // SetParent keeps world position by default, so the node stays at world
                        // (i, j) wherever the parent sits.
                        node.transform.localPosition = new Vector3(i, j);
                        node.transform.SetParent(groupParent.transform);
                        groupList.Add(node);

                        instances[i, j] = node;
                        instancedGroup[i, j] = true;
                    }
                    else if (group[i, j] == 0 && instancedGroup[i, j])
                    {
                        //Destroy
                        GameObject temp = instances[i, j];
                        instances[i, j] = null;
                        instancedGroup[i, j] = false;

                        groupList.Remove(temp);
                        Destroy(temp);
                    }
                }
            }

            Camera.main.transform.position = new Vector3(group.GetLength(0) / 2, group.GetLength(1) / 2, - 10);
        }

        /// <summary>
        /// Bounds check applied before every write to group and before each neighbour read in the
        /// statistics pass.
        /// </summary>
        private bool IsValid(int x, int y)
        {
            if (x > 0 &&
                y > 0 &&
                x < group.GetLength(0) &&
                y < group.GetLength(1))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets and queues a cell only when it is in bounds and still empty, so each cell enters
        /// the frontier at most once and nodeCount counts distinct nodes.
        /// </summary>
        private void AddNode(int x, int y)
        {
            if (IsValid(x, y) && group[x, y] == 0)
            {
                group[x, y] = 1;
                nodesToProcess.Add(new NodePosition(x, y));
                nodeCount++;
            }
        }

        /// <summary>
        /// Only Saved moves to Edited; a New group stays New, so saving it still appends rather
        /// than replaces.
        /// </summary>
        private void UpdateState()
        {
            if (groupState == GroupState.Saved)
            {
                groupState = GroupState.Edited;
            }

            Debug.Log($"State: {groupState.ToString()}");
        }

        /// <summary>
        /// Destroys the node objects and their parent but leaves group, instancedGroup and
        /// instances unchanged; Setup and LoadLevel reallocate those arrays before redrawing.
        /// </summary>
        internal void Clear()
        {
            for (int i = 0; i < groupList.Count; i++)
            {
                Destroy(groupList[i]);
            }

            groupList = new List<GameObject>();

            Destroy(groupParent);
            groupParent = null;
        }

        /// <summary>
        /// Rebuilds the grid from a stored model. Positions are truncated to int and placed through
        /// AddNode, so out-of-range and duplicate positions are skipped. The state becomes Saved,
        /// since the grid now matches the file.
        /// </summary>
        internal void LoadLevel(GroupModel levelModel)
        {
            Clear();
            groupState = GroupState.Saved;

            id = levelModel.ID;

            group = new int[maxGroupSize, maxGroupSize];
            instancedGroup = new bool[maxGroupSize, maxGroupSize];
            instances = new GameObject[maxGroupSize, maxGroupSize];

            for (int i = 0; i < levelModel.Nodes.Count; i++)
            {
                AddNode((int)levelModel.Nodes[i].Position.x, (int)levelModel.Nodes[i].Position.y);
            }

            UpdateInstance();
        }

        /// <summary>
        /// Scans the grid with x in the outer loop and y in the inner one, so nodes come out sorted
        /// by x and then by y; a zero-sized grid leaves the constructor's empty list.
        /// </summary>
        public GroupModel GenerateToModel()
        {
            GroupModel model = new GroupModel();
            model.ID = this.id;

            if (group.Length > 0)
            {
                List<NodeModel> nodes = new List<NodeModel>();

                for (int i = 0; i < group.GetLength(0); i++)
                {
                    for (int j = 0; j < group.GetLength(1); j++)
                    {
                        if (group[i, j] == 1)
                        {
                            nodes.Add(new NodeModel()
                            {
                                Position = new Vector2(i, j)
                            });
                        }
                    }
                }

                model.Nodes = nodes;
            }

            return model;
        }

        /// <summary>
        /// Sets the cell even if it is already set and still calls UpdateState, so clicking an
        /// existing node of a saved group marks it Edited.
        /// </summary>
        internal void InputAddNode(int x, int y)
        {
            if (IsValid(x, y))
            {
                group[x, y] = 1;
                UpdateInstance();
                UpdateState();
            }
        }

        /// <summary>
        /// Clears the cell, redraws, and marks a saved group Edited even if the cell was already
        /// empty.
        /// </summary>
        internal void InputRemoveNode(int x, int y)
        {
            if (IsValid(x, y))
            {
                group[x, y] = 0;
                UpdateInstance();
                UpdateState();
            }
        }
    }
}
