/*
 * One-time loot container. The first activation marks the tile depleted, draws a random reward
 * from the serialized loot table, hides the popup and turns off the light. Popup and tile
 * activation both key off depleted, so later visits offer nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileHouse : Tile
{
    [ArrayElementTitle("LootType")]
    [SerializeField] private LootManager.LootReward[] availableLoot;
    [SerializeField] private SoundType soundActivateBad;

    private LootManager lootManager;
    private List<LootManager.LootReward> availableLootList;

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        lootManager = gameSetupManager.LootManager;

        popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.SimpleMessage, this);
        popup.Front.SetContent(PopupFront.PopupContentType.Text1, "LOOT");

        availableLootList = new List<LootManager.LootReward>();
        availableLootList.AddRange(availableLoot);
    }

    internal override void EntityLeave(Entity entity)
    {
        base.EntityLeave(entity);
    }

    internal override void PlayerActivate(Player player)
    {
        if (!depleted)
        {
            // Set before the reward is drawn so the tile cannot pay out twice.
            depleted = true;
            Enums.Loot loot = lootManager.GiveRandomLoot(availableLootList);

            // A damage result that a trinket avoids becomes None, which also keeps the bad sound
            // from being chosen on the next line.
            if (loot == Enums.Loot.Damage && gameSetupManager.TrinketManager.ResultAvoidDamage_Looting()) loot = Enums.Loot.None;
            if (loot == Enums.Loot.Damage) soundActivate = soundActivateBad;

            SetPopupActive(false);
            if (light != null) light.enabled = false;
        }

        // Runs on every activation, also after depletion, and after soundActivate may have been
        // swapped.
        base.PlayerActivate(player);
    }

    protected override bool CanActivatePopup(Player player = null)
    {
        return !depleted;
    }

    internal override bool CanActivateTile(Player player)
    {
        return !depleted;
    }
}
