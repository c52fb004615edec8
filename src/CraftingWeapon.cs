/*
 * Crafting button selling one fixed prefab: setup names it after the prefab's Item and disables it
 * when unaffordable, and Action clones the prefab and passes it to TryTakeItem.
 */
using UnityEngine;

public class CraftingWeapon : CraftingItem {
    [SerializeField]
    private GameObject prefabItem;

    public override void Setup(CraftingManager craftingManager, bool hasBeenUnhidden)
    {
        base.Setup(craftingManager, hasBeenUnhidden);
        if (isHidden)
            return;

        if (!PlayerCanAfford()) {
            Disable();
        }

        description = prefabItem.GetComponent<Item>().ItemName;
    }

    protected override void Action () {
        var o = (GameObject)Instantiate(prefabItem);
        player.TryTakeItem(o.GetComponent<Item>());
    }

    protected override GameObject GetItem () {
        return prefabItem;
    }
}
