/*
 * Repeatable wood-for-loot gamble whose price grows with each use. cost is computed from timesUsed
 * only in UpdateCost, and UpdatePopup writes it to the popup as a negative number, so both must
 * run after timesUsed changes to keep the shown price in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileGamble : Tile
{
    [SerializeField] private int initialCostWood;
    [SerializeField] private int additionalCostWood;
    [ArrayElementTitle("LootType")]
    [SerializeField] private LootManager.LootReward[] availableLoot;

    private int timesUsed;
    private int cost;

    private PopupManager popupManager;

    private LootManager lootManager;
    private List<LootManager.LootReward> availableLootList;

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        lootManager = gameSetupManager.LootManager;
        availableLootList = new List<LootManager.LootReward>();
        availableLootList.AddRange(availableLoot);

        popupManager = gameSetupManager.PopupManager;

        popup = popupManager.CreatePopupPreset(PopupPreset.SimpleTrade, this);
        popup.Front.SetContent(PopupFront.PopupContentType.Image1, popupManager.SpriteWood);
        popup.Front.SetContent(PopupFront.PopupContentType.Text2, "GAMBLE");

        UpdateCost();
        UpdatePopup();
    }

    private void UpdateCost()
    {
        // Linear growth: with initialCostWood 3 and additionalCostWood 2, the first use costs 3,
        // the second 5, the third 7.
        cost = initialCostWood + (additionalCostWood * timesUsed);
    }

    private void UpdatePopup()
    {
        popup.Front.SetContent(PopupFront.PopupContentType.Text1, (-cost).ToString());
    }

    internal override void PlayerActivate(Player player)
    {
        base.PlayerActivate(player);

        // Recomputed before the check so the player pays the current price, then again after the
        // increment so the popup shows the next one.
        UpdateCost();

        if (player.ResourceWood > cost - 1)
        {
            timesUsed++;
            player.AddResourceWood(-cost);
            lootManager.GiveRandomLoot(availableLootList);
        }

        UpdateCost();
        UpdatePopup();
    }

    internal override bool CanActivateTile(Player player)
    {
        // Refreshes cost so this check matches the price PlayerActivate will charge.
        UpdateCost();

        if (player.ResourceWood > cost - 1)
        {
            return true;
        }

        return false;
    }
}
