/*
 * Keeps the chosen trinket together with its TrinketBase component, and moves the trinket under a
 * container when it is set.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TrinketPackage
{
    [SerializeField]
    private TrinketMeta activeTrinketMeta;
    [SerializeField]
    private TrinketBase activeTrinketBase;
    public List<TrinketMeta> AvailableTrinkets;

    public TrinketMeta ActiveTrinket
    {
        get
        {
            return activeTrinketMeta;
        }
    }

    public TrinketBase ActiveTrinketBase
    {
        get
        {
            return activeTrinketBase;
        }
    }

    public void SetActiveTrinket(TrinketMeta trinket, Transform containerTransform = null)
    {
        activeTrinketMeta = trinket;
        // Passing null clears both references. Otherwise the TrinketBase is looked up on the
        // trinket, and it is null if the trinket has none.
        if (activeTrinketMeta != null)
        {
            activeTrinketBase = trinket.GetComponent<TrinketBase>();
            trinket.transform.SetParent(containerTransform);
        }
        else
        {
            activeTrinketBase = null;
        }
    }
}
