/*
 * Keeps the visibility of the overall, body, weapon and shield health bars, and each setter stores
 * its flag and then asks the CanvasManager to refresh that bar. Setup loads the flags from a save
 * without any refresh, and ShowHealthType reveals the bar that matches an item type.
 */
using UnityEngine;

public class DisplayManager : MonoBehaviour
{
    private bool showHealth = false;
    private bool showHealthBody = false;
    private bool showHealthWeapon = false;
    private bool showHealthShield = false;
    /// <summary>
    /// The setters use canvasManager, so they need Setup to have run first.
    /// </summary>
    public bool ShowHealth
    {
        get
        {
            return showHealth;
        }
        set
        {
            showHealth = value;
            canvasManager.ShowHealthBar();
        }
    }
    public bool ShowHealthBody
    {
        get
        {
            return showHealthBody;
        }
        set
        {
            showHealthBody = value;
            canvasManager.ShowHealthBarBody();
        }
    }
    public bool ShowHealthWeapon
    {
        get
        {
            return showHealthWeapon;
        }
        set
        {
            showHealthWeapon = value;
            canvasManager.ShowHealthBarWeapon();
        }
    }
    public bool ShowHealthShield
    {
        get
        { 
            return showHealthShield;
        }
        set
        {
            showHealthShield = value;
            canvasManager.ShowHealthBarShield();
        }
    }

    private CanvasManager canvasManager;

    internal void Setup(GameSetupManager gameSetupManager, GameSaveManager.GameSave gameSave)
    {
        canvasManager = gameSetupManager.CanvasManager;
        // Setup writes the fields directly, so it makes no canvas calls. The overall bar starts
        // shown. With no save, the null-conditional yields null, which is not equal to 1, so the
        // body, weapon and shield bars start hidden.
        showHealth = true;

        showHealthBody = gameSave?.ShowBody == 1 ? true : false;
        showHealthWeapon = gameSave?.ShowWeapon == 1 ? true : false;
        showHealthShield = gameSave?.ShowShield == 1 ? true : false;
    }

    /// <summary>
    /// Item types other than these four change nothing, and this method never hides a bar.
    /// </summary>
    internal void ShowHealthType(ItemType itemType)
    {
        if (itemType == ItemType.Shield)
        {
            ShowHealthShield = true;
        }
        else if (itemType == ItemType.Weapon)
        {
            ShowHealthWeapon = true;
        }
        else if (itemType == ItemType.Body)
        {
            ShowHealthBody = true;
        }
        else if (itemType == ItemType.Health)
        {
            ShowHealth = true;
        }
    }
}
