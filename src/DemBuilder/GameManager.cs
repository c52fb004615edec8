/*
 * Runs the editor's main loop. Each frame it maps the mouse to world space and sends held left and
 * right buttons to the shared Grid to place or clear tiles. It marks a spawn tile on H, and saves
 * or loads a level on the configured keys. It holds the GhostTile, whose Type the left button
 * places, and the current layer, which it mirrors into the GuiManager. Saving turns the grid's
 * tiles into a LevelModel with zero-based indices; loading hands a LevelModel back to the grid to
 * rebuild.
 */
using LevelGenerator;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DemBuilder
{
    
    public class GameManager : MonoBehaviour
    {
        [SerializeField]
        private string filePath;
        [SerializeField]
        private Text fileInputText;

        [SerializeField]
        private LevelExporter levelExporter;

        private Vector2 prevMousePos;

        private GuiManager guiManager;

        private EditorLayerType layerType;
        public EditorLayerType LayerType
        {
            get
            {
                return this.layerType;
            }
            // Setting the layer also sets GuiManager.LayerType, which rebuilds the menu.
            // guiManager is assigned in Initialize, so this needs Initialize to have run first.
            set
            {
                this.layerType = value;
                guiManager.LayerType = value;
            }
        }

        public GhostTile GhostTile { get; private set; }

        /// <summary>
        /// Each read goes through Grid.GetGrid, so it returns the one shared Grid and creates it on
        /// first use.
        /// </summary>
        internal Grid grid
        {
            get
            {
                return Grid.GetGrid();
            }
        }

        private void Start()
        {
            Initialize();
        }

        public void Initialize()
        {
            Grid.GetGrid();
            this.guiManager = GameObject.Find("GuiManager").GetComponent<GuiManager>();

            this.prevMousePos = Vector2.zero;
            // Helper.GetNextType(null) gives the starting type that the left mouse button places.
            this.GhostTile = new GhostTile()
            {
                Type = Helper.GetNextType(null),
            };

            // The ghost tile's object is created at the origin and shows the icon for that type.
            // Every sprite renderer in it is tinted white at 0.3 alpha.
            var ghostTile = MonoBehaviour.Instantiate(Resources.Load("Prefabs/Tile"), Vector2.zero, Quaternion.identity) as GameObject;
            ghostTile.GetComponent<TileScript>().UpdateIcon(this.GhostTile.Type);
            foreach (SpriteRenderer spriteRenderer in ghostTile.GetComponentsInChildren<SpriteRenderer>())
            {
                spriteRenderer.material.color = new Color(1, 1, 1, 0.3f);
            }
        }

        void Update()
        {
            // The Grid converts this world position to a tile index.
            var mouseWorldPosition = (Vector2)Camera.main.ScreenToWorldPoint( Input.mousePosition);

            // Use mouse buttons to create/remove tiles
            if (Input.mousePosition.x < Screen.width * 0.75f) // Only allow working in world with mouse when the mouse is left of the menu
            {
                // The left button wins when both buttons are held. Each button acts on every frame
                // it is down, not only when it is first pressed.
                if (Input.GetMouseButton((int)MouseButton.Left))
                {
                    grid.HandleLMBInput(mouseWorldPosition);
                }
                else if (Input.GetMouseButton((int)MouseButton.Right))
                {
                    grid.HandleRMBInput(mouseWorldPosition);
                }
            }

            // H marks the tile under the mouse as the player spawn; over an empty cell nothing
            // happens.
            if (Input.GetKeyDown(KeyCode.H))
            {
                var findTileResult = grid.FindTile(grid.WorldToTilePosIndex(mouseWorldPosition));
                if (findTileResult.Found)
                {
                    findTileResult.Tile.SetPlayerSpawn(true);
                }
            }

            if (Input.GetKeyDown(MyInputs.SaveLevel))
            {
                SaveLevel();
            }
            else if (Input.GetKeyDown(MyInputs.LoadLevel))
            {
                LoadLevel();
            }

            prevMousePos = mouseWorldPosition;
        }

        /// <summary>
        /// Both the serialized filePath and the typed file name must be non-empty. The first empty
        /// one is logged and stops the save or load.
        /// </summary>
        private bool ValidateFilePath()
        {
            if (this.filePath == "")
            {
                Debug.Log("File path not set");
                return false;
            }
            else if (this.fileInputText.text == "")
            {
                Debug.Log("File name not set");
                return false;
            }

            return true;
        }

        public void SaveLevel()
        {
            if(!ValidateFilePath())
            {
                return;
            }
            // The tiles are shifted so the smallest index becomes 0, and the level is sized to hold
            // them, as the game reads a level. The name from the input text is used as it stands.
            var tiles = grid.GenerateLevel();
            var levelModel = new LevelModel();
            // Example: tiles at indices (-2, 3) and (1, 5) give min (-2, 3). They are stored as
            // (0, 0) and (3, 2), with ArrayX = 1 - (-2) + 1 = 4 and ArrayY = 5 - 3 + 1 = 3. With
            // no tiles, a model without tiles is still exported.
            if (tiles.Count > 0)
            {
                var min = new Vector2(tiles.Min(tile => tile.Position.x), tiles.Min(tile => tile.Position.y));
                tiles.ForEach(tile => levelModel.Tiles.Add(new TileModel() { Type = tile.Type, X = tile.Position.x - min.x, Y = tile.Position.y - min.y }));
                levelModel.ArrayX = (int)(tiles.Max(tile => tile.Position.x) - min.x) + 1;
                levelModel.ArrayY = (int)(tiles.Max(tile => tile.Position.y) - min.y) + 1;
            }
            LevelExporter.ExportLevel(levelModel, fileInputText.text);
        }

        public void LoadLevel()
        {
            if (!ValidateFilePath())
            {
                return;
            }
            // A missing or unreadable file gives null and leaves the grid as it is.
            var levelModel = LevelExporter.LoadLevel(fileInputText.text);
            if (levelModel != null)
            {
                grid.LoadLevel(levelModel);
            }
        }
    }
}
