/*
 * A data component that describes one trinket: its name, sprites, texts, cost, demo flag and
 * unique ID, all exposed through read-only properties. Its only mutable value is status.
 * SetNewStatus changes it and, by default, saves it through MetaManager under the unique ID.
 */
using UnityEngine;

/// <summary>
/// On the trinket prefab
/// </summary>
public class TrinketMeta : MonoBehaviour
{
    [SerializeField]
    private string trinketName;
    [SerializeField]
    private Sprite sprite;
    [SerializeField]
    private Sprite spriteBorder;
    [SerializeField]
    private string flavor;
    [SerializeField]
    private string description;
    [SerializeField]
    private int cost;
    [SerializeField]
    private bool availableInDemo;
    /// <summary>
    /// TrinketDropList matches trinkets on this ID, and saved status is stored under it.
    /// </summary>
    [SerializeField, UniqueIdentifier]
    private string uniqueID;

    /// <summary>
    /// Starts as Hidden, the enum's default, until SetNewStatus is called.
    /// </summary>
    private TrinketStatus status;

    public enum TrinketStatus
    {
        Hidden,
        Discovered,
        Unlocked,
    }

    #region Getters

    public Sprite Sprite
    {
        get
        {
            return sprite;
        }
    }

    public string Name
    {
        get
        {
            return trinketName;
        }
    }

    public string Flavor
    {
        get
        {
            return flavor;
        }
    }

    public string Description
    {
        get
        {
            return description;
        }
    }

    public int Cost
    {
        get
        {
            return cost;
        }
    }

    public TrinketStatus Status
    {
        get
        {
            return status;
        }
    }

    public string UniqueID
    {
        get
        {
            return uniqueID;
        }
    }

    public Sprite SpriteBorder
    {
        get
        {
            return spriteBorder;
        }
    }

    public bool AvailableInDemo
    {
        get
        {
            return availableInDemo;
        }
    }

    #endregion Getters

    #region Setters
    /// <summary>
    /// With save set to false, only the in-memory status changes and nothing is written through
    /// MetaManager.
    /// </summary>
    internal void SetNewStatus(TrinketStatus newStatus, bool save = true)
    {
        status = newStatus;
        if (save)
            MetaManager.SetTrinketStatus(uniqueID, newStatus);
    }

    #endregion Setters
}
