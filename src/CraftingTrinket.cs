/*
 * Crafting button that displays the crafting manager's active trinket, using its name as the
 * description and its bordered sprite as the button image.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftingTrinket : CraftingButton {
    [SerializeField]
    private Enums.Resource resource;

    [SerializeField]
    private int amount;

    public override void Setup(CraftingManager craftingManager, bool hasBeenUnhidden)
    {
        base.Setup(craftingManager, hasBeenUnhidden);
        if (isHidden)
            return;

        if (!PlayerCanAfford())
            Disable();

        // Disable above does not return, so an unaffordable button still gets the trinket label
        // and sprite; with no active trinket only the description changes.
        TrinketMeta activeTrinket = craftingManager.TrinketPackage.ActiveTrinket;
        if (activeTrinket)
        {
            description = activeTrinket.Name;
            this.GetComponent<Image>().sprite = activeTrinket.SpriteBorder;
        }
        else
            description = "No active trinket";
    }
}
