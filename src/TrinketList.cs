/*
 * Instantiates one TrinketMeta per prefab and gives each the status saved for its UniqueID.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrinketList : MonoBehaviour
{
    [SerializeField]
    private List<TrinketMeta> trinketPrefabs;
    private List<TrinketMeta> trinkets;

    public List<TrinketMeta> Trinkets
    {
        get
        {
            return trinkets;
        }
    }

    public List<TrinketMeta> TrinketPrefabs
    {
        get
        {
            return trinketPrefabs;
        }
    }

    internal void SetupTrinkets()
    {
        // Earlier instances are destroyed first, so a repeat call replaces the set instead of
        // adding to it. Destroy takes effect at the end of the frame.
        if (trinkets != null)
            for (int i = 0; i < trinkets.Count; i++)
            {
                Destroy(trinkets[i].gameObject);
            }
        trinkets = new List<TrinketMeta>();
        for (int i = 0; i < trinketPrefabs.Count; i++)
        {
            TrinketMeta trinket = Instantiate(trinketPrefabs[i].gameObject).GetComponent<TrinketMeta>();
            // The saved value is cast directly to TrinketStatus.
            trinket.SetNewStatus((TrinketMeta.TrinketStatus)MetaManager.GetTrinketStatus(trinket.UniqueID), false);
            trinkets.Add(trinket);
        }
    }
}
