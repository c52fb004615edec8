/*
 * Chest tile holding one random item that the player can swap with the matching item they carry.
 * Setup instantiates the item from a random prefab and shows its outline. UpdatePopup fills the
 * equip popup and opens the player's info panel for the same slot so the two can be compared.
 * Activation hands the item to the player and keeps whatever comes back, emptying the chest when
 * nothing does. Opening the popup, stepping on and a swap each refresh it, and leaving closes the
 * info panels.
 */
using UnityEngine;

public class TileItem : Tile
{
    private GameObject prefabItem;
    private Item currentItem;

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);

        // The icon uses the prefab's outline sprite; the instance built next is the item actually
        // handed over.
        prefabItem = gameSetupManager.ItemManager.GetRandomItemPrefab();
        iconSprite.sprite = prefabItem.GetComponent<Item>().SpriteOutline;
        Item item = Instantiate(prefabItem).GetComponent<Item>();
        currentItem = item.GetComponent<Item>();
        currentItem.SetupFromTile();

        popup = gameSetupManager.PopupManager.CreatePopupPreset(PopupPreset.EquipItem, this);

        UpdatePopup();

        canShowPopup = true;
    }

    private void UpdatePopup()
    {
        // Get item of existing player
        Item oldItem = gameSetupManager.Player.Item(currentItem.Type);
        Sprite spriteBody = null;

        // Only Body, Shield and Weapon open an info panel; oldItem may be null when the player's
        // slot is empty.
        if (currentItem.Type == ItemType.Body)
        {
            gameSetupManager.CanvasManager.HealthbarBody.ShowInfoPanel(oldItem);
        }
        else if (currentItem.Type == ItemType.Shield)
        {
            gameSetupManager.CanvasManager.HealthbarShield.ShowInfoPanel(oldItem);
        }
        else if (currentItem.Type == ItemType.Weapon)
        {
            gameSetupManager.CanvasManager.HealthbarWeapon.ShowInfoPanel(oldItem);
        }

        spriteBody = currentItem.SpriteOutline;
        popup.Front.SetContent(PopupFront.PopupContentType.Image1, spriteBody);
        popup.Front.SetContent(PopupFront.PopupContentType.Text1, currentItem.ItemName);

        // Display how much blocking the item has
        if (currentItem.Block == 0)
        {
            // A block value of zero hides the block icon and its number.
            popup.Front.SetEnabled(PopupFront.PopupContentType.Image2, false);
            popup.Front.SetEnabled(PopupFront.PopupContentType.Text6, false);
        }
        else
        {
            popup.Front.SetEnabled(PopupFront.PopupContentType.Image2, true);
            popup.Front.SetEnabled(PopupFront.PopupContentType.Text6, true);
        }

        // Each stat color compares the chest item with the one carried: green if better or nothing
        // is carried, red if worse, white if equal. With chest Damage 4 against carried 3,
        // colorDamage is green.
        Color colorHealth = oldItem == null ? Color.green : currentItem.Health > oldItem.Health ? Color.green : currentItem.Health < oldItem.Health ? Color.red : Color.white;
        Color colorMaxHealth = oldItem == null ? Color.green : currentItem.MaxHealth > oldItem.MaxHealth ? Color.green : currentItem.MaxHealth < oldItem.MaxHealth ? Color.red : Color.white;
        Color colorDamage = oldItem == null ? Color.green : currentItem.Damage > oldItem.Damage ? Color.green : currentItem.Damage < oldItem.Damage ? Color.red : Color.white;
        Color colorMaxDamage = oldItem == null ? Color.green : currentItem.GetMaxDamage() > oldItem.GetMaxDamage() ? Color.green : currentItem.GetMaxDamage() < oldItem.GetMaxDamage() ? Color.red : Color.white;

        popup.Front.SetColor(PopupFront.PopupContentType.Text2, colorHealth);
        popup.Front.SetColor(PopupFront.PopupContentType.Text4, colorMaxHealth);
        popup.Front.SetColor(PopupFront.PopupContentType.Text3, colorDamage);
        popup.Front.SetColor(PopupFront.PopupContentType.Text5, colorMaxDamage);
        popup.Front.UpdateItem(currentItem);
        popup.Front.SetTile(this);
    }

    internal override void SetPopupActive(bool active)
    {
        base.SetPopupActive(active);

        // Refreshed on opening so the comparison reflects the player's current gear.
        if (active) UpdatePopup();
    }

    internal override void PlayerActivate(Player player)
    {
        base.PlayerActivate(player);

        if (currentItem == null) return;

        // A non-null return is the item the player gave up; the chest now holds it and shows its
        // outline, so the player can swap back.
        Item swappedItem = player.TryTakeItem(currentItem, false);

        if (swappedItem != null)
        {
            currentItem = swappedItem;
            UpdatePopup();
            iconSprite.sprite = currentItem.SpriteOutline;
            SetPopupActive(false);
        }
        else
        {
            // Null means the item was taken with nothing returned, which empties the chest and
            // hides its icon and popup below.
            currentItem = null;
        }

        if (currentItem == null)
        {
            SetSpriteEnabled(false);
            currentItem = null;
            SetPopupActive(false);
        }
    }

    internal override void EntityEnter(Entity entity)
    {
        base.EntityEnter(entity);

        if (entity is Player && currentItem != null)
        {
            UpdatePopup();
        }
    }

    internal override void EntityLeave(Entity entity)
    {
        base.EntityLeave(entity);

        if (entity is Player)
        {
            // All three panels are closed regardless of which one UpdatePopup opened.
            gameSetupManager.CanvasManager.HealthbarBody.HideInfoPanel();
            gameSetupManager.CanvasManager.HealthbarWeapon.HideInfoPanel();
            gameSetupManager.CanvasManager.HealthbarShield.HideInfoPanel();
        }
    }

    protected override void SetIconSortingOrder(int groundSortingOrder)
    {
        // Base receives the ground order plus one, and the IconChest child gets that same order.
        base.SetIconSortingOrder(groundSortingOrder + 1);

        transform.Find("IconChest").GetComponent<SpriteRenderer>().sortingOrder = groundSortingOrder + 1;
    }

    protected override bool CanActivatePopup(Player player)
    {
        return currentItem != null;
    }

    internal override bool CanActivateTile(Player player)
    {
        return currentItem != null;
    }
}
