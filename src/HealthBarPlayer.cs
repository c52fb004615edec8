using TMPro;
using UnityEngine;

/// <summary>
/// The player's equipment bar, with an info panel that shows the equipped item next to it, e.g.
/// for comparison while crafting or standing on an item.
/// </summary>
public class HealthBarPlayer : HealthBar
{
    [Header("Info panel")]
    [SerializeField] private GameObject infoPanel = null;
    [SerializeField] private TextMeshProUGUI infoName = null;
    [SerializeField] private TextMeshProUGUI infoHealth = null;

    /// <summary>
    /// A null item (nothing equipped in this slot) hides the panel.
    /// </summary>
    internal void ShowInfoPanel(Item item)
    {
        if (item == null)
        {
            HideInfoPanel();
            return;
        }
        infoName.text = item.ItemName;
        infoHealth.text = item.Health + "/" + item.MaxHealth;
        infoPanel.SetActive(true);
    }

    internal void HideInfoPanel()
    {
        infoPanel.SetActive(false);
    }
}
