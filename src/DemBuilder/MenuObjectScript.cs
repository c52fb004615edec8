/*
 * A menu entry that draws its icon on UI Image components instead of the SpriteRenderers the base
 * TileScript uses. GuiManager assigns its TileTypeObject and calls the UpdateIcon overload for
 * that entry's kind. A click then acts on the GameManager's ghost tile.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DemBuilder
{
    public class MenuObjectScript : TileScript
    {
        private GameManager gameManager;
        public TileEnumObject TileTypeObject { get; set; }

        // Use this for initialization
        void Start()
        {
            this.gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        /// <summary>
        /// A tile entry makes its type the ghost tile's type, which the left mouse button places.
        /// </summary>
        public void OnMouseDown()
        {
            // Extra and background entries fail this test, so clicking them changes nothing here.
            if (this.TileTypeObject is TileTypeObject tileTypeObject)
            {
                this.gameManager.GhostTile.Type = tileTypeObject.Type;
            }
        }

        /// <summary>
        /// The object is renamed MenuIcon_ plus the type, and the child named Icon shows the type's
        /// sprite. When there is no sprite, the icon is made fully transparent.
        /// </summary>
        public override void UpdateIcon(BlueprintManager.TileType type)
        {
            this.gameObject.name = "MenuIcon_" + type.ToString();

            var typeSprite = Helper.GetTypeSprite(type);
            var icon = this.gameObject.transform.Find("Icon").GetComponent<Image>();
            icon.sprite = typeSprite;

            if (typeSprite == null)
            {
                icon.color = new Color(0, 0, 0, 0);
            }
        }

        public override void UpdateIcon(TileExtraType type)
        {
            this.gameObject.name = "MenuIcon_" + type.ToString();

            var extraTypeSprite = Helper.GetExtraTypeSprite(type);
            var extraIcon = this.gameObject.transform.Find("Icon").GetComponent<Image>();
            extraIcon.sprite = extraTypeSprite;

            if (extraTypeSprite == null)
            {
                extraIcon.color = new Color(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Background entries show their sprite on this object's own Image and hide the Icon child.
        /// When there is no sprite, that Image is made transparent.
        /// </summary>
        public override void UpdateIcon(TileBackgroundType type)
        {
            this.gameObject.name = "MenuIcon_" + type.ToString();

            var backgroundTypeSprite = Helper.GetBackgroundTypeSprite(type);
            var renderer = this.gameObject.GetComponent<Image>();
            renderer.sprite = backgroundTypeSprite;

            var icon = this.gameObject.transform.Find("Icon").GetComponent<Image>();
            icon.enabled = false;
            if (backgroundTypeSprite == null)
            {
                renderer.color = new Color(0, 0, 0, 0);               
            }
        }
    }
}
