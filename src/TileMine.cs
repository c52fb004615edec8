/*
 * One-time trade of wood for random loot. Setup shows the wood price and "TRADE" on a trade popup.
 * A successful PlayerActivate spends the wood and draws from the serialized loot table, then
 * closes the tile by clearing canBeActivated, hiding the popup, marking it depleted and switching
 * off the light.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileMine : Tile
{
    [SerializeField] private int costWood;
    [ArrayElementTitle("LootType")]
    [SerializeField] private LootManager.LootReward[] availableLoot;

    private bool canBeActivated = true;

    private LootManager lootManager;
    private List<LootManager.LootReward> availableLootList;

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        lootManager = gameSetupManager.LootManager;

        popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleTrade, this);

        popup.Front.SetContent(PopupFront.PopupContentType.Image1, gameSetupManager.PopupManager.SpriteWood);
        popup.Front.SetContent(PopupFront.PopupContentType.Text1, (-costWood).ToString());
        popup.Front.SetContent(PopupFront.PopupContentType.Text2, "TRADE");

        availableLootList = new List<LootManager.LootReward>();
        availableLootList.AddRange(availableLoot);
    }

    internal override void PlayerActivate(Player player)
    {
        // Needs the tile still open and wood of at least costWood; on failure nothing happens, not
        // even the base activation.
        if (canBeActivated && player.ResourceWood > costWood - 1)
        {
            player.AddResourceWood(-costWood);
            canBeActivated = false;
            lootManager.GiveRandomLoot(availableLootList);

            SetPopupActive(false);
            depleted = true;
            if (light != null) light.enabled = false;

            base.PlayerActivate(player);
        }
    }

    protected override bool CanActivatePopup(Player player = null)
    {
        // Ignores wood, so the popup and its price still appear to a player who cannot pay; only
        // CanActivateTile checks the cost.
        return canBeActivated;
    }

    internal override bool CanActivateTile(Player player)
    {
        if (player.ResourceWood > costWood - 1 && canBeActivated)
        {
            return true;
        }

        return false;
    }
}
