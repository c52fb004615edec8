/*
 * One-time shop that trades wood for a single crystal. Setup builds a two-icon trade popup showing
 * the wood price as a negative number beside a crystal and "1". PlayerActivate spends the wood,
 * grants the crystal and retires the tile. CanActivateTile repeats the same affordability check as
 * PlayerActivate, while CanActivatePopup only looks at whether the purchase is still open.
 */
using UnityEngine;

public class TileCrystalShop : Tile
{
    [SerializeField] private int cost;

    private int areaNumber;
    private bool canBeActivated = true;

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleTradeTwoIcons, this);
        popup.Front.SetContent(PopupFront.PopupContentType.Image1, gameSetupManager.PopupManager.SpriteWood);
        popup.Front.SetContent(PopupFront.PopupContentType.Text1, (-cost).ToString());
        popup.Front.SetContent(PopupFront.PopupContentType.Image2, gameSetupManager.PopupManager.SpriteCrystal);
        popup.Front.SetContent(PopupFront.PopupContentType.Text2, "1");
        popup.Front.SetContent(PopupFront.PopupContentType.Text3, "BUY");
    }

    internal override void PlayerActivate(Player player)
    {
        // For whole numbers, wood > cost - 1 means wood is at least cost: with cost 5, a player
        // holding 5 wood passes.
        if (player.ResourceWood > cost - 1 && canBeActivated)
        {
            // Cleared first so any later activation finds the tile closed; base.PlayerActivate
            // runs only for a successful purchase.
            canBeActivated = false;
            player.AddResourceWood(-cost);
            player.AddResourceCrystal(1, true);
            SetPopupActive(false);
            depleted = true;
            if (light != null) light.enabled = false;

            base.PlayerActivate(player);
        }
    }

    protected override bool CanActivatePopup(Player player = null)
    {
        return canBeActivated;
    }

    internal override bool CanActivateTile(Player player)
    {
        if (player.ResourceWood > cost - 1 && canBeActivated)
        {
            return true;
        }

        return false;
    }
}
