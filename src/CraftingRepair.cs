/*
 * Crafting button that repairs the player's equipped item in the slot set by itemType (shield,
 * weapon or body), priced at that item's own repair cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftingRepair : CraftingButton {
    [SerializeField]
    private ItemType itemType;

    public override void Setup(CraftingManager craftingManager, bool hasBeenUnhidden)
    {
        base.Setup(craftingManager, hasBeenUnhidden);
        if (isHidden)
            return;

        Item itemPlayerHas = null;
        if (itemType == ItemType.Shield && player.HasItemShield)
            itemPlayerHas = player.Items[ItemType.Shield];
        else if (itemType == ItemType.Weapon && player.HasItemWeapon)
            itemPlayerHas = player.Items[ItemType.Weapon];
        else if (itemType == ItemType.Body && player.HasItemBody)
            itemPlayerHas = player.Items[ItemType.Body];

        // With no item in the chosen slot, cost is reset to a new Cost rather than keeping an
        // earlier value.
        if (itemPlayerHas != null)
            cost = itemPlayerHas.GetRepairCost();
        else
            cost = new Cost();
        
        // Enabled only when an item is held, it reports it can be repaired, and the player can
        // afford its cost; otherwise disabled.
        if (itemPlayerHas != null && itemPlayerHas.CanRepair() && PlayerCanAfford())
            Enable();
        else
            Disable();   
    }

    protected override void Action () {
        player.RepairItem(itemType);
    }
}
