/*
 * Repeatable crafting station that converts iron and coal into steel. Setup shows both costs as
 * negative numbers beside their icons on a widened two-icon trade popup. PlayerActivate and
 * CanActivateTile share one affordability check, and nothing marks the tile as used, so the player
 * can forge as often as their resources allow.
 */
using UnityEngine;

public class TileFurnaceSteel : Tile
{
    [SerializeField] private int costIron;
    [SerializeField] private int costCoal;
    [SerializeField] private int yieldSteel;

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleTradeTwoIcons, this);
        popup.Front.SetContent(PopupFront.PopupContentType.Image1, gameSetupManager.PopupManager.SpriteIron);
        popup.Front.SetContent(PopupFront.PopupContentType.Text1, (-costIron).ToString());
        popup.Front.SetContent(PopupFront.PopupContentType.Image2, gameSetupManager.PopupManager.SpriteCoal);
        popup.Front.SetContent(PopupFront.PopupContentType.Text2, (-costCoal).ToString());
        popup.Front.SetContent(PopupFront.PopupContentType.Text3, "FORGE STEEL");
        popup.Front.SetFontWidth(PopupFront.PopupContentType.Text3, 1.4f);
        popup.SetFrameWidth(1.4f);
    }

    internal override void PlayerActivate(Player player)
    {
        // Both costs must be covered together: with costIron 3 and costCoal 2, 3 iron and 2 coal
        // pass, while 1 coal fails however much iron is held.
        if (player.ResourceIron > costIron - 1 && player.ResourceCoal > costCoal - 1)
        {
            player.AddResource(Enums.Resource.Iron, -costIron);
            player.AddResource(Enums.Resource.Coal, -costCoal);
            // Both inputs are removed before the steel is added; the trailing true is passed only
            // on the gain.
            player.AddResource(Enums.Resource.Steel, yieldSteel, true);
        }
    }

    internal override bool CanActivateTile(Player player)
    {
        if (player.ResourceIron > costIron - 1 && player.ResourceCoal > costCoal - 1)
        {
            return true;
        }

        return false;
    }
}
