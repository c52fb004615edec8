/*
 * Holds the editor's tile models and keeps them in step with the tile objects in the scene.
 * Positions come in three forms: world mouse positions, integer cell indices from
 * WorldToTilePosIndex, and cell-centre world positions. The cell-centre positions are stored in
 * each TileModel and used to place and find its object. The mouse handlers create, retype, clear
 * or remove tiles and then refresh the StatisticsManager. GenerateLevel and LoadLevel convert the
 * tile list to and from level data.
 */
using LevelGenerator;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DemBuilder
{
    
    public class Grid
    {
        private static Grid grid; // Singleton
        /// <summary>
        /// This is the GameManager found by name at construction. It is read for the ghost tile's
        /// type and for the current layer.
        /// </summary>
        private GameManager Parent;
        
        private StatisticsManager statisticsManager;

        public static Grid GetGrid()
        {
            if (Grid.grid == null)
            {
                grid = new Grid();
            }
            return grid;
        }

        public Vector2 GridTileSize { get; set; }
        public List<TileModel> Tiles { get; set; }

        private Grid()
        {
            this.Parent = GameObject.Find("GameManager").GetComponent<GameManager>();

            this.Tiles = new List<TileModel>();
            // Each cell is 1.3 world units square; every conversion between index and world
            // position uses this size.
            this.GridTileSize = new Vector2(1.3f, 1.3f);
        }

        private bool AddIfNotExists(ref ValidateLevelResult result, ValidationTile tile)
        {
            return false;
        }

        /// <summary>
        /// A null index yields an empty result. Otherwise the index becomes the cell's centre:
        /// index (1, -1) with size 1.3 becomes (1.95, -0.65). That position is matched exactly
        /// against each tile's X and Y.
        /// </summary>
        public FindTileResult FindTile(Vector2? tilePosIndex)
        {
            if (tilePosIndex == null)
            {
                return new FindTileResult()
                {
                    Tile = null,
                    TilePosition = null,
                };
            }

            Vector2? converted = new Vector2(
                tilePosIndex.Value.x * this.GridTileSize.x + this.GridTileSize.x * 0.5f, 
                tilePosIndex.Value.y * this.GridTileSize.y + this.GridTileSize.y * 0.5f);

            // Tiles keep the world position of their centre in X and Y.
            TileModel foundTile = this.Tiles.Find((obj) => { return obj.X == converted.Value.x && obj.Y == converted.Value.y; });

            return new FindTileResult()
            {
                Tile = foundTile,
                TilePosition = converted,
            };
        }

        public List<TileModel> FindTiles(BlueprintManager.TileType type)
        {
            return this.Tiles.FindAll((TileModel tile) => { return tile.Type == type; });
        }

        public List<TileModel> FindTiles(TileExtraType extraType)
        {
            return null;
        }

        public void CreateOrUpdateTile(Vector2 tilePosIndex)
        {
            CreateOrUpdateTile(tilePosIndex, null, null, null);
        }

        private void CreateOrUpdateTile(Vector2 tilePosIndex, 
            BlueprintManager.TileType? type, TileExtraType? extraType, TileBackgroundType? backgroundType)
        {
            var findTileResult = this.FindTile(tilePosIndex);
            var tile = findTileResult.Tile;
            // The object is looked up by the centre position before any creation. For a new tile
            // it is replaced by the prefab instance placed at that centre.
            var tileObject = FindTileObject(findTileResult.TilePosition.Value);
            if (!findTileResult.Found)
            {
                tile = new TileModel() { X = findTileResult.TilePosition.Value.x, Y = findTileResult.TilePosition.Value.y };
                this.Tiles.Add(tile);
                tileObject = MonoBehaviour.Instantiate(Resources.Load("Prefabs/Tile"), findTileResult.TilePosition.Value, Quaternion.identity) as GameObject;
            }

            // A null argument leaves that part of the tile as it is.
            if (type != null)
            {
                tile.Type = type.Value;
                tileObject.GetComponent<TileScript>().UpdateIcon(tile.Type);
            }
            if (extraType != null)
            {
                tileObject.GetComponent<TileScript>().UpdateIcon(extraType.Value);
            }
            if (backgroundType != null)
            {
                tileObject.GetComponent<TileScript>().UpdateIcon(backgroundType.Value);
            }
        }

        public void RemoveTile(Vector2 tilePosIndex)
        {
            var tile = FindTile(tilePosIndex);
            if (tile.Found)
            {
                this.Tiles.Remove(tile.Tile);
                MonoBehaviour.Destroy(FindTileObject(tile.TilePosition.Value));
            }
        }

        /// <summary>
        /// The tile's object is the one tagged Tile that stands at the tile's centre.
        /// </summary>
        private GameObject FindTileObject(Vector2 tilePosition)
        {
            return Array.Find(GameObject.FindGameObjectsWithTag("Tile"), (obj) => { return (Vector2)obj.transform.position == tilePosition; });
        }

        /// <summary>
        /// Found lazily, by the object name StatisticsManager, on first read unless a value was
        /// set.
        /// </summary>
        public StatisticsManager StatisticsManager
        {
            get
            {
                if (this.statisticsManager == null)
                {
                    GetStatisticsManager();
                }
                return this.statisticsManager;
            }
            set
            {
                this.statisticsManager = value;
            }
        }

        /// <summary>
        /// result is still zero when its sign is tested, so both axes take the floor of position
        /// over cell size. Example: world (2.0, -0.5) gives (1.54, -0.38), then index (1, -1). A
        /// cell centre such as 1.95 maps back to 1.
        /// </summary>
        public Vector2 WorldToTilePosIndex(Vector2 worldPos)
        {
            var result = new Vector2();

            result.x = result.x > 0 ? Mathf.CeilToInt(worldPos.x / this.GridTileSize.x) : Mathf.FloorToInt(worldPos.x / this.GridTileSize.x);
            result.y = result.y > 0 ? Mathf.CeilToInt(worldPos.y / this.GridTileSize.y) : Mathf.FloorToInt(worldPos.y / this.GridTileSize.y);

            return result;
        }

        private void GetStatisticsManager()
        {
            this.statisticsManager = GameObject.Find("StatisticsManager").GetComponent<StatisticsManager>();
        }

        /// <summary>
        /// Sets the cell under the mouse to the ghost tile's type, creating the tile if needed.
        /// This runs on every frame the button is held.
        /// </summary>
        public void HandleLMBInput(Vector2 mousePosWorld)
        {
            var mousePos = WorldToTilePosIndex(mousePosWorld);
            CreateOrUpdateTile(mousePos, Parent.GhostTile.Type, null, null);

            StatisticsManager.UpdateStatistics();
        }

        /// <summary>
        /// On the Extra layer, only the extra icon of an existing tile is reset to None. On other
        /// layers the whole tile, model and object, is removed.
        /// </summary>
        public void HandleRMBInput(Vector2 mousePosWorld)
        {
            var mousePos = WorldToTilePosIndex(mousePosWorld);
            var findTile = FindTile(mousePos);
            var tileType = Parent.LayerType;

            if (tileType == EditorLayerType.Extra)
            {
                if (findTile.Found)
                {
                    CreateOrUpdateTile(mousePos, null, TileExtraType.None, null);
                }
            }
            else
            {
                RemoveTile(mousePos);
                StatisticsManager.UpdateStatistics();
            }
        }

        /// <summary>
        /// Each tile's stored centre is converted back to its index. GameManager.SaveLevel then
        /// shifts these indices to start at zero.
        /// </summary>
        public List<NodeTile> GenerateLevel()
        {
            var generatedLevel = new List<NodeTile>();
            foreach (TileModel tile in this.Tiles)
            {
                generatedLevel.Add(new NodeTile() { Type = tile.Type, Position = WorldToTilePosIndex(new Vector2(tile.X, tile.Y)) });
            }
            return generatedLevel;
        }

        /// <summary>
        /// Model X and Y are taken as cell indices, as SaveLevel writes them, so the level is
        /// rebuilt with its smallest indices at 0.
        /// </summary>
        public void LoadLevel(LevelModel model)
        {
            // Delete existing tiles
            Tiles.Clear();
            var allTileObjects = GameObject.FindGameObjectsWithTag("Tile");
            foreach(var tileObj in allTileObjects)
            {
                // DestroyImmediate removes the old objects at once, so the tag and position
                // lookups in CreateOrUpdateTile below do not find them.
                MonoBehaviour.DestroyImmediate(tileObj);
            }
            foreach (TileModel tile in model.Tiles)
            {
                CreateOrUpdateTile(new Vector2(tile.X, tile.Y), tile.Type, null, null);
            }
            StatisticsManager.UpdateStatistics();

            // Set correct camera position
            var camWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2));
            // The screen centre at zero depth maps to the camera's own x and y. Each load
            // therefore shifts the camera half a cell up and right from where it is: (0, 0)
            // becomes (0.65, 0.65).
            camWorldPos.x += GridTileSize.x / 2;
            camWorldPos.y += GridTileSize.y / 2;
            Camera.main.transform.position = new Vector3(camWorldPos.x, camWorldPos.y, -10);
        }
    }
}
