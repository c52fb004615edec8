/*
 * Base class for crafting menu buttons. Setup links a button to a crafting manager and its player,
 * then decides whether it is shown. A button already unhidden is enabled. Otherwise it is enabled
 * when it needs no resource or the player holds at least one of its unlock resource, and hidden if
 * not. PressButton plays an unavailable sound when disabled. When enabled and affordable, it pays
 * the cost, adds discovery points, runs the subclass Action, plays the craft sound and may close
 * the menu.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CraftingButton : MonoBehaviour
{
  [SerializeField] protected string description;
  [SerializeField] protected Cost cost;
  [SerializeField] protected int discoveryPoints;
  [SerializeField] protected bool showItemDisplay;
  [SerializeField] protected bool showTrinketDisplay;
  [SerializeField] private bool closeOnCraft = true;
  /// <summary>
  /// A value of zero means no resource is needed to reveal the button.
  /// </summary>
  [SerializeField] private Enums.Resource unlockResource;

  protected CraftingManager craftingManager;
  protected Player player;

  protected bool isEnabled = true;
  public bool isHidden = false;
  public bool isUnhidden = false;

  protected SoundType soundOnUse = SoundType.Game_Craft2;

  public string Description
  {
    get
    {
      return description;
    }
  }

  public bool ShowItemDisplay
  {
    get
    {
      return showItemDisplay;
    }
  }

  public bool ShowTrinketDisplay
  {
    get
    {
      return showTrinketDisplay;
    }
  }

  public Cost Cost
  {
    get
    {
      return cost;
    }
  }

  public bool IsHidden
  {
    get
    {
      return isHidden;
    }
  }

  public bool IsUnhidden
  {
    get
    {
      return isUnhidden;
    }
  }

  public void PressButton()
  {
    if (!isEnabled)
    {
      AudioManager.PlayAudio(SoundType.Game_CraftUnavailable);
      return;
    }

    // A press that is enabled but unaffordable does nothing and plays no sound.
    if (PlayerCanAfford())
    {
      HandlePayment();
      Action();
      AudioManager.PlayAudio(soundOnUse);

      if (closeOnCraft)
        craftingManager.Hide();
    }
  }

  protected virtual void Action()
  {

  }

  public virtual void Setup(CraftingManager craftingManager, bool hasBeenUnhidden)
  {
    this.craftingManager = craftingManager;
    player = craftingManager.Player;

    // A button unhidden earlier stays enabled whatever the player's current resources, and it
    // skips ShowNew.
    if (hasBeenUnhidden)
    {
      Enable();
      isUnhidden = true;
      return;
    }

    // A resource is shown once the player holds at least one of it. A value that is neither zero
    // nor one of the ten listed always falls through to Hide.
    if (unlockResource == 0 ||
      (unlockResource == Enums.Resource.Wood && player.ResourceWood > 0) ||
      (unlockResource == Enums.Resource.Bronze && player.ResourceBronze > 0) ||
      (unlockResource == Enums.Resource.Coal && player.ResourceCoal > 0) ||
      (unlockResource == Enums.Resource.Copper && player.ResourceCopper > 0) ||
      (unlockResource == Enums.Resource.Iron && player.ResourceIron > 0) ||
      (unlockResource == Enums.Resource.Key && player.ResourceKey > 0) ||
      (unlockResource == Enums.Resource.Leather && player.ResourceLeather > 0) ||
      (unlockResource == Enums.Resource.Steel && player.ResourceSteel > 0) ||
      (unlockResource == Enums.Resource.Stone && player.ResourceStone > 0) ||
      (unlockResource == Enums.Resource.Tin && player.ResourceTin > 0)
      )
    {
      Enable();
      ShowNew();
      return;
    }

    Hide();
  }

  protected void ShowNew()
  {

  }

  protected void Disable()
  {
    isEnabled = false;
    // This grey tint marks a visible but unusable button, as opposed to the black of Hide.
    GetComponent<Image>().color = new Color(.4f, .4f, .4f, 1);
  }

  protected void Hide()
  {
    isHidden = true;

    // Hide blackens the image and also clears isEnabled.
    isEnabled = false;
    GetComponent<Image>().color = Color.black;
  }

  protected void Enable()
  {
    isEnabled = true;
    GetComponent<Image>().color = Color.white;
  }

  protected bool PlayerCanAfford()
  {
    return cost.PlayerCanAfford(player);
  }

  protected void HandlePayment()
  {
    // The cost is taken before discovery points are added, and both happen before Action runs.
    cost.HandlePayment(player);
    craftingManager.DiscoveryManager.AddDiscoveryPoints(discoveryPoints);
  }

}
