/*
 * A button that reports to its crafting manager when it gains or loses focus. Selecting passes its
 * grid position and object and switches to the selected sprite; deselecting restores the normal
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftingButtonUI : Button
{
  public CraftingManager CraftingManager;
  public Vector2Int Position;

  public override void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
  {
    base.OnSelect(eventData);

    // Without an assigned manager the button still works as a plain button.
    if (CraftingManager)
    {
      CraftingManager.SelectIndex(Position, gameObject);
      CraftingManager.SetSelectedSprite(this);
    }
  }

  public override void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
  {
    base.OnDeselect(eventData);

    if (CraftingManager)
    {
      CraftingManager.SetNormalSprite(this);
    }
  }
}
