using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using static UnityEngine.GraphicsBuffer;

/// <summary>
/// A class to create a level from a LevelModel (instantiating the individual tile prefabs and setting them up)
/// </summary>
public class LevelFactory : MonoBehaviour
{
    [SerializeField]
    private Vector2 tileSizePixels; // to set the size of each tile prefab
    [SerializeField]
    private Vector2 levelDisplace; // to "launch" the array of tiles from 0/0 to move it in any direction

    [SerializeField]
    private GameObject prefabGround; // to drag in the prefab object

    private GameObject[,] level; // to store the instanced tile prefabs at the level indices in scene hierarchy
    private List<Ground> levelGround; // to pass the Ground component of each tile to the discovery leve

    private GameObject playerStartPosition;

    private GameObject levelContainer; // to group all tiles of a level in the scene hierachy under this gameobject

    private GameSetupManager gameSetupManager; // reference to pass to the tiles when setting them up
    private int resourceTileCount = 0;

    private TileExit levelTileExit;
    private TileBossSpawn levelTileBossSpawn;

    private Vector2 neckenRockPosition;

    private Vector2Int neckenLeftGroundPosition;
    private Vector2Int neckenRightGroundPosition;
    private Vector2Int neckenRockGroundPosition;

    private bool neckenRockPlaced = false;



    public GameObject[,] Level { get => level; }
    public GameObject PlayerStartPosition { get => playerStartPosition; }
    public Vector2 TileSizePixels { get => tileSizePixels; }
    public Vector2 LevelDisplace { get => levelDisplace; }
    public int ResourceTileCount { get => resourceTileCount; }
    public TileExit LevelTileExit { get => levelTileExit; }
    public TileBossSpawn LevelTileBossSpawn { get => levelTileBossSpawn; }
    public List<Ground> LevelGround { get => levelGround; }
    public Vector2 NeckenRockPosition { get => neckenRockPosition; }
    public Vector2Int NeckenLeftGroundPosition { get => neckenLeftGroundPosition; }
    public Vector2Int NeckenRightGroundPosition { get => neckenRightGroundPosition; }
    public Vector2Int NeckenRockGroundPosition { get => neckenRockGroundPosition; }
    public bool NeckenRockPlaced { get => neckenRockPlaced; }

    internal void Setup(GameSetupManager gameSetupManager)
    {
        this.gameSetupManager = gameSetupManager;

        // int.MinValue marks that no ground lies beside the necken rock, because no real tile has
        // that index.
        neckenLeftGroundPosition = new Vector2Int(int.MinValue, int.MinValue);
        neckenRightGroundPosition = new Vector2Int(int.MinValue, int.MinValue);

    }

    internal void CreateLevel(LevelModel levelModel)
    {
        // create level container gameobject in scene hierarchy
        levelContainer = new GameObject("Level");


        // create variables to be used
        Vector2 targetTileWorldPosition = new Vector2(); // calculate world position of each tile based on the indices x and y in the array
        int arrayX = levelModel.ArrayX;
        int arrayY = levelModel.ArrayY;
        // Tile indices must fall within ArrayX by ArrayY, or the assignment into level throws.
        level = new GameObject[arrayX, arrayY];


        levelGround = new List<Ground>();
        Sprite groundSprite = gameSetupManager.GamePackage.Theme.Ground;

        // instantiate theme ground and tile combination
        //loop through level tile models 
        // and set world position by multiplying array x and y with the tile size pixels
        for (int i = 0; i < levelModel.Tiles.Count; i++)
        {
            TileModel currentTile = levelModel.Tiles[i];

            // Void and Water tiles get no object, so their cells in level stay null; other
            // managers skip null cells.
            if (currentTile.Type == BlueprintManager.TileType.Void || currentTile.Type == BlueprintManager.TileType.Water) // stop if the type is void, because nothing should be spawned there
            {
                continue;
            }

            // calculate world position
            targetTileWorldPosition = GetTileWorldPosition(currentTile);

            // instantiate and set down in array
            GameObject newGroundGameObject = CreateGroundAndTile(new Tile.Position((int)currentTile.X, (int)currentTile.Y), currentTile.Type, targetTileWorldPosition, groundSprite);

            // pass to level ground list
            levelGround.Add( newGroundGameObject.GetComponent<Ground>());

            // find if this is the players target position
            if (currentTile.Type == BlueprintManager.TileType.PlayerStart)
            {
                // When several tiles of one type appear, the last one wins for the start, exit and
                // boss references.
                playerStartPosition = newGroundGameObject;
            }

            // find if there's an explicit exit tile
            if (currentTile.Type == BlueprintManager.TileType.Exit)
            {
                TileExit exitTile = newGroundGameObject.GetComponent<Ground>().Tile as TileExit;
                exitTile.SetDirection(levelModel.ExitDirection);
                levelTileExit = exitTile;
            }
            // and set the exit direction for the exit entry
            if (currentTile.Type == BlueprintManager.TileType.ExitEntry)
            {
                TileExitEntry exitEntryTile = newGroundGameObject.GetComponent<Ground>().Tile as TileExitEntry;
                exitEntryTile.SetDirection(levelModel.ExitDirection);
            }
            // find if theres's a boss spawning tile
            if (currentTile.Type == BlueprintManager.TileType.BossSpawn)
            {
                TileBossSpawn bossTile = newGroundGameObject.GetComponent<Ground>().Tile as TileBossSpawn;
           
                levelTileBossSpawn = bossTile;
            }


            // find if this is a resource tile
            if (currentTile.Type == BlueprintManager.TileType.Tree ||
                currentTile.Type == BlueprintManager.TileType.TreeBig ||
                currentTile.Type == BlueprintManager.TileType.Stone ||
                currentTile.Type == BlueprintManager.TileType.Copper ||
                currentTile.Type == BlueprintManager.TileType.Iron)
            {
                resourceTileCount++;
            }


            //Check if there is a necken rock
            if (currentTile.Type == BlueprintManager.TileType.NeckenRock)
            {
                neckenRockPlaced = true;
                neckenRockGroundPosition = new Vector2Int((int)currentTile.X, (int)currentTile.Y);
                neckenRockPosition = GetTileWorldPosition(currentTile);
                // Searches every tile model, including Void and Water, for the neighbours directly
                // left and right of the rock. The neighbour at x - 1 is stored as Right and the
                // one at x + 1 as Left.
                for (int j = 0; j < levelModel.Tiles.Count; j++)
                {
                    Vector2Int horizontalGroundPosition = new Vector2Int((int)levelModel.Tiles[j].X, (int)levelModel.Tiles[j].Y);
                    if (horizontalGroundPosition + new Vector2Int(1, 0) == new Vector2Int((int)currentTile.X, (int)currentTile.Y))
                    {
                        neckenRightGroundPosition = horizontalGroundPosition;
                    }
                    else if (horizontalGroundPosition + new Vector2Int(-1, 0) == new Vector2Int((int)currentTile.X, (int)currentTile.Y))
                    {
                        neckenLeftGroundPosition = horizontalGroundPosition;
                    }
                }

            }


            // save reference
            level[(int)currentTile.X, (int)currentTile.Y] = newGroundGameObject;




        }
    }

    private Vector2 GetTileWorldPosition(TileModel tileModel)
    {
        // The world position is index times tile size plus offset. For example X = 3 with a
        // 16-pixel tile and a displace of 2 gives 3 * PixelPosition(16) + 2.
        return new Vector2(tileModel.X * GameSetupManager.PixelPosition(tileSizePixels.x) + levelDisplace.x, tileModel.Y * GameSetupManager.PixelPosition(tileSizePixels.y) + levelDisplace.y);
    }

    private GameObject CreateGroundAndTile(Tile.Position tilePosition, BlueprintManager.TileType tileType, Vector3 position, Sprite sprite)
    {
       GameObject newGroundObject = Instantiate(prefabGround);
        // The tile is created before the ground so that it can be handed to Ground.Setup.
        Tile newTileObject = CreateTile(tilePosition, tileType).GetComponent<Tile>();
        // set parent relationship to group them in hierarchy
        newGroundObject.transform.SetParent(levelContainer.transform);

        // set world position
        newGroundObject.transform.position = position;

        // setup with tile and theme ground sprite
        newGroundObject.GetComponent<Ground>().Setup(gameSetupManager, tilePosition, newTileObject, sprite);

        return newGroundObject;
    }

    internal Tile CreateTile(Tile.Position tilePosition, BlueprintManager.TileType tileType)
    {

        Tile newTileObject = Instantiate(gameSetupManager.BlueprintManager.GetPrefabForType(tileType)).GetComponent<Tile> ();
        newTileObject.Setup(gameSetupManager, tilePosition, tileType);
        return newTileObject;
    }



}
