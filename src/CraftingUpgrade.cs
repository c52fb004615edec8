/*
 * Crafting button that sells the next body tier: setup finds the worn body item's position in
 * tierItems and offers the following entry at the same index in tierCosts. At the last tier it
 * shows Max, clears the offer and disables itself; Action clones the offered item and hands it to
 * the player.
 */
using UnityEngine;

public class CraftingUpgrade : CraftingItem 
{
    [SerializeField]
    private Cost[] tierCosts;

    [SerializeField]
    private Item[] tierItems;

    private Item currentItemForSale;

    public override void Setup(CraftingManager craftingManager, bool hasBeenUnhidden)
    {
        base.Setup(craftingManager, hasBeenUnhidden);
        if (isHidden)
            return;

        // Defaults to tier 0 if no body item is worn or it matches no tier, so an unknown body
        // offers tier 1; the last match wins on duplicates.
        string playerBodyId = craftingManager.Player.Item(ItemType.Body)?.UniqueID;
        int currentTier = 0;
        for (int i = 0; i < tierItems.Length; i++) {
            if (tierItems[i].UniqueID == playerBodyId) {
                currentTier = i;
            }
        }
        int tierIndex = currentTier + 1;
        // E.g. with three tiers, wearing tier 1 offers index 2; wearing tier 2 gives index 3, out
        // of range, so Max. tierCosts needs an entry for every offered index.
        if (currentTier + 1 < tierItems.Length) {

            cost = tierCosts[tierIndex];
            currentItemForSale = tierItems[tierIndex];
            description = currentItemForSale.ItemName;

            if (!PlayerCanAfford()) {
                Disable();
            }
        } else {
            description = "Max";
            currentItemForSale = null;
            cost = new Cost();
            Disable();
        }
    }

    /// <summary>
    /// Returns null at the last tier, when nothing is for sale.
    /// </summary>
    protected override GameObject GetItem () {
        if (currentItemForSale != null)
            return currentItemForSale.gameObject;
        else
            return null;
    }

    protected override void Action () {
        var o = (GameObject) Instantiate(currentItemForSale.gameObject);
        player.TryTakeItem(o.GetComponent<Item>());
    }
}
