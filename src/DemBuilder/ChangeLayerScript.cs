/*
 * Cycles the editor layer when this object is clicked. Each click moves LayerType to the next
 * EditorLayerType value and hands it to the GameManager, whose setter passes it on to the
 * GuiManager to rebuild the tile menu. Start must have found the GameManager before the first
 * click.
 */
using UnityEngine;

namespace DemBuilder
{
    
    public class ChangeLayerScript : MonoBehaviour
    {
        private GameManager gameManager;
        public EditorLayerType LayerType { get; set; }

        // Use this for initialization
        void Start()
        {
            this.gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        /// <summary>
        /// Enum.GetValues lists the values in order of their underlying numbers. The value after
        /// the current one is returned, and the last value wraps to the first. A null, or a value
        /// not in the list, gives Tile.
        /// </summary>
        private EditorLayerType NextType(EditorLayerType? currentType)
        {
            if (currentType == null)
            {
                return EditorLayerType.Tile;
            }
            else
            {
                var types = System.Enum.GetValues(typeof(EditorLayerType));
                for (int i = 0; i < types.Length; i++)
                {
                    var type = (EditorLayerType)types.GetValue(i);
                    if (type == currentType)
                    {
                        if (types.Length == i + 1)
                        {
                            return (EditorLayerType)types.GetValue(0);
                        }
                        else
                        {
                            return (EditorLayerType)types.GetValue(i + 1);
                        }
                    }
                }

                return EditorLayerType.Tile;
            }
        }

        public void OnMouseDown()
        {
            this.LayerType = NextType(LayerType);
            gameManager.LayerType = this.LayerType;
        }
    }
}
