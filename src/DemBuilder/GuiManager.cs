/*
 * Drives the editor's side panel. It rebuilds the menu of selectable entries whenever the layer
 * changes, and each frame it writes the ghost tile's type and hover details into scene text
 * objects. The menu lists every value of the current layer's enum except Void or None. It creates
 * one menu prefab per value under the MenuSheet object, laid out four per row. Layer changes
 * arrive through GameManager.LayerType; this class's own Start sets the Tile layer, which builds
 * the first menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DemBuilder
{
    public class GuiManager : MonoBehaviour
    {
        private EditorLayerType layerType;
        public EditorLayerType LayerType
        {
            get
            {
                return layerType;
            }
            // Every assignment rebuilds the menu, even when the value has not changed.
            set
            {
                layerType = value;
                CreateTileMenu();
            }
        }

        private GUIText tileType;
        private GUIText hoveringType;
        private GUIText hoveringExtraType;
        private GUIText hoveringPosition;
        private GameManager gameManager;

        void Start()
        {
            // Each text is found by its scene object name. All four, and the GameManager, must
            // exist when Start runs.
            this.tileType = GameObject.Find("TileType").GetComponent<GUIText>();
            this.hoveringType = GameObject.Find("HoveringType").GetComponent<GUIText>();
            this.hoveringExtraType = GameObject.Find("HoveringExtraType").GetComponent<GUIText>();
            this.hoveringPosition = GameObject.Find("HoveringPosition").GetComponent<GUIText>();
            this.gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
            this.LayerType = EditorLayerType.Tile;
        }

        private void CreateTileMenu()
        {
            // Entries from the previous layer are destroyed first. Destroy takes effect at the end
            // of the frame, so the old and new entries exist together until then.
            foreach (var generatedTile in GameObject.FindGameObjectsWithTag("MenuObject"))
            {
                Destroy(generatedTile);
            }

            // Column and row spacing in local units. y is negative so that rows run downward.
            Vector2 maxMenuTilesSpace = new Vector2();

            List<TileEnumObject> tileEnumObjects = new List<TileEnumObject>();
            // A layer value with no matching case leaves the list empty and the menu blank.
            switch (this.layerType)
            {
                case EditorLayerType.Tile:
                    maxMenuTilesSpace = new Vector2(40, -60);
                    var tileTypes = System.Enum.GetValues(typeof(BlueprintManager.TileType));
                    for (int i = 0; i < tileTypes.Length; i++)
                    {
                        var type = (BlueprintManager.TileType)tileTypes.GetValue(i);
                        if (type != BlueprintManager.TileType.Void)
                        {
                            tileEnumObjects.Add(new TileTypeObject { Type = type });
                        } 
                    }
                    break;
                case EditorLayerType.Extra:
                    maxMenuTilesSpace = new Vector2(40, -80);
                    var extraTypes = System.Enum.GetValues(typeof(TileExtraType));
                    for (int i = 0; i < extraTypes.Length; i++)
                    {
                        var type = (TileExtraType)extraTypes.GetValue(i);
                        if (type != TileExtraType.None)
                        {
                            tileEnumObjects.Add(new TileExtraTypeObject { Type = type });
                        }
                    }
                    break;
                case EditorLayerType.Background:
                    maxMenuTilesSpace = new Vector2(40, -80);
                    var backgroundTypes = System.Enum.GetValues(typeof(TileBackgroundType));
                    for (int i = 0; i < backgroundTypes.Length; i++)
                    {
                        var type = (TileBackgroundType)backgroundTypes.GetValue(i);
                        if (type != TileBackgroundType.None)
                        {
                            tileEnumObjects.Add(new TileBackgroundTypeObject { Type = type });
                        }
                    }
                    break;                
            }

            // Every entry is parented to the single object tagged MenuSheet, which must exist.
            GameObject parent = GameObject.FindGameObjectWithTag("MenuSheet");
            for (int i = 0; i < tileEnumObjects.Count; i++)
            {
                GameObject newMenuTile = MonoBehaviour.Instantiate(Resources.Load("Prefabs/TileMenuObject"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                newMenuTile.transform.SetParent(parent.transform);
                newMenuTile.GetComponentInChildren<MenuObjectScript>().TileTypeObject = tileEnumObjects[i];

                // Four entries per row. Example: entry 5 on the Tile layer lands at column 1, row
                // 1, which is local (40, -60). On the other layers, rows are 80 units apart.
                var findPosition = new Vector2(i % 4, Mathf.Floor(i / 4));
                findPosition.x *= maxMenuTilesSpace.x;
                findPosition.y *= maxMenuTilesSpace.y;
                newMenuTile.transform.localPosition = findPosition;

                // The entry's concrete class chooses which UpdateIcon overload runs, so each
                // layer's entries draw the matching sprite.
                if (tileEnumObjects[i] is TileTypeObject)
                {
                    var type = tileEnumObjects[i] as TileTypeObject;
                    newMenuTile.name = type.Type.ToString();
                    newMenuTile.GetComponentInChildren<MenuObjectScript>().UpdateIcon(type.Type);
                }
                else if (tileEnumObjects[i] is TileExtraTypeObject)
                {
                    var type = tileEnumObjects[i] as TileExtraTypeObject;
                    newMenuTile.name = type.Type.ToString();
                    newMenuTile.GetComponentInChildren<MenuObjectScript>().UpdateIcon(type.Type);
                }
                else if (tileEnumObjects[i] is TileBackgroundTypeObject)
                {
                    var type = tileEnumObjects[i] as TileBackgroundTypeObject;
                    newMenuTile.name = type.Type.ToString();
                    newMenuTile.GetComponentInChildren<MenuObjectScript>().UpdateIcon(type.Type);
                }
            }
        }

        void Update()
        {
            // Rewritten every frame, not only when the value changes.
            this.tileType.text = string.Format("Current tile: {0}", this.gameManager.GhostTile.Type.ToString());
                
            // The hover texts are rewritten only while the ghost tile is over an existing tile.
            // Otherwise they keep their last values and are hidden below.
            if (this.gameManager.GhostTile.OnExisting)
            {
                this.hoveringType.text = string.Format("Hovering(Type): {0}", this.gameManager.GhostTile.HoveringTile.Type.ToString());
                this.hoveringPosition.text = string.Format("Hovering(Pos): {0}", "No text");
            }

            this.hoveringType.enabled =
            this.hoveringExtraType.enabled =
            this.hoveringPosition.enabled = this.gameManager.GhostTile.OnExisting;
        }
    }
}
