/*
 * Reusable stone-for-loot breaker with a limited, random number of charges. Setup rolls charges
 * between minCharges and maxCharges. Each activation uses one charge and, if the player can pay,
 * takes the stone and draws a random reward. When the last charge goes, the popup is hidden and a
 * "Depleted!" message is shown, and both tile and popup report themselves unavailable from then
 * on.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileRockBreaker : Tile
{
    [SerializeField] private int costStone;
    [ArrayElementTitle("LootType")]
    [SerializeField] private LootManager.LootReward[] availableLoot;

    private LootManager lootManager;
    private List<LootManager.LootReward> availableLootList;
    private int charges;
    private int minCharges = 6;
    private int maxCharges = 15;

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        lootManager = gameSetupManager.LootManager;

        popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleTrade, this);

        popup.Front.SetContent(PopupFront.PopupContentType.Image1, gameSetupManager.PopupManager.SpriteStone);
        popup.Front.SetContent(PopupFront.PopupContentType.Text1, "-1");
        popup.Front.SetContent(PopupFront.PopupContentType.Text2, "BREAK OPEN");
        popup.Front.SetFontWidth(PopupFront.PopupContentType.Text2, 1.7f);
        popup.SetFrameWidth(1.9f);
        popup.SetFrameHeight(1.3f);

        availableLootList = new List<LootManager.LootReward>();
        availableLootList.AddRange(availableLoot);

        // Random.Range with int arguments excludes the upper bound, hence the + 1: charges lands
        // between 6 and 15 inclusive.
        charges = Random.Range(minCharges, maxCharges + 1);
    }

    internal override void PlayerActivate(Player player)
    {
        if (charges > 0)
        {
            // The charge is used before the stone check, so an activation the player cannot pay
            // for still counts.
            charges--;

            if (player.ResourceStone > costStone - 1)
            {
                player.AddResourceStone(-costStone);

                lootManager.GiveRandomLoot(availableLootList);

                base.PlayerActivate(player);
            }

            if (charges <= 0)
            {
                SetPopupActive(false);
                // Shown once, on the activation that takes charges to zero; later activations skip
                // the whole block.
                CreateFeedback("Depleted!", 0.5f, Enums.Resource.None);
            }
        }
    }

    internal override bool CanActivateTile(Player player)
    {
        if (player.ResourceStone > costStone - 1 && charges > 0)
        {
            return true;
        }

        return false;
    }

    protected override bool CanActivatePopup(Player player = null)
    {
        return charges > 0;
    }
}
