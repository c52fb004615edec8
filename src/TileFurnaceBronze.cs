/*
 * Repeatable crafting station that converts copper and tin into bronze. Setup shows both costs as
 * negative numbers beside their icons on a widened two-icon trade popup. PlayerActivate and
 * CanActivateTile share the same affordability check, and since nothing marks the tile as used,
 * the player can forge as often as their resources allow.
 */
using UnityEngine;

public class TileFurnaceBronze : Tile
{
    [SerializeField] private int costTin;
    [SerializeField] private int costCopper;
    [SerializeField] private int yieldBronze;

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleTradeTwoIcons, this);
        popup.Front.SetContent(PopupFront.PopupContentType.Image1, gameSetupManager.PopupManager.SpriteCopper);
        popup.Front.SetContent(PopupFront.PopupContentType.Text1, (-costCopper).ToString());
        popup.Front.SetContent(PopupFront.PopupContentType.Image2, gameSetupManager.PopupManager.SpriteTin);
        popup.Front.SetContent(PopupFront.PopupContentType.Text2, (-costTin).ToString());
        popup.Front.SetContent(PopupFront.PopupContentType.Text3, "FORGE BRONZE");
        popup.Front.SetFontWidth(PopupFront.PopupContentType.Text3, 1.4f);
        popup.SetFrameWidth(1.4f);
    }

    internal override void PlayerActivate(Player player)
    {
        // Both costs must be covered at once, each written as > cost - 1: with costCopper 2 and
        // costTin 1, 2 copper and 1 tin pass, while 1 copper fails however much tin is held.
        if (player.ResourceCopper > costCopper - 1 && player.ResourceTin > costTin - 1)
        {
            player.AddResource(Enums.Resource.Copper, -costCopper);
            player.AddResource(Enums.Resource.Tin, -costTin);
            // Both inputs are removed before the bronze is added; the trailing true is passed only
            // on the gain.
            player.AddResource(Enums.Resource.Bronze, yieldBronze, true);
        }
    }

    internal override bool CanActivateTile(Player player)
    {
        if (player.ResourceCopper > costCopper - 1 && player.ResourceTin > costTin - 1)
        {
            return true;
        }

        return false;
    }
}
