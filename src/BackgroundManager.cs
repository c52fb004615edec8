/*
 * Builds a level's background from a Setup call that takes the level grid from the level factory.
 * Setup swaps in the theme's tiles, finds the scene's grid and tilemaps by name, and sizes a grid
 * that is the level plus a frame of extra cells on each side. It records the world-space bounds of
 * that framed area and covers it with shadow tiles. If the level model asks for water, it paints
 * water tiles and adds water collision objects, then scatters themed icons off the grid.
 * LightUpNearbyTiles, HideTile and UpdateBackgroundDarkness rely on fields that Setup fills, so
 * they must run after it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Tilemaps;

public class BackgroundManager : MonoBehaviour
{
    [SerializeField]
    private GameObject prefabTile;
    [SerializeField]
    private int frameTilesHorizontal; // in onces side, like a painting frame, so total frame length is double this
    [SerializeField]
    private int frameTilesVertical;
    /// <summary>
    /// Extra offset in pixels, converted through GameSetupManager.PixelPosition and added to every
    /// background world position.
    /// </summary>
    [SerializeField]
    private Vector2 backgroundDisplacePixels;

    private GameSetupManager gameSetupManager;
    private GameObject backgroundGroup;
    private string backgroundGroupName = "Background";
    private GameObject[,] backgrounds;

    private LevelFactory levelFactory;

    [SerializeField]
    private TileBase groundNormal;
    [SerializeField]
    private TileBase groundDark;
    [SerializeField]
    private TileBase groundShadow;
    [SerializeField]
    private TileBase groundWater;
    [SerializeField]
    private TileBase groundWater2;
    [SerializeField]
    private TileBase detailNeckenRock;

    private UnityEngine.Grid grid;
    private Tilemap tileMap;
    private Tilemap tileMapDetails;
    private GridInformation gridInfo;

    [SerializeField]
    private GameObject prefabBackgroundIcon;

    /// <summary>
    /// These start at opposite extremes, so the first cell that Setup checks replaces both bounds.
    /// </summary>
    private Vector2 positionMin = new Vector2(float.MaxValue, float.MaxValue);
    private Vector2 positionMax = -(new Vector2(float.MaxValue, float.MaxValue));

    private List<GameObject> backgroundsUnfaded;
    [SerializeField]
    private GameObject prefabIconAboveTile;

    public int FrameTilesVertical { get { return frameTilesVertical; } }
    public Vector2 PositionMin { get { return positionMin; } }
    public Vector2 PositionMax { get { return positionMax; } }

    /// <summary>
    /// Order matters: InitiateGroundTiles must find the tilemaps before SetupGroundTiles writes to
    /// them, and backgroundGroup must exist before the water and icon instances are parented to it.
    /// </summary>
    internal void Setup(GameSetupManager gameSetupManager, LevelModel levelModel)
    {
        this.gameSetupManager = gameSetupManager;

        ApplyThemeTilemap(gameSetupManager.GamePackage.Theme);
        ApplyThemeOffGrid(gameSetupManager.GamePackage.Theme);

        InitiateGroundTiles();

        levelFactory = gameSetupManager.LevelFactory;

        GameObject[,] level = levelFactory.Level;

        Vector2 levelDisplace = gameSetupManager.LevelFactory.LevelDisplace;
        Vector2 tileSize = gameSetupManager.LevelFactory.TileSizePixels;

        // For a 10x8 level with a horizontal frame of 3 and a vertical frame of 2, this array is
        // 16x12.
        int[,] backgroundArray = new int[level.GetLength(0) + frameTilesHorizontal * 2, level.GetLength(1) + frameTilesVertical * 2];
        backgrounds = new GameObject[backgroundArray.GetLength(0), backgroundArray.GetLength(1)];

        // Every framed cell starts at 1; the next loop sets discovered level cells to 0, offset
        // into the array by the frame.
        for (int x = 0; x < backgroundArray.GetLength(0); x++)
        {
            for (int y = 0; y < backgroundArray.GetLength(1); y++)
            {
                backgroundArray[x, y] = 1;
            }
        }

        for (int x = 0; x < backgroundArray.GetLength(0) - frameTilesHorizontal * 2; x++)
        {
            for (int y = 0; y < backgroundArray.GetLength(1) - frameTilesVertical * 2; y++)
            {
                // Any non-null level cell must carry a Ground component, or GetComponent returns
                // null and this line throws.
                if (level[x, y] != null && level[x, y].GetComponent<Ground>().Discovered)
                {
                    backgroundArray[x + frameTilesHorizontal, y + frameTilesVertical] = 0;
                }
            }
        }

        backgroundGroup = new GameObject();
        backgroundGroup.name = backgroundGroupName;

        for (int x = 0; x < backgroundArray.GetLength(0); x++)
        {
            for (int y = 0; y < backgroundArray.GetLength(1); y++)
            {
                // Cell (x, y) of the framed array maps to world space as (x - frame) tiles plus
                // the level and background displacements, so array index (frameH, frameV) lines up
                // with level cell (0, 0). IndexToWorldPos repeats this formula.
                Vector3 position = new Vector3(x * GameSetupManager.PixelPosition(tileSize.x), y * GameSetupManager.PixelPosition(tileSize.y), 0.0f);
                position += new Vector3(-frameTilesHorizontal * GameSetupManager.PixelPosition(tileSize.x), GameSetupManager.PixelPosition(-frameTilesVertical * tileSize.y));
                position += (Vector3)levelDisplace;
                position += new Vector3(GameSetupManager.PixelPosition(backgroundDisplacePixels.x), GameSetupManager.PixelPosition(backgroundDisplacePixels.y));

                // These bounds cover the origins of the framed cells, not their far edges, and are
                // exposed through PositionMin and PositionMax.
                if (position.x < positionMin.x)
                {
                    positionMin.x = position.x;
                }

                if (position.x > positionMax.x)
                {
                    positionMax.x = position.x;
                }

                if (position.y < positionMin.y)
                {
                    positionMin.y = position.y;
                }

                if (position.y > positionMax.y)
                {
                    positionMax.y = position.y;
                }
            }
        }

        // The negative frame offsets make tilemap cell (0, 0) line up with level cell (0, 0); for
        // the 16x12 example, tiles are written from (-3, -2) to (12, 9).
        SetupGroundTiles(backgroundArray, -frameTilesHorizontal, -frameTilesVertical, level);

        if (levelModel.AddWater)
        {
            for (int i = 0; i < levelModel.BackgroundWater.Count; i++)
            {
                // Water entries are in level coordinates; adding the frame turns them into array
                // indices for the bounds check. With frames of 3 and 2, entry (4, 0) gives index
                // (7, 2).
                int x = (int)levelModel.BackgroundWater[i].X + frameTilesHorizontal;
                int y = (int)levelModel.BackgroundWater[i].Y + frameTilesVertical;

                if (x >= 0 && x < backgrounds.GetLength(0) && y >= 0 && y < backgrounds.GetLength(1))
                {
                    // The frame is subtracted again for the tilemap, and y drops one more row.
                    // Entry (4, 0) paints tile (4, -1), while its collision object sits at index
                    // (7, 2), the world position of level cell (4, 0).
                    Vector3Int position = new Vector3Int(x - frameTilesHorizontal, y - frameTilesVertical - 1, 0);
                    SetTileWater(position);
                    AddWaterCollisionInstance(new Vector2(x, y));

                    if (levelModel.BackgroundWater[i].Type == BlueprintManager.TileType.NeckenRock)
                    {
                        SetDetailNeckenRock(position);
                    }
                }
            }

            // The left edge starts one row below WaterStart (in array indices), and each step
            // moves up before painting, so frameTilesVertical + 1 tiles are placed. With
            // WaterStart (0, 0) and frames of 3 and 2, tiles (0, 0), (0, 1) and (0, 2) are
            // painted, with collisions at indices (3, 2) to (3, 4).
            Vector2 edgePositionLeft = new Vector2(levelModel.WaterStartX + frameTilesHorizontal, levelModel.WaterStartY + frameTilesVertical - 1);

            for (int i = 0; i < frameTilesVertical + 1; i++)
            {
                edgePositionLeft += new Vector2(0, 1);
                SetTileWater(new Vector3Int((int)edgePositionLeft.x - frameTilesHorizontal, (int)edgePositionLeft.y - frameTilesVertical, 0));
                AddWaterCollisionInstance(edgePositionLeft);
            }

            // Unlike the left edge, WaterEnd is used as a tilemap position directly. Each of the
            // frameTilesVertical steps moves down one row before painting, and the frame is added
            // only to turn it into a collision index.
            Vector2 edgePositionRight = new Vector2(levelModel.WaterEndX, levelModel.WaterEndY);

            for (int i = 0; i < frameTilesVertical; i++)
            {
                edgePositionRight += new Vector2(0, -1);
                SetTileWater(new Vector3Int((int)edgePositionRight.x, (int)edgePositionRight.y, 0));
                AddWaterCollisionInstance(edgePositionRight + new Vector2(frameTilesHorizontal, frameTilesVertical));
            }
        }

        SetupOffGridBackground(gameSetupManager, levelModel);

        SetupIconsAboveTiles();
    }

    /// <summary>
    /// Spawns a tile prefab flagged as water at the world position of a framed-array index and
    /// parents it under the background group.
    /// </summary>
    private void AddWaterCollisionInstance(Vector2 indexPosition)
    {
        Vector2 position = IndexToWorldPos(indexPosition);

        GameObject instance = Instantiate(prefabTile, position, Quaternion.identity);
        instance.GetComponent<TileBackground>().SetAsWater();
        instance.transform.SetParent(backgroundGroup.transform);
    }
    private Vector2 IndexToWorldPos(Vector2 indexPosition)
    {
        Vector2 levelDisplace = gameSetupManager.LevelFactory.LevelDisplace;
        Vector2 tileSize = gameSetupManager.LevelFactory.TileSizePixels;

        Vector3 position = new Vector3(indexPosition.x * GameSetupManager.PixelPosition(tileSize.x), indexPosition.y * GameSetupManager.PixelPosition(tileSize.y), 0.0f);
        position += new Vector3(-(float)frameTilesHorizontal * GameSetupManager.PixelPosition(tileSize.x), GameSetupManager.PixelPosition(-(float)frameTilesVertical * tileSize.y));
        position += (Vector3)levelDisplace;
        position += new Vector3(GameSetupManager.PixelPosition(backgroundDisplacePixels.x), GameSetupManager.PixelPosition(backgroundDisplacePixels.y));
        return position;
    }

    /// <summary>
    /// The position is a level coordinate, shifted by the frame to index the framed array. Children
    /// named "Sprite" are left alone; every other child shrinks to zero and fades its material,
    /// either by tween or at once.
    /// </summary>
    internal void HideTile(Tile.Position position, bool instant = false)
    {
        GameObject background = backgrounds[position.X + frameTilesHorizontal, position.Y + frameTilesVertical];

        if (background == null)
        {
            return;
        }

        int count = background.transform.childCount;

        for (int i = 0; i < count; i++)
        {
            Transform child = background.transform.GetChild(i);

            if (child.name != "Sprite")
            {
                if (!instant)
                {
                    // The scale tween runs for 0.75 s but the fade takes 0.5 s, so the fade
                    // finishes before the bounce settles.
                    child.DOScale(Vector3.zero, 0.75f).SetEase(Ease.OutBounce);

                    if (child.GetComponent<SpriteRenderer>() != null)
                    {
                        child.GetComponent<SpriteRenderer>().material.DOFade(0, 0.5f);
                    }
                }
                else
                {
                    child.localScale = Vector3.zero;

                    if (child.GetComponent<SpriteRenderer>() != null)
                    {
                        child.GetComponent<SpriteRenderer>().material.color = Color.clear;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns the mouse position into world space through the main camera, then into a grid cell.
    /// The grid check returns without effect until Setup has found the Grid.
    /// </summary>
    internal void DebugLightUpClickedArea()
    {
        if (grid)
        {
            Vector3 mouseWorldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            Vector3Int placePosition = grid.WorldToCell(mouseWorldPosition);

            LightUpNearbyTiles(placePosition);
        }
    }

    /// <summary>
    /// Only the three ground tiles come from the theme; the water and rock detail tiles keep their
    /// inspector values.
    /// </summary>
    private void ApplyThemeTilemap(ThemeSettings theme)
    {
        groundNormal = theme.BackgroundTileLight;
        groundDark = theme.BackgroundTileDark;
        groundShadow = theme.BackgroundTileShadow;
    }

    /// <summary>
    /// The scene must contain objects named exactly "Grid", "Tilemap Ground" and "Tilemap Details",
    /// or GameObject.Find returns null and the GetComponent call throws.
    /// </summary>
    private void InitiateGroundTiles()
    {
        grid = GameObject.Find("Grid").GetComponent<UnityEngine.Grid>();
        gridInfo = GameObject.Find("Grid").GetComponent<GridInformation>();
        tileMap = GameObject.Find("Tilemap Ground").GetComponent<Tilemap>();
        tileMapDetails = GameObject.Find("Tilemap Details").GetComponent<Tilemap>();
    }

    /// <summary>
    /// Only the array's dimensions are read here: every framed cell gets the shadow tile, offset by
    /// displaceX and displaceY into tilemap coordinates. Water and light tiles written later
    /// replace these.
    /// </summary>
    private void SetupGroundTiles(int[,] backgroundArray, int displaceX, int displaceY, GameObject[,] level)
    {
        List<Vector3Int> tilemapPositions = new List<Vector3Int>();

        for (int x = 0; x < backgroundArray.GetLength(0); x++)
        {
            for (int y = 0; y < backgroundArray.GetLength(1); y++)
            {
                tilemapPositions.Add(new Vector3Int(x + displaceX, y + displaceY, 0));
            }
        }

        Vector3Int[] createPositions = new Vector3Int[tilemapPositions.Count];
        TileBase[] createTiles = new TileBase[tilemapPositions.Count];

        for (int i = 0; i < tilemapPositions.Count; i++)
        {
            createPositions[i] = tilemapPositions[i];
            createTiles[i] = groundShadow;
        }

        // A single batched SetTiles call writes all positions at once.
        tileMap.SetTiles(createPositions, createTiles);
    }

    /// <summary>
    /// One cell to relight: its absolute tilemap position and a brightness type, where 2 marks the
    /// lit inner area and 1 the dim outer ring.
    /// </summary>
    private class TileMapData
    {
        public Vector3Int Position;
        public int Type;

        public TileMapData(Vector3Int position, int type)
        {
            Position = position;
            Type = type;
        }
    }

    /// <summary>
    /// Relights a rough disc around a cell: 37 offsets within about three cells are type 2 and a
    /// ring of 20 at about four cells is type 1. Water tiles are written back unchanged. Shadow or
    /// dark tiles become dark for the ring and normal inside, and any other tile, including an
    /// empty cell, becomes normal. A dark tile can therefore brighten on a later call, but a normal
    /// tile never dims back to dark.
    /// </summary>
    internal void LightUpNearbyTiles(Vector3Int position)
    {
        List<TileMapData> positions = new List<TileMapData>();

        positions.Add(new TileMapData(position, 2));
        positions.Add(new TileMapData(position + new Vector3Int(1, 0, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(-1, 0, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(0, 1, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(0, -1, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(1, 1, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(1, -1, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(-1, 1, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(-1, -1, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(0, 2, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(0, -2, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(2, 0, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(-2, 0, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(2, 1, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(2, -1, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(-2, 1, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(-2, -1, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(1, 2, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(1, -2, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(-1, 2, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(-1, -2, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(3, 0, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(-3, 0, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(0, 3, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(0, -3, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(3, 1, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(3, -1, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(-3, 1, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(-3, -1, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(2, 2, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(2, -2, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(-2, 2, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(-2, -2, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(1, 3, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(1, -3, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(-1, 3, 0), 2));
        positions.Add(new TileMapData(position + new Vector3Int(-1, -3, 0), 2));
        // From here on the entries are the outer ring, such as (0, 4), (4, 1) and (3, 2).
        positions.Add(new TileMapData(position + new Vector3Int(0, 4, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(1, 4, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(-1, 4, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(0, -4, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(1, -4, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(-1, -4, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(4, 0, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(4, 1, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(4, -1, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(-4, 0, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(-4, 1, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(-4, -1, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(3, 2, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(3, -2, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(2, 3, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(2, -3, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(-3, 2, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(-3, -2, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(-2, 3, 0), 1));
        positions.Add(new TileMapData(position + new Vector3Int(-2, -3, 0), 1));

        Vector3Int[] createPositions = new Vector3Int[positions.Count];
        TileBase[] createTiles = new TileBase[positions.Count];

        for (int i = 0; i < positions.Count; i++)
        {
            // Each array slot is filled on every path, so the batched SetTiles below gets a
            // position for every entry.
            if (tileMap.GetTile(positions[i].Position) != groundWater && tileMap.GetTile(positions[i].Position) != groundWater2)
            {
                createPositions[i] = positions[i].Position;

                if (tileMap.GetTile(positions[i].Position) == groundShadow || tileMap.GetTile(positions[i].Position) == groundDark)
                {
                    if (positions[i].Type == 1)
                    {
                        createTiles[i] = groundDark;
                    }
                    else
                    {
                        createTiles[i] = groundNormal;
                    }
                }
                else
                {
                    createTiles[i] = groundNormal;
                }

                continue;
            }

            createPositions[i] = positions[i].Position;
            createTiles[i] = tileMap.GetTile(positions[i].Position);
        }

        tileMap.SetTiles(createPositions, createTiles);
    }

    private void SetTileNormal(Vector3Int position)
    {
        // The "test" property is erased before being set, so each call leaves the value 1 at this
        // cell.
        if (position == new Vector3Int(0, 0, 0))
        {
            Debug.Log("normal");
        }
        gridInfo.ErasePositionProperty(position, "test");
        gridInfo.SetPositionProperty(position, "test", 1);
        tileMap.SetTile(position, groundNormal);
    }
    private void SetTileWater(Vector3Int position)
    {
        gridInfo.ErasePositionProperty(position, "test");
        gridInfo.SetPositionProperty(position, "test", 1);
        // The integer overload of Random.Range excludes its upper bound, so this returns 0 or 1
        // and picks each water variant with equal chance.
        TileBase water = Random.Range(0, 2) == 0 ? groundWater : groundWater2;
        tileMap.SetTile(position, water);
    }
    private void SetDetailNeckenRock(Vector3Int position)
    {
        gridInfo.ErasePositionProperty(position, "test");
        gridInfo.SetPositionProperty(position, "test", 1);
        tileMapDetails.SetTile(position, detailNeckenRock);
    }

    /// <summary>
    /// The casts truncate toward zero, so -0.5 maps to 0, not -1.
    /// </summary>
    private Vector3Int LevelToTileMapPosition(Vector3 position)
    {
        return new Vector3Int((int)position.x, (int)position.y, 0);
    }

    private void ApplyThemeOffGrid(ThemeSettings theme)
    {
        prefabBackgroundIcon = theme.BackgroundMainObject;
    }

    /// <summary>
    /// Finds the world-space bounding box of all non-null level objects, widens it by 10 units in x
    /// and 8 in y, and fills it with rows of themed icons. If the level has no objects, the bounds
    /// stay at the float extremes, the row loop never runs and no icons are made.
    /// </summary>
    internal void SetupOffGridBackground(GameSetupManager gameManager, LevelModel levelModel)
    {
        GameObject[,] level = gameManager.LevelFactory.Level;

        // These limits are in sixteenths of a unit: x jitter is -4..4 (±0.25) and y jitter is 0..4
        // (0..0.25).
        float displacePixelsMinX = -4.0f;
        float displacePixelsMaxX = 4.0f;
        float displacePixelsMinY = 0f;
        float displacePixelsMaxY = 4f;

        float minX = float.MaxValue;
        float maxX = float.MinValue;
        float minY = float.MaxValue;
        float maxY = float.MinValue;

        for (int x = 0; x < level.GetLength(0); x++)
        {
            for (int y = 0; y < level.GetLength(1); y++)
            {
                if (level[x, y] == null)
                {
                    continue;
                }

                if (level[x, y].transform.position.x < minX)
                {
                    minX = level[x, y].transform.position.x;
                }

                if (level[x, y].transform.position.x > maxX)
                {
                    maxX = level[x, y].transform.position.x;
                }

                if (level[x, y].transform.position.y < minY)
                {
                    minY = level[x, y].transform.position.y;
                }

                if (level[x, y].transform.position.y > maxY)
                {
                    maxY = level[x, y].transform.position.y;
                }
            }
        }

        minX -= 10;
        maxX += 10;
        minY -= 8;
        maxY += 8;

        float displaceX = 15f / 16f;
        // Snaps the step to a multiple of 1/16: Round(0.9375 * 16) = 15, and 15 * 0.0625 = 0.9375.
        displaceX = Mathf.Round(displaceX * 16) * 0.0625f;
        
        List<Vector2> offGridPositions = new List<Vector2>();

        float startPosX;
        float startPosY = minY;

        while (startPosY < maxY)
        {
            // Each row starts at its own random x offset, so columns do not line up from row to
            // row.
            startPosX = minX + (GetRandomPixelDisplace((int)displacePixelsMinX, (int)displacePixelsMaxX));

            while (startPosX < maxX)
            {
                float startPosYFinal = startPosY + GetRandomPixelDisplace((int)displacePixelsMinY, (int)displacePixelsMaxY);
                offGridPositions.Add(new Vector2(startPosX, startPosYFinal));
                startPosX += displaceX;

                // Each horizontal step is 0.9375 plus -0.25..0.25, so between 0.6875 and 1.1875.
                // It is always positive, so the inner loop ends.
                startPosX += GetRandomPixelDisplace((int)displacePixelsMinX, (int)displacePixelsMaxX);
            }

            // Rows are 20/16 = 1.25 units apart.
            startPosY += 20 / 16f;
        }

        backgroundsUnfaded = new List<GameObject>();

        for (int i = 0; i < offGridPositions.Count; i++)
        {
            GameObject backgroundIcon = Instantiate(prefabBackgroundIcon, offGridPositions[i], Quaternion.identity);
            backgroundsUnfaded.Add(backgroundIcon);
            backgroundIcon.transform.SetParent(backgroundGroup.transform);
            // Lower icons get higher sorting orders and draw in front: y = 2.5 gives 750 and y =
            // -1 gives 1100. The prefab's first child must have a SpriteRenderer.
            backgroundIcon.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 1000 - Mathf.RoundToInt(backgroundIcon.transform.position.y * 100);
        }

    }

    /// <summary>
    /// Random.Range with ints excludes max, so max + 1 makes it inclusive; the result is scaled to
    /// sixteenths of a unit, so (-4, 4) gives -0.25 to 0.25.
    /// </summary>
    private float GetRandomPixelDisplace(int min, int max)
    {
        return Random.Range(min, max + 1) * 0.0625f;
    }

    /// <summary>
    /// Calls UpdateDistance once for each pairing of icon and discovered ground, so the work grows
    /// with icons times ground. backgroundsUnfaded is created in SetupOffGridBackground, so this
    /// must run after Setup.
    /// </summary>
    internal void UpdateBackgroundDarkness(List<Ground> discoveredGround)
    {
        for (int i = 0; i < backgroundsUnfaded.Count; i++)
        {
            for (int j = 0; j < discoveredGround.Count; j++)
            {
                backgroundsUnfaded[i].GetComponent<BackgroundIcon>().UpdateDistance(discoveredGround[j]);
            }
        }
    }

    private void SetupIconsAboveTiles()
    {
    }
}
