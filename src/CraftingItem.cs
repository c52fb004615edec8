/*
 * Base crafting button exposing a game object through Item, which subclasses supply by overriding
 * GetItem.
 */
using UnityEngine;

public class CraftingItem : CraftingButton {
    protected GameObject item;

    public GameObject Item {
        get {
            return GetItem();
        }
    }

    protected virtual GameObject GetItem () {
        return this.item;
    }

}
