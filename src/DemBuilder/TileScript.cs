/*
 * Updates a tile object's name and sprites for a tile, extra or background type, looking the
 * sprites up through Helper. MenuObjectScript overrides all three methods for UI menu entries.
 */
using UnityEngine;

namespace DemBuilder
{
    public class TileScript : MonoBehaviour
    {

        public virtual void UpdateIcon(BlueprintManager.TileType type)
        {
            // Ghost tile objects keep their GhostTile_ prefix; all other objects are named after
            // the type.
            if (this.gameObject.name.StartsWith("GhostTile"))
            {
                this.gameObject.name = "GhostTile_" + type.ToString();
            }
            else
            {
                this.gameObject.name = (type).ToString();
            }

            Sprite typeSprite = null;
            // Void clears the base sprite and the icon. Any other type gets the default tile base
            // sprite if it has none, and its type sprite goes on the child named Icon.
            if (type != BlueprintManager.TileType.Void)
            {
                typeSprite = Helper.GetTypeSprite(type);
                if (this.gameObject.GetComponent<SpriteRenderer>().sprite == null)
                {
                    this.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Tiles/tile");
                }
            }
            else
            {
                this.gameObject.GetComponent<SpriteRenderer>().sprite = null;
            }

            foreach (SpriteRenderer spriteRenderer in this.gameObject.GetComponentsInChildren<SpriteRenderer>())
            {
                if (spriteRenderer.name == "Icon")
                {
                    spriteRenderer.sprite = typeSprite;
                }
            }
        }

        public virtual void UpdateIcon(TileExtraType type)
        {
            var typeSprite = Helper.GetExtraTypeSprite(type);
            foreach (SpriteRenderer spriteRenderer in this.gameObject.GetComponentsInChildren<SpriteRenderer>())
            {
                if (spriteRenderer.name == "ExtraIcon")
                {
                    spriteRenderer.sprite = typeSprite;
                }
            }
        }

        /// <summary>
        /// The background sprite replaces this object's own base sprite. That is the same renderer
        /// the tile-type overload fills.
        /// </summary>
        public virtual void UpdateIcon(TileBackgroundType type)
        {
            var typeSprite = Helper.GetBackgroundTypeSprite(type);

            var renderer = this.gameObject.GetComponent<SpriteRenderer>();
            renderer.sprite = typeSprite;
        }
    }
}
