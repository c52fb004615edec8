/*
 * Crafting button that adds a configured amount of one resource to the player; setup disables it
 * when the player cannot afford its cost.
 */
using UnityEngine;

public class CraftingResource : CraftingButton {
    [SerializeField]
    private Enums.Resource resource;

    [SerializeField]
    private int amount;

    public override void Setup(CraftingManager craftingManager, bool hasBeenUnhidden)
    {
        base.Setup(craftingManager, hasBeenUnhidden);
        if (isHidden)
            return;

        if (!PlayerCanAfford()) {
            Disable();
        }
    }

    protected override void Action () {
        player.AddResource(resource, amount);
    }
}
