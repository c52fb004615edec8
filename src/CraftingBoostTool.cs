/*
 * A crafting button that equips the serialized pickaxe tier on the player when crafted. At setup
 * it greys itself out if the player cannot pay its cost.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CraftingBoostTool : CraftingButton
{
  [SerializeField] private Pickaxe.PickaxeTier tier;

  public override void Setup(CraftingManager craftingManager, bool hasBeenUnhidden)
  {
    base.Setup(craftingManager, hasBeenUnhidden);

    // Hidden buttons keep the black look from Hide instead of getting the grey disabled tint.
    if (isHidden)
      return;

    if (!PlayerCanAfford())
    {
      Disable();
    }
  }

  protected override void Action()
  {
    player.EquipPickaxe(tier, false);
  }

}
