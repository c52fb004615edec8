/// <summary>
/// Crafting button that closes the crafting menu: it plays the menu-close sound and hides the
/// manager when used.
/// </summary>
public class CraftingCancel : CraftingButton {
    public override void Setup(CraftingManager craftingManager, bool hasBeenUnhidden)
    {
        base.Setup(craftingManager, hasBeenUnhidden);

        soundOnUse = SoundType.Game_MenuCraftClose;
    }

    protected override void Action () {
        craftingManager.Hide();
    }
}
