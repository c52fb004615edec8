using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD group for the player's pickaxe: its icon and a fill for its remaining health, or empty when
/// there is none.
/// </summary>
public class PickaxeUI : MonoBehaviour
{
    [SerializeField] private Image icon = null;
    [SerializeField] private Image healthFill = null;

    /// <summary>
    /// Starts empty; the player fills it once its pickaxe is set up.
    /// </summary>
    internal void Setup()
    {
        Fill(null);
    }

    /// <summary>
    /// Null clears the group. The health fill takes the pickaxe's UI colour.
    /// </summary>
    internal void Fill(Pickaxe pickaxe)
    {
        icon.enabled = pickaxe != null;
        healthFill.enabled = pickaxe != null;
        if (pickaxe == null)
        {
            return;
        }

        icon.sprite = pickaxe.SpriteIcon;
        healthFill.color = pickaxe.UiColor;
        healthFill.fillAmount = pickaxe.MaxHealth > 0 ? (float)pickaxe.Health / pickaxe.MaxHealth : 0f;
    }
}
