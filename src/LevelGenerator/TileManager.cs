/*
 * Turns a scenario blueprint of tile groups into a flat list of typed NodeTiles for one level.
 * Setup gathers every group's nodes into level coordinates and builds an occupancy grid from them.
 * A water pass then drops a vertical river from the top row, bridges it so every land zone stays
 * reachable, and rejects rivers that cross locked place positions. Each group is then filled in
 * order: river tiles first, then fixed features such as place, exit, boss, start and unique tiles,
 * then random features and weighted resources, and finally Empty for whatever is left. Most
 * placements draw cells from a per-group available list and remove them, and finished tiles are
 * shifted to level coordinates and appended to Tiles.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace LevelGenerator
{
    public class TileManager: MonoBehaviour
    {
        /// <summary>
        /// Pairs a direction in which the exit can open with the level-space position of the cell
        /// that will hold the ExitEntry tile. HandleExit builds one of these for each open
        /// direction of each candidate cell and keeps the chosen one in exitOptions.
        /// </summary>
        public class ExitSpawnOptions
        {
            public enum Direction
            {
                Left, Right, Up, Down
            }

            public Direction ExitDirection;
            public Vector2 ExitPosition;

            public ExitSpawnOptions(Direction direction, Vector2 position)
            {
                ExitDirection = direction;
                ExitPosition = position;
            }
        }

        /// <summary>
        /// Holds the option chosen by the last successful HandleExit. Setup never resets it, so a
        /// scenario without an exit group keeps the previous value.
        /// </summary>
        public ExitSpawnOptions ExitOptions { get { return exitOptions; } }

        [SerializeField]
        GameObject prefabGroupGenerator;

        [SerializeField]
        GameObject prefabBlueprintManager;

        [SerializeField]
        GameObject prefabGround;

        [SerializeField]
        PlaceManager placeManager;

        [SerializeField]
        List<ResourceState> resourceStates;

        [SerializeField]
        bool showInstances;

        /// <summary>
        /// Created in InitialSetup and used by CreateInstances to look up a prefab for each tile
        /// type; Clean destroys its GameObject.
        /// </summary>
        BlueprintManager blueprintManager;

        /// <summary>
        /// Read from a temporary GroupGenerator instance; it sets the size of the square grid that
        /// CreateTileArray builds.
        /// </summary>
        int maxGroupSize;
        bool isSetup = false;
        bool isProduction;

        /// <summary>
        /// Tiles built for the group being processed. They stay in group-local coordinates until
        /// Setup shifts them at the end of that group's pass.
        /// </summary>
        List<NodeTile> currentGroupTiles;
        /// <summary>
        /// Cells of the current group still free for placement, in group-local coordinates. Each
        /// placement removes its cell so later steps cannot reuse it.
        /// </summary>
        List<Vector2> currentAvailableList;
        public List<NodeTile> Tiles { get { return tiles; } }
        List<NodeTile> tiles = new List<NodeTile>();

        public List<NodeTile> GlobalWaterList { get { return globalWaterList; } }
        /// <summary>
        /// River tiles in level coordinates, typed Water, Bridge or NeckenRock. DistributeWater
        /// rebuilds this list for each start position it tries.
        /// </summary>
        List<NodeTile> globalWaterList;

        ScenarioBlueprint currentScenarioBlueprint;
        GroupBlueprint currentScenarioGroup;
        /// <summary>
        /// Node positions of every group shifted into level coordinates. They feed the occupancy
        /// grid, the water start candidates and the rock check.
        /// </summary>
        List<Vector2> currentScenarioAllTiles;
        LoopPackage currentLoopPackage;

        List<GameObject> gameObjects = new List<GameObject>();

        /// <summary>
        /// Offsets that turn level coordinates into levelArray indices. Each equals minus the
        /// smallest x or y that SetLevelAsArray finds.
        /// </summary>
        int arrayDisplaceX;
        int arrayDisplaceY;
        /// <summary>
        /// Occupancy grid of the level: 1 where some group has a node, 0 elsewhere.
        /// </summary>
        int[,] levelArray;
        ExitSpawnOptions exitOptions;
        bool successfulWater;
        Vector2 waterStartPosition;
        Vector2 waterEndPosition;
        /// <summary>
        /// Columns the river may start from. Each attempt removes the one it picks, which bounds
        /// the retry loop in DistributeWater.
        /// </summary>
        List<Vector2> possibleWaterStartPosition;
        /// <summary>
        /// Highest and lowest y over all level tiles; the river always starts at levelMaxY.
        /// </summary>
        float levelMaxY;
        float levelMinY;

        /// <summary>
        /// Creates the blueprint manager and copies MaxGroupSize from a GroupGenerator instance
        /// that is destroyed right away. It also resets the instance and tile lists, and isSetup
        /// limits all of this to the first Setup call.
        /// </summary>
        void InitialSetup()
        {
            blueprintManager = Instantiate(prefabBlueprintManager).GetComponent<BlueprintManager>();
            GroupGenerator.GroupGenerator groupGenerator = Instantiate(prefabGroupGenerator).GetComponent<GroupGenerator.GroupGenerator>();
            maxGroupSize = groupGenerator.MaxGroupSize;
            Destroy(groupGenerator.gameObject);

            gameObjects = new List<GameObject>();
            tiles = new List<NodeTile>();

			isSetup = true;
        }

        /// <summary>
        /// Builds the tile list for a scenario. The water pass only ever sets success to false, so
        /// the caller must pass it in as true or Setup stops right after the water pass. On any
        /// failure Setup returns early and Tiles holds only what was added so far.
        /// </summary>
        internal void Setup(ScenarioBlueprint scenario, LoopPackage loopPackage, ScenarioPlan scenarioPlan, ref bool success)
        {
            currentScenarioBlueprint = scenario;
            currentLoopPackage = loopPackage;

            isProduction = true;

            globalWaterList = new List<NodeTile>();
            successfulWater = false;

            if (!isSetup)
            {
                InitialSetup();
            }

            // Clean empties tiles and destroys earlier instances. It runs after InitialSetup, so
            // the tile list is empty when the water pass adds the Necken rock to it.
            Clean();

            currentScenarioAllTiles = new List<Vector2>();

            // Collects every group's nodes in level coordinates. The grid must exist before
            // DistributeWater, because AddBridgesInLevel copies it and GetArrayValueAndWater reads
            // it during exit placement.
            for (int j = 0; j < scenario.Groups.Count; j++)
            {
                List<Vector2> availableFromGroup = CreateAvailableList(scenario.Groups[j].Group);

                for (int i = 0; i < availableFromGroup.Count; i++)
                {
                    availableFromGroup[i] += scenario.Groups[j].Position;
                }

                currentScenarioAllTiles.AddRange(availableFromGroup);
            }

            SetLevelAsArray();

            DistributeWater(scenarioPlan, ref success);

            if (!success)
            {
                return;
            }

            // Each group gets a fresh available list in group-local coordinates. The order of the
            // steps below decides which feature wins a cell, since each step removes what it
            // takes.
            for (int k = 0; k < scenario.Groups.Count; k++)
            {
                currentAvailableList = CreateAvailableList(scenario.Groups[k].Group);
                currentScenarioGroup = scenario.Groups[k];
                currentGroupTiles = new List<NodeTile>();

                // Water goes first so that its cells leave the available list before any feature
                // can be placed on the river.
                if (successfulWater)
                {
                    HandleWaterInGroup();
                }

				// SetupResources only returns false when no exit position exists, and that aborts
				// the whole setup.
				success = SetupResources(scenarioPlan);
				
				if (!success)
				{
					return;
				}

				// Every cell no feature took becomes an Empty tile, so each remaining node still
				// gets a tile.
				for (int l = 0; l < currentAvailableList.Count; l++)
				{
					AddTile(currentGroupTiles, currentAvailableList[l], BlueprintManager.TileType.Empty);
				}

				// HandleNeckenLevelSpecials scans the tiles field. At this point that field holds
				// earlier groups' finished tiles and the rock, but not the current group's tiles.
				if (scenarioPlan.Boss == EnemyManager.EnemyType.Boss_Necken)
				{
					HandleNeckenLevelSpecials();
				}

                if (showInstances)
                {
                    CreateInstances(currentGroupTiles, scenario.Groups[k].Group, k);
                }

                // Tiles are shifted by the Position of the group's Group only after previews are
                // built, because CreateInstances places them relative to a parent that already
                // sits at the group position.
                for (int m = 0; m < currentGroupTiles.Count; m++)
                {
                    currentGroupTiles[m].Position += scenario.Groups[k].Group.Position;
                }

                tiles.AddRange(currentGroupTiles);
            }
        }
        // Special
        void HandleNeckenLevelSpecials()
        {
            // Turns every BossSpawn and HiddenChest in the committed tile list into Empty.
            // SetupResources also never adds a BossSpawn on Necken levels.
            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].Type == BlueprintManager.TileType.BossSpawn)
                {
                    tiles[i].Type = BlueprintManager.TileType.Empty;
                }

                if (tiles[i].Type == BlueprintManager.TileType.HiddenChest)
                {
                    tiles[i].Type = BlueprintManager.TileType.Empty;
                }
            }
        }

        /// <summary>
        /// Places the current group's features in priority order. Place, exit with its hidden
        /// chest, boss spawn, player start and unique tiles come first, then berries, stump, chest,
        /// repair and trap, then weighted resources. Each one draws a random free cell, so once the
        /// list runs dry later items are silently skipped; only vital items log a warning.
        /// </summary>
        bool SetupResources(ScenarioPlan scenarioPlan)
        {
            // first tiles for group
            if (currentScenarioGroup.ContainsPlace) 
            { 
				// AddPlace copies a fixed blueprint at a fixed position, so it runs before
				// anything random can take one of its cells.
				AddPlace();
            }

            if (currentScenarioGroup.ContainsExit) 
            {
                // The hidden chest is placed even when no exit fits; the false result is only
                // returned after it.
                bool hasExit = HandleExit();

				AddTileAtRandomPosition(BlueprintManager.TileType.HiddenChest, true);

                if (!hasExit) return false;
			}

            // Necken levels get no BossSpawn here.
            if (currentScenarioGroup.ContainsBoss && scenarioPlan.Boss != EnemyManager.EnemyType.Boss_Necken) // Specialbos
            {
				AddTileAtRandomPosition(BlueprintManager.TileType.BossSpawn, true);
            }

            if (currentScenarioGroup.StartArea) 
            {
				HandleStart(scenarioPlan);
            }

            if (currentScenarioGroup.UniqueTiles.Count > 0) 
            {
				HandleUniqueTiles(scenarioPlan);
			}


            // rest of tiles

            // Berries
            if (currentScenarioGroup.GroupIndex != 0)
            {
                // Berries are skipped in the group with GroupIndex 0, even when ContainsBerry is
                // set.
                if (currentScenarioGroup.ContainsBerry)
                {
                    AddTileAtRandomPosition(BlueprintManager.TileType.Berries);
                }
            }
			
			if (currentScenarioGroup.ContainsSpawn) 
            {
				AddTileAtRandomPosition(BlueprintManager.TileType.TreeStump); 
            }
  
            if (currentScenarioGroup.ContainsChest)
            {
				AddTileAtRandomPosition(BlueprintManager.TileType.Chest);
            }

            if (currentScenarioGroup.ContainsRepair)
            {
				AddTileAtRandomPosition(BlueprintManager.TileType.Repair);
            }

            if (currentScenarioGroup.ContainsTrap)
            {
				AddTileAtRandomPosition(BlueprintManager.TileType.TrapBear);
			}
			

            // Resources
            ResourceState resourceState = resourceStates[UnityEngine.Random.Range(0, resourceStates.Count)];
            // A random ResourceState sets the count range. MaxCount is inclusive because the
            // integer Random.Range excludes its upper bound. Example: MinCount 2 and MaxCount 4
            // give 2, 3 or 4 resources.
            int currentNumOfResources = UnityEngine.Random.Range(resourceState.MinCount, resourceState.MaxCount+1);
            List<TableResourceTileDistribution.TileWeight> tileWeights = currentLoopPackage.ResourceTileDistribution.TileWeights;

            int weightSum = 0;

            // The total is summed once, before any draws.
            for (int i = 0; i < tileWeights.Count; i++)
            {
                weightSum += tileWeights[i].Weight;
            }

            for (int i = 0; i < currentNumOfResources; i++)
            {
                // Weighted draw over 0..weightSum inclusive. Walking the running total, the first
                // entry that still has weight and whose total reaches the roll is chosen. Example:
                // weights 3 and 1 give a sum of 4; a roll of 0 to 3 picks the first entry and a
                // roll of 4 picks the second.
                int randomResourceTile = UnityEngine.Random.Range(0, weightSum + 1);
                int buffer = 0;

                for (int j = 0; j < tileWeights.Count; j++)
                {
                    buffer += tileWeights[j].Weight;

                    if (tileWeights[j].Weight > 0 && randomResourceTile <= buffer) // Choose resource
                    {
                        AddTileAtRandomPosition(tileWeights[j].Tile);
						// Each pick spends one unit of that entry's weight in the loop package's
						// own list. Weights therefore act as a stock that later groups also draw
						// down, and an entry at zero is never chosen again. If no entry qualifies,
						// that draw places nothing.
						tileWeights[j].Weight -= 1;

						break;
                    }
                }
            }

            // Warns when every weight in the package has been used up.
            bool ranOut = true;

            for (int i = 0; i < tileWeights.Count; i++)
            {
                if (tileWeights[i].Weight > 0)
                {
                    ranOut = false;
                    break;
                }
            }

            if (ranOut)
            {
                Debug.LogWarning("[Generator] Ran out of resource tiles!");
            }

            return true;
		}

        /// <summary>
        /// Places each unique tile of the group at a random free cell, in list order; the plan
        /// argument is not read.
        /// </summary>
        void HandleUniqueTiles(ScenarioPlan scenarioPlan)
        {
			for (int i = 0; i < currentScenarioGroup.UniqueTiles.Count; i++)
			{
				AddTileAtRandomPosition(currentScenarioGroup.UniqueTiles[i]);
			}
		}

        /// <summary>
        /// On Necken levels the player starts on the group cell farthest, by Manhattan distance,
        /// from the rock, measured in level coordinates. On other levels the start goes to a random
        /// free cell.
        /// </summary>
        void HandleStart(ScenarioPlan scenarioPlan)
        {
            if (scenarioPlan.Boss == EnemyManager.EnemyType.Boss_Necken)
            {
                Vector2Int rockPositionInt = new Vector2Int();

                // Reads the NeckenRock that DistributeWater put in tiles. If several match, the
                // last one wins; if none is found, the origin is used.
                for (int i = 0; i < tiles.Count; i++)
                {
                    if (tiles[i].Type == BlueprintManager.TileType.NeckenRock)
                    {
                        rockPositionInt = new Vector2Int((int)tiles[i].Position.x, (int)tiles[i].Position.y);
                    }
                }

                // find the tile farthest from the rock
                int shortestDistance = -1;
                int index = -1;

                // shortestDistance starts at -1 and keeps the largest distance seen, so the first
                // cell always qualifies and ties keep the earlier index. Example: rock at (5,3),
                // group at (2,0) and cell (1,1) give |1-5+2| + |1-3| = 4.
                for (int i = 0; i < currentAvailableList.Count; i++)
                {
                    int xOffset = (int)currentAvailableList[i].x - rockPositionInt.x;
                    int yOffset = (int)currentAvailableList[i].y - rockPositionInt.y;
                    xOffset += (int)currentScenarioGroup.Position.x;
                    yOffset += (int)currentScenarioGroup.Position.y;
                    xOffset = Mathf.Abs(xOffset);
                    yOffset = Mathf.Abs(yOffset);

                    if (xOffset + yOffset > shortestDistance)
                    {
						shortestDistance = xOffset + yOffset;
						index = i;
                    }
                }

                AddTile(currentGroupTiles, currentAvailableList[index], BlueprintManager.TileType.PlayerStart);
                currentAvailableList.RemoveAt(index);
            }
            else
            {
				AddTileAtRandomPosition(BlueprintManager.TileType.PlayerStart, true);
			}
        }

        /// <summary>
        /// Finds an edge cell of the current group from which a three-cell corridor leads out of
        /// the level in some direction. It places an ExitEntry on that cell and an Exit one step
        /// outside it, and records the choice in exitOptions. It returns false when no candidate
        /// exists.
        /// </summary>
        bool HandleExit()
        {
            List<Vector2> availableCopy = new List<Vector2>();
            availableCopy.AddRange(currentAvailableList);
  
            // turns position from relative to group to all
            for (int i = 0; i < availableCopy.Count; i++)
            {
                // Works on a copy in level coordinates so the vacancy checks can use levelArray
                // and the global water list.
                availableCopy[i] += currentScenarioGroup.Position;
            }

            // remove the ones that have more than two neighbours
            for (int i = availableCopy.Count - 1; i >= 0; i--)
            {
                // Counts orthogonal neighbours within the same group. Cells with three or four are
                // interior and are dropped, leaving edge and corner cells. Neighbours in other
                // groups are not counted here, but the vacancy checks below catch them.
                int numOfNeightbours = 0;

                for (int j = 0; j < currentAvailableList.Count; j++)
                {
                    Vector2 neighbour = currentAvailableList[j] + currentScenarioGroup.Position;

                    if (availableCopy[i] + new Vector2(1f, 0f) == neighbour)
                    {
                        numOfNeightbours++;
                        continue;
                    }
                    if (availableCopy[i] + new Vector2(-1f, 0f) == neighbour)
                    {
                        numOfNeightbours++;
                        continue;
                    }
                    if (availableCopy[i] + new Vector2(0f, 1f) == neighbour)
                    {
                        numOfNeightbours++;
                        continue;
                    }
                    if (availableCopy[i] + new Vector2(0f, -1f) == neighbour)
                    {
                        numOfNeightbours++;
                        continue;
                    }
                }

                if (numOfNeightbours > 2)
                {
                    availableCopy.RemoveAt(i);
                }
            }

            // remove the ones that does not have space for exit and entry tiles in a straight line
            List<ExitSpawnOptions> validExitDirections = new List<ExitSpawnOptions>();

            // A direction is open when the three cells straight out and the two cells beside the
            // first step hold neither a level tile nor water. Example: a candidate at (4,2) facing
            // Left needs (3,2), (2,2), (1,2), (3,3) and (3,1) all vacant. One candidate can yield
            // up to four options.
            for (int i = availableCopy.Count - 1; i >= 0; i--)
            {
                bool canPutExitLeft = true;
                bool canPutExitRight = true;
                bool canPutExitUp = true;
                bool canPutExitDown = true;

                if (GetArrayValueAndWater(availableCopy[i] + new Vector2(-1f, 0f)) == 1 || // the following tiles to the left
                   GetArrayValueAndWater(availableCopy[i] + new Vector2(-2f, 0f)) == 1 || // is not vacant
                   GetArrayValueAndWater(availableCopy[i] + new Vector2(-3f, 0f)) == 1 ||
                   GetArrayValueAndWater(availableCopy[i] + new Vector2(-1f, 1f)) == 1 ||
                   GetArrayValueAndWater(availableCopy[i] + new Vector2(-1f, -1f)) == 1)
                {
                    canPutExitLeft = false;
                }

                if (GetArrayValueAndWater(availableCopy[i] + new Vector2(1f, 0f)) == 1 || // the following tiles to the right
                  GetArrayValueAndWater(availableCopy[i] + new Vector2(2f, 0f)) == 1 || // is not vacant
                  GetArrayValueAndWater(availableCopy[i] + new Vector2(3f, 0f)) == 1 ||
                  GetArrayValueAndWater(availableCopy[i] + new Vector2(1f, 1f)) == 1 ||
                  GetArrayValueAndWater(availableCopy[i] + new Vector2(1f, -1f)) == 1)
                {
                    canPutExitRight = false;
                }

                if (GetArrayValueAndWater(availableCopy[i] + new Vector2(0f, 1f)) == 1 || // the following tiles up
                  GetArrayValueAndWater(availableCopy[i] + new Vector2(0f, 2f)) == 1 || // is not vacant
                  GetArrayValueAndWater(availableCopy[i] + new Vector2(0f, 3f)) == 1 ||
                  GetArrayValueAndWater(availableCopy[i] + new Vector2(1f, 1f)) == 1 || 
                  GetArrayValueAndWater(availableCopy[i] + new Vector2(-1f, 1f)) == 1)
                {
                    canPutExitUp = false;
                }

                if (GetArrayValueAndWater(availableCopy[i] + new Vector2(0f, -1f)) == 1 || // the following tiles down
                  GetArrayValueAndWater(availableCopy[i] + new Vector2(0f, -2f)) == 1 || // is not vacant
                  GetArrayValueAndWater(availableCopy[i] + new Vector2(0f, -3f)) == 1 ||
                  GetArrayValueAndWater(availableCopy[i] + new Vector2(1f, -1f)) == 1 || 
                  GetArrayValueAndWater(availableCopy[i] + new Vector2(-1f, -1f)) == 1)
                {
                    canPutExitDown = false;
                }

                if (canPutExitLeft)
                {
                    validExitDirections.Add(new ExitSpawnOptions(ExitSpawnOptions.Direction.Left, availableCopy[i]));
                }

                if (canPutExitRight)
                {
                    validExitDirections.Add(new ExitSpawnOptions(ExitSpawnOptions.Direction.Right, availableCopy[i]));
                }

                if (canPutExitUp)
                {
                    validExitDirections.Add(new ExitSpawnOptions(ExitSpawnOptions.Direction.Up, availableCopy[i]));
                }

                if (canPutExitDown)
                {
                    validExitDirections.Add(new ExitSpawnOptions(ExitSpawnOptions.Direction.Down, availableCopy[i]));
                }
            }

            if (validExitDirections.Count == 0)
            {
                Debug.LogError("No valid spawn point for exit tile!");
                return false;
            }

            // Choose direction and place exit
            ExitSpawnOptions chosen = validExitDirections[UnityEngine.Random.Range(0, validExitDirections.Count)];
            // Picks uniformly among all candidate-direction pairs, then converts back to
            // group-local coordinates for the tiles.
            Vector2 exitPosition = chosen.ExitPosition;

            exitPosition -= currentScenarioGroup.Position;

            Vector2 exitTile = exitPosition;
            Vector2 entryTile = exitPosition;

            // The entry stays on the candidate cell, while the exit moves one step in the chosen
            // direction onto a cell the vacancy check found outside the level.
            if (chosen.ExitDirection == ExitSpawnOptions.Direction.Left)
            {
                exitTile += new Vector2(-1f, 0f);
                entryTile = exitPosition;
            }
            else if (chosen.ExitDirection == ExitSpawnOptions.Direction.Right)
            {
                exitTile += new Vector2(1f, 0f);
                entryTile = exitPosition;
            }
            else if (chosen.ExitDirection == ExitSpawnOptions.Direction.Up)
            {
                exitTile += new Vector2(0f, 1f);
                entryTile = exitPosition;
            }
            else if (chosen.ExitDirection == ExitSpawnOptions.Direction.Down)
            {
                exitTile += new Vector2(0f, -1f);
                entryTile = exitPosition;
            }

            // The exit cell holds no group node, so only the entry removal frees a node here.
            currentAvailableList.Remove(exitTile);
            AddTile(currentGroupTiles, exitTile, BlueprintManager.TileType.Exit);

            currentAvailableList.Remove(entryTile);
            AddTile(currentGroupTiles, entryTile, BlueprintManager.TileType.ExitEntry);

            // exitOptions keeps the level-space position of the entry cell.
            exitOptions = chosen;

            return true;
        }

        /// <summary>
        /// Builds levelArray as the bounding box of all level tiles. Example: x from -2 to 3 and y
        /// from 0 to 4 give arrayDisplaceX 2, arrayDisplaceY 0 and a 6 by 5 grid, with x = -2
        /// landing at index 0.
        /// </summary>
        void SetLevelAsArray()
        {
            float uniqueMinY = float.MaxValue;
            float uniqueMinX = float.MaxValue;
            float uniqueMaxY = float.MinValue;
            float uniqueMaxX = float.MinValue;

            for (int i = 0; i < currentScenarioAllTiles.Count; i++)
			{
                if (currentScenarioAllTiles[i].x < uniqueMinX)
				{
					uniqueMinX = currentScenarioAllTiles[i].x;
                }
                if (currentScenarioAllTiles[i].y < uniqueMinY)
				{
					uniqueMinY = currentScenarioAllTiles[i].y;
                }
                if (currentScenarioAllTiles[i].x > uniqueMaxX)
				{
					uniqueMaxX = currentScenarioAllTiles[i].x;
                }
                if (currentScenarioAllTiles[i].y > uniqueMaxY)
				{
					uniqueMaxY = currentScenarioAllTiles[i].y;
				}
			}

            arrayDisplaceX = -(int)uniqueMinX;
			arrayDisplaceY = -(int)uniqueMinY;

			int width = ((int)uniqueMaxX - (int)uniqueMinX) + 1;
			int height = ((int)uniqueMaxY - (int)uniqueMinY) + 1;

			int[,] temp = new int[width, height];

            for (int i = 0; i < currentScenarioAllTiles.Count; i++)
			{
                Vector2 relPos = currentScenarioAllTiles[i];
                temp[(int)relPos.x + arrayDisplaceX, (int)relPos.y + arrayDisplaceY] = 1;
			}

			levelArray = temp;
		}

        /// <summary>
        /// Returns the grid value at a level position, or 0 for any position outside the grid, so
        /// neighbour checks near the border need no bounds handling.
        /// </summary>
        int GetArrayValue(Vector2 position)
        {
			if ((int)position.x + arrayDisplaceX < 0) return 0;
			if ((int)position.y + arrayDisplaceY < 0) return 0;
			if ((int)position.x + arrayDisplaceX >= levelArray.GetLength(0)) return 0;
			if ((int)position.y + arrayDisplaceY >= levelArray.GetLength(1)) return 0;

			int x = (int)position.x + arrayDisplaceX;
			int y = (int)position.y + arrayDisplaceY;

            return levelArray[x, y];
        }

        /// <summary>
        /// Works like GetArrayValue but also reports 1 for any river tile, including river cells
        /// the grid marks 0. The comparison uses truncated integer coordinates.
        /// </summary>
        int GetArrayValueAndWater(Vector2 position)
        {
            int arrayValue = GetArrayValue(position);

            for (int i = 0; i < globalWaterList.Count; i++)
            {
                if ((int)position.x == (int)globalWaterList[i].Position.x && (int)position.y == (int)globalWaterList[i].Position.y)
                {
                    return 1;
                }
            }

            return arrayValue;
        }

		bool TEMP_OVERRIDE_ALLOWED = true;
		/// <summary>
		/// True when there is no loop package, when the package allows all tiles, or when the type
		/// is in AllowedTiles.
		/// </summary>
		bool TileAllowedInLoop(BlueprintManager.TileType type)
		{
			if (currentLoopPackage == null || currentLoopPackage.AllowAllTiles) return true;

			for (int i = 0; i < currentLoopPackage.AllowedTiles.Count; i++)
			{
				if (type == currentLoopPackage.AllowedTiles[i])
				{
					return true;
				}
			}

			return false;
        }

		/// <summary>
		/// While TEMP_OVERRIDE_ALLOWED is true, the loop filter never blocks a tile. Otherwise the
		/// tile takes a random free cell of the current group, and that cell leaves the list. With
		/// no free cell nothing is added, and vital only decides whether that is logged.
		/// </summary>
		void AddTileAtRandomPosition(BlueprintManager.TileType type, bool vital = false)
		{
			if (!TileAllowedInLoop(type) && !TEMP_OVERRIDE_ALLOWED) 
			{
				Debug.Log(type.ToString() + " not allowed by loop");
				return;
			}

			if (currentAvailableList.Count > 0)
			{
				AddTile(currentGroupTiles, GetRandomNode(currentAvailableList), type);
			}
			else
			{
                if (vital)
                {
					Debug.LogWarning("Could not fit: " + type.ToString());
                }
			}
        }

        /// <summary>
        /// Copies each tile of the place blueprint to PlacePosition plus its offset and removes
        /// that cell from the available list. A group without a blueprint adds nothing.
        /// </summary>
        void AddPlace()
        {
            PlaceBlueprint blueprint = currentScenarioGroup.PlaceBlueprint;
            Vector2 position = currentScenarioGroup.PlacePosition;

            if (blueprint == null) return;

            for (int i = 0; i < blueprint.Tiles.Count; i++)
            {
                AddTile(currentGroupTiles, position + blueprint.Tiles[i].Position, blueprint.Tiles[i].Type);
                currentAvailableList.Remove(position + blueprint.Tiles[i].Position);
            }
        }

        /// <summary>
        /// Returns a maxGroupSize square grid that marks the parent's nodes with 1; node
        /// coordinates must lie in 0..maxGroupSize-1.
        /// </summary>
        int[,] CreateTileArray(Group parent)
        {
            int[,] array = new int [maxGroupSize, maxGroupSize];

            for (int i = 0; i < parent.Nodes.Count; i++)
            {
                Vector2 pos = parent.Nodes[i];
                array[(int)pos.x, (int)pos.y] = 1;
            }

            return array;
        }

        /// <summary>
        /// Returns a fresh list of the parent's node positions, so removals during placement leave
        /// the Group untouched.
        /// </summary>
        List<Vector2> CreateAvailableList(Group parent)
        {
            List<Vector2> availablePositions = new List<Vector2>();

            for (int i = 0; i < parent.Nodes.Count; i++)
            {
                availablePositions.Add(parent.Nodes[i]);
            }

            return availablePositions;
        }

        /// <summary>
        /// Picks a uniformly random element and by default removes it by value. An empty list
        /// returns a (float.MinValue, float.MinValue) sentinel instead of throwing.
        /// </summary>
        Vector2 GetRandomNode(List<Vector2> list, bool removeFromList = true)
        {
            if (list.Count == 0)
            {
                return new Vector2(float.MinValue, float.MinValue);
            }

            Vector2 node = list[UnityEngine.Random.Range(0, list.Count)];

            if (removeFromList)
            {
                list.Remove(node);
            }

            return node;
        }

        /// <summary>
        /// Linear search for an exact match in the current available list.
        /// </summary>
        bool PositionAvailable(Vector2 position)
        {
            for (int i = 0; i < currentAvailableList.Count; i++)
            {
                if (currentAvailableList[i] == position)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Appends to the list passed in, which hides the tiles field of the same name.
        /// </summary>
        void AddTile(List<NodeTile> tiles, Vector2 node, BlueprintManager.TileType type)
        {
            NodeTile newTile = new NodeTile() { Position = node, Type = type };

            tiles.Add(newTile);
        }

        /// <summary>
        /// Builds a preview under a parent object placed at the group's position. For each tile it
        /// adds a ground prefab and the prefab for the tile's type at the tile's local position,
        /// then removes their Ground and Tile components so only visuals remain. The parent is
        /// recorded in gameObjects once per tile so that Clean can destroy it.
        /// </summary>
        void CreateInstances(List<NodeTile> list, Group group, int index)
        {
            GameObject emptyParent = new GameObject("Tiles #" + index);
            emptyParent.transform.position = group.Position;

            for (int i = 0; i < list.Count; i++)
            {
                GameObject temp = Instantiate(prefabGround);
                temp.transform.SetParent(emptyParent.transform);
                temp.transform.localPosition = list[i].Position;
                Destroy(temp.GetComponent<Ground>());

                GameObject temp2 = Instantiate(blueprintManager.GetPrefabForType(list[i].Type));
                temp2.transform.SetParent(emptyParent.transform);
                temp2.transform.localPosition = list[i].Position;
                Destroy(temp2.GetComponent<Tile>());

                gameObjects.Add(emptyParent);
            }
        }

        /// <summary>
        /// Destroys the recorded preview objects and the blueprint manager's object, and empties
        /// the tile list.
        /// </summary>
        internal void Clean()
        {
            for (int i = 0; i < gameObjects.Count; i++)
            {
                Destroy(gameObjects[i]);
            }

            gameObjects.Clear();
            tiles.Clear();

            if (blueprintManager != null)
            {
                Destroy(blueprintManager.gameObject);
            }
        }

        // Water
        class BridgeConnection
        {
            /// <summary>
            /// Zone labels of the two land cells a bridge would join, plus the bridge cell and both
            /// land cells as levelArray indices.
            /// </summary>
            public int ZoneA;
            public int ZoneB;
            public Vector2 PositionBridge;
            public Vector2 PositionZoneA;
            public Vector2 PositionZoneB;
        }

        public Vector2 WaterStartPosition { get { return waterStartPosition; } }
        public Vector2 WaterEndPosition { get { return waterEndPosition; } }
        public bool SuccessfulWater { get { return successfulWater; } }
        
        /// <summary>
        /// Tries start columns in random order until a river both keeps every land zone connected
        /// through bridges and avoids locked place cells. After each failed try it resets the river
        /// and every group's HasWater. On Necken levels it then turns one suitable river tile into
        /// the rock; if none qualifies, both successfulWater and success become false.
        /// </summary>
        void DistributeWater(ScenarioPlan plan, ref bool success)
        {
            bool waterClearOfPlaces = false;

            SetWaterStartPositions();

            // Each pick removes its candidate, so the loop ends after at most one try per start
            // candidate.
            while (!successfulWater && possibleWaterStartPosition.Count > 0)
            {
                PickWaterStartPosition();

           		CreateRiverFromStartPosition();

                bool bridgesLegit = AddBridgesInLevel();
                // True when no water lies on a locked place position.
                waterClearOfPlaces = CheckWaterPlaceCollision();

                if (bridgesLegit && waterClearOfPlaces)
                {
                    successfulWater = true;
                }
                else
                {
                    globalWaterList.Clear();

                    for (int i = 0; i < currentScenarioBlueprint.Groups.Count; i++)
                    {
                        currentScenarioBlueprint.Groups[i].HasWater = false;
                    }
                }
            }

            if (!successfulWater)
            {
				Debug.Log("No valid water start positions");
            }

            // Add rock
            if (plan.Boss == EnemyManager.EnemyType.Boss_Necken)
            {
                // A rock tile must be plain water with a level tile directly left or right of it
                // and no bridge directly above or below it. Example: water at (3,2) with land at
                // (2,2) qualifies unless (3,3) or (3,1) is a bridge.
                List<NodeTile> validRockTiles = new List<NodeTile>();

                for (int i = 0; i < globalWaterList.Count; i++)
                {
					if (globalWaterList[i].Type != BlueprintManager.TileType.Bridge)
					{
                        bool isValid = false;

                        for ( int j = 0; j < currentScenarioAllTiles.Count; j++)
						{
                            Vector2 all = new Vector2(currentScenarioAllTiles[j].x, currentScenarioAllTiles[j].y);

                            if (globalWaterList[i].Position == all + new Vector2(1f, 0f) ||
                                globalWaterList[i].Position == all + new Vector2(-1f, 0f))
                            {
								isValid = true;
								break;
                            }
						}

						if (isValid == true)
						{
							for (int j = 0; j < globalWaterList.Count; j++)
							{
								if (globalWaterList[j].Type == BlueprintManager.TileType.Bridge)
								{
									if (globalWaterList[j].Position == globalWaterList[i].Position + new Vector2(0f, 1f) ||
										globalWaterList[j].Position == globalWaterList[i].Position + new Vector2(0f, -1f))
									{
										isValid = false;
										break;
									}
								}
							}
						}

                        if (isValid == true)
                        {
                            validRockTiles.Add(globalWaterList[i]);
                        }
					}
                }

                if (validRockTiles.Count > 0)
                {
					NodeTile chosenForRock = validRockTiles[UnityEngine.Random.Range(0, validRockTiles.Count)];
					// The rock replaces the river tile's type, so HandleWaterInGroup lays it as a
					// group tile as well. A separate copy goes into tiles for HandleStart to find.
					chosenForRock.Type = BlueprintManager.TileType.NeckenRock;

					tiles.Add(new NodeTile { Position = chosenForRock.Position, Type = BlueprintManager.TileType.NeckenRock });
                }
                else
                {
                    successfulWater = false;
                    success = false;
                }
            }
        }

        /// <summary>
        /// Keeps only tiles with no other tile above them in the same column and records the
        /// level's vertical extent. Example: a column with tiles at y 0, 1 and 2 keeps only (x, 2).
        /// </summary>
        void SetWaterStartPositions()
        {
            possibleWaterStartPosition = new List<Vector2>();
            possibleWaterStartPosition.AddRange(currentScenarioAllTiles);

            levelMaxY = float.MinValue;
            levelMinY = float.MaxValue;

            for (int i = 0; i < currentScenarioAllTiles.Count; i++)
            {
                if (currentScenarioAllTiles[i].y > levelMaxY)
                {
                    levelMaxY = currentScenarioAllTiles[i].y;
                }
                if (currentScenarioAllTiles[i].y < levelMinY)
                {
                    levelMinY = currentScenarioAllTiles[i].y;
                }
            }

			waterStartPosition = Vector2.zero;

            for (int i = possibleWaterStartPosition.Count - 1; i >= 0; i-- )
            {
                for (int j = 0; j < currentScenarioAllTiles.Count; j++)
                {
                    if ((int)possibleWaterStartPosition[i].x == (int)currentScenarioAllTiles[j].x && (int)possibleWaterStartPosition[i].y < (int)currentScenarioAllTiles[j].y)
                    {
						possibleWaterStartPosition.Remove(possibleWaterStartPosition[i]);
						break;
                    }
                }
            }
        }

        /// <summary>
        /// Takes a random candidate, removes it, and moves its y up to levelMaxY. The river
        /// therefore always starts on the level's top row, even where that column is shorter, and
        /// the new river list begins with that tile.
        /// </summary>
        void PickWaterStartPosition()
        {
			waterStartPosition = Vector2.zero;

			Vector2 waterPos = possibleWaterStartPosition[Random.Range(0, possibleWaterStartPosition.Count)];
            possibleWaterStartPosition.Remove(waterPos);

            waterStartPosition = waterPos;
            waterStartPosition.y = levelMaxY;

            globalWaterList = new List<NodeTile>();
            globalWaterList.Add(new NodeTile() { Position = waterStartPosition, Type = BlueprintManager.TileType.Water });
        }

        void CreateRiverFromStartPosition()
        {
            // create water from start going downwards
			int minY = int.MaxValue;

			// Extends the river straight down to the lowest row of the whole level. Example: start
			// y 5 and minY 0 give distToEnd 6, which adds y 4 down to 0 for six water tiles in
			// all.
			for (int j = 0; j < currentScenarioAllTiles.Count; j++)
			{
				if (currentScenarioAllTiles[j].y < minY)
				{
					minY = (int)currentScenarioAllTiles[j].y;
				}
			}

            float distToEnd = waterStartPosition.y - minY + 1;

			for (int i = 1; i < distToEnd; i++)
			{
				globalWaterList.Add(new NodeTile { Position = waterStartPosition + new Vector2(0f, -i), Type = BlueprintManager.TileType.Water });
			}

			// waterEndPosition is the last tile added, at the bottom of the river.
			waterEndPosition = globalWaterList[globalWaterList.Count - 1].Position;
        }

        /// <summary>
        /// Lays every river tile that falls on a free cell of the current group as a group tile of
        /// the same type, removes that cell, and flags the group with HasWater. River cells outside
        /// the group are left for other groups or stay off the level.
        /// </summary>
        void HandleWaterInGroup()
        {
			for (int i = globalWaterList.Count - 1; i >= 0; i--)
			{
                for (int j = 0; j < currentAvailableList.Count; j++)
				{
					Vector2 currentTilePosition = currentAvailableList[j] + currentScenarioGroup.Position;

					if ((int)globalWaterList[i].Position.x == (int)currentTilePosition.x &&
						(int)globalWaterList[i].Position.y == (int)currentTilePosition.y)
					{
						AddTile(currentGroupTiles, currentAvailableList[j], globalWaterList[i].Type);
						currentAvailableList.Remove(currentAvailableList[j]);

						currentScenarioGroup.HasWater = true;

						if (globalWaterList.Count == 0)
						{
							return;
                        }
					}
				}
			}
        }

        /// <summary>
        /// Checks whether the river splits the level into unreachable parts and picks one bridge
        /// cell for each pair of zones it separates. Returns false if some zone cannot be reached
        /// from zone 1; otherwise it retypes the chosen river tiles to Bridge.
        /// </summary>
        bool AddBridgesInLevel()
        {
			// Works on a copy, so marking water as 2 leaves levelArray unchanged; river cells over
			// grid 0 stay 0. An index outside the grid is logged and that tile is skipped.
			int[,] tileArray = new int[levelArray.GetLength(0), levelArray.GetLength(1)];
			System.Array.Copy(levelArray, tileArray, levelArray.Length);


			// Add water to array
			for (int i = 0; i < globalWaterList.Count; i++)
            {
                try
                {
                    int x = (int)globalWaterList[i].Position.x + arrayDisplaceX;
                    int y = (int)globalWaterList[i].Position.y + arrayDisplaceY;

                    if (tileArray[x, y] == 1)
                    {
						tileArray[x, y] = 2;
                    }                  
                }
                catch
                {
					Debug.LogWarning("Failed to add water index to tile array");
				}
            }
			
			// Create zones array
			int zonesCounter = 1;
            // Single-pass labelling of land cells, column by column: each cell takes the largest
            // label among its neighbours, or a new label if none has one. One connected area can
            // end up with several labels, and the adjacency pass below records those as connected.
            // Example: a row [1, 2, 1] labels x 0 as zone 1 and x 2 as zone 2.
            int[,] zoneArray = new int[tileArray.GetLength(0), tileArray.GetLength(1)];
            bool isFirst = false;
            int xLength = tileArray.GetLength(0);
            int yLength = tileArray.GetLength(1);

            for (int i = 0; i < xLength; i++)
            {
				for (int j = 0; j < yLength; j++)
				{
					if (tileArray[i, j] == 1)
					{
                        if (!isFirst)
                        {
							zoneArray[i, j] = zonesCounter;
							isFirst = true;
                        }
                        else
                        {
							int a = j < yLength - 1 ? zoneArray[i, j + 1] : 0;
							int b = j > 0 ? zoneArray[i, j - 1] : 0;
							int c = i < xLength - 1 ? zoneArray[i + 1, j] : 0;
							int d = i > 0 ? zoneArray[i - 1, j] : 0;

							int max = Mathf.Max(a, Mathf.Max(b, Mathf.Max(c, Mathf.Max(d))));
							
							if (max > 0)
							{
								zoneArray[i, j] = max;
							}
                            else
                            {
								zonesCounter++;
								zoneArray[i, j] = zonesCounter;
							}
						}
					}
				}
            }

			// Determine all bridges
			List<BridgeConnection> possibleBridges = new List<BridgeConnection>();
            // possibleBridges lists every river cell with land on both opposite sides.
            // connectedZones starts with an empty list for each label 1..zonesCounter and gains a
            // link wherever two differently labelled land cells touch. Example: in [1, 2, 1] the
            // river cell at x 1 joins zone 2 on the right with zone 1 on the left.
            Dictionary<int, List<int>> connectedZones = new Dictionary<int, List<int>>();
			
            for (int i = 0; i < zonesCounter; i++)
            {
				connectedZones.Add(i + 1, new List<int>());
            }

			for (int i = 0; i < xLength; i++)
			{
				for (int j = 0; j < yLength; j++)
				{
					if (tileArray[i, j] == 2)
					{
						int a = j < yLength - 1 ? zoneArray[i, j + 1] : 0;
						int b = j > 0 ? zoneArray[i, j - 1] : 0;
						int c = i < xLength - 1 ? zoneArray[i + 1, j] : 0;
						int d = i > 0 ? zoneArray[i - 1, j] : 0;

						int e = j < yLength - 1 ? tileArray[i, j + 1] : 0;
						int f = j > 0 ? tileArray[i, j - 1] : 0;
						int g = i < xLength - 1 ? tileArray[i + 1, j] : 0;
						int h = i > 0 ? tileArray[i - 1, j] : 0;

						if (e == 1 && f == 1)
						{
                            possibleBridges.Add(new BridgeConnection { ZoneA = a, ZoneB = b, PositionBridge = new Vector2( i, j), PositionZoneA = new Vector2(i, j + 1), PositionZoneB = new Vector2(i, j - 1) });
						}

						if (g == 1 && h == 1)
						{
							possibleBridges.Add(new BridgeConnection { ZoneA = c, ZoneB = d, PositionBridge = new Vector2(i, j), PositionZoneA = new Vector2(i + 1, j), PositionZoneB = new Vector2(i - 1, j) });
						}
                            
					}
                    else if (tileArray[i, j] == 1)
                    {
						int n = j < yLength - 1 ? zoneArray[i, j + 1] : 0;
						int o = j > 0 ? zoneArray[i, j - 1] : 0;
						int p = i < xLength - 1 ? zoneArray[i + 1, j] : 0;
						int q = i > 0 ? zoneArray[i - 1, j] : 0;

						if (n > 0 && n != zoneArray[i, j])
						{
                            if (!connectedZones[zoneArray[i, j]].Contains(n))
                            {
								connectedZones[zoneArray[i, j]].Add(n);
                            }
                            if (!connectedZones[n].Contains(zoneArray[i, j]))
                            {
								connectedZones[n].Add(zoneArray[i, j]);
                            }
						}

						if (o > 0 && o != zoneArray[i, j])
						{
							if (!connectedZones[zoneArray[i, j]].Contains(o))
							{
								connectedZones[zoneArray[i, j]].Add(o);
							}
							if (!connectedZones[o].Contains(zoneArray[i, j]))
							{
								connectedZones[o].Add(zoneArray[i, j]);
							}
						}

						if (p > 0 && p != zoneArray[i, j])
						{
							if (!connectedZones[zoneArray[i, j]].Contains(p))
							{
								connectedZones[zoneArray[i, j]].Add(p);
							}
							if (!connectedZones[p].Contains(zoneArray[i, j]))
							{
								connectedZones[p].Add(zoneArray[i, j]);
							}
						}

						if (q > 0 && q != zoneArray[i, j])
						{
							if (!connectedZones[zoneArray[i, j]].Contains(q))
							{
								connectedZones[zoneArray[i, j]].Add(q);
							}
							if (!connectedZones[q].Contains(zoneArray[i, j]))
							{
								connectedZones[q].Add(zoneArray[i, j]);
							}
						}
					}
				}
			}

			List<Vector2> bridgePositions = new List<Vector2>();

			// For each pair of zones, every candidate between them leaves the pool and one is
			// picked at random, so each pair gets at most one bridge. The bridge cell takes the
			// lower zone label, and the pair is linked in connectedZones.
			for (int i = 1; i < zonesCounter + 1; i++)
			{
				for (int j = 1; j < zonesCounter + 1; j ++)
				{
					if (i != j)
					{
						List<BridgeConnection> tempConnections = new List<BridgeConnection>();

                        for (int k = possibleBridges.Count - 1; k >= 0; k--)
                        {
							if (possibleBridges[k].ZoneA == i && possibleBridges[k].ZoneB == j || possibleBridges[k].ZoneA == j && possibleBridges[k].ZoneB == i)
							{
								tempConnections.Add(possibleBridges[k]);
								possibleBridges.RemoveAt(k);
							}
                        }

						if (tempConnections.Count > 0)
						{
							BridgeConnection chosenConnection = tempConnections[Random.Range(0, tempConnections.Count)];

                            int minZone = Mathf.Min(chosenConnection.ZoneA, chosenConnection.ZoneB);

                            zoneArray[(int)chosenConnection.PositionBridge.x, (int)chosenConnection.PositionBridge.y] = minZone;

                            if (!connectedZones[chosenConnection.ZoneA].Contains(chosenConnection.ZoneB))
                            {
								connectedZones[chosenConnection.ZoneA].Add(chosenConnection.ZoneB);
								connectedZones[chosenConnection.ZoneB].Add(chosenConnection.ZoneA);
                            }

							bridgePositions.Add(chosenConnection.PositionBridge);
						}
					}
				}
			}

            // Check that all zones are connected
            List<int> zonesToCheck = new List <int>();
            // Breadth-first walk from zone 1 over a shallow copy of connectedZones that removes
            // each visited key. Any key left over is a zone the river cut off, so the river is
            // rejected.
            zonesToCheck.Add(1);
            Dictionary<int, List<int>> substitute = new Dictionary<int, List<int>>(connectedZones);

            while(zonesToCheck.Count > 0)
            {
                int current = zonesToCheck[0];
                zonesToCheck.RemoveAt(0);

                if (substitute.ContainsKey(current))
                {
                    zonesToCheck.AddRange(substitute[current].ToList());

                    substitute.Remove(current);
                }
            }
		
            if (substitute.Count > 0)
            {
                return false;
            }

			// Bridge cells are grid indices, so the displacement is subtracted to match them
			// against river tiles in level coordinates.
			for (int i = 0; i < bridgePositions.Count; i++)
			{
				float posX = bridgePositions[i].x - arrayDisplaceX;
				float posY = bridgePositions[i].y - arrayDisplaceY;

				for (int j = 0; j < globalWaterList.Count; j++)
				{
					if (globalWaterList[j].Position == new Vector2(posX, posY))
					{
						globalWaterList[j].Type = BlueprintManager.TileType.Bridge;
					}
				}
			}

			return true;
        }

        /// <summary>
        /// Returns false as soon as any river tile lies on a locked position of a group that
        /// contains a place, compared in level coordinates.
        /// </summary>
        bool CheckWaterPlaceCollision()
        {
            for (int i = 0; i < currentScenarioBlueprint.Groups.Count; i++)
            {
                if (currentScenarioBlueprint.Groups[i].ContainsPlace)
                {
                    for (int j = 0; j < currentScenarioBlueprint.Groups[i].LockedPositions.Count; j++)
                    {
                        for (int k = 0; k < globalWaterList.Count; k++)
                        {
                            Vector2 placePosition = currentScenarioBlueprint.Groups[i].LockedPositions[j] + currentScenarioBlueprint.Groups[i].Position;
                            Vector2 waterPosition = globalWaterList[k].Position;

                            if (placePosition == waterPosition)
                            {
                                return false;
                            }
                        }
                    }
				}
            }

            return true;
        }

        /// <summary>
        /// Logs a grid row by row from the highest y down, with zeros blanked, for inspecting
        /// levelArray or the zone arrays.
        /// </summary>
        void PrintArray(int[,] array)
        {
            for (int i = array.GetLength(1) - 1; i >= 0; i--)
            {
                string row = "";

                for (int j = 0; j < array.GetLength(0); j++)
                {
                    string current = array[j, i].ToString();

                    if (current == "0")
                    {
                        current = "  ";
                    }

                    row += current + "   ";
                }

                Debug.Log(row);
            }
        }

        /// <summary>
        /// Retypes every tile of the current group at exactly this group-local position.
        /// </summary>
        void ReplaceTile(Vector2 position, BlueprintManager.TileType newType)
        {
            for (int i = 0; i < currentGroupTiles.Count; i++)
            {
                if (currentGroupTiles[i].Position == position)
                {
                    currentGroupTiles[i].Type = newType;
                }
            }
        }
    }
}
