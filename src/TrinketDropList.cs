using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trinkets that shops can still offer this run; each draw removes one, so each shows up at most
/// once per run.
/// </summary>
public class TrinketDropList : MonoBehaviour
{
    private TrinketPackage trinketPackage;

    #region Setup

    /// <summary>
    /// Should be called before ready state
    /// </summary>
    internal void Setup(GameSetupManager gameSetupManager)
    {
        // Changes below go to the package's own list, not a copy.
        trinketPackage = gameSetupManager.GamePackage.GamePackage.TrinketPackage;

        List<TrinketMeta> available = trinketPackage.AvailableTrinkets;
        
        // remove start kit trinket
        TrinketMeta active = gameSetupManager.GamePackage.GamePackage.TrinketPackage.ActiveTrinket;

        // The starting trinket is removed so shops cannot sell what the player already has.
        if(active != null)
        {
            for (int i = 0; i < available.Count; i++)
            {
                if(available[i].UniqueID == active.UniqueID)
                {
                    available.RemoveAt(i);
                    // Only the first match is removed; UniqueID is taken as unique.
                    break;
                }
            }
        }
    } 

    #endregion Setup

    #region Getters


    /// <summary>
    /// Becouse other trinekts in the shops can get unlocked in the game, we get a list of trinkets at the start, and remove from it
    /// Opening the shops we get a trinket on that list - this way the player never sees the same trinket twice in one game
    /// </summary>
    internal TrinketMeta GetRandomTrinketPrefabLocked()
    {
        List<TrinketMeta> available = trinketPackage.AvailableTrinkets;
        // With an empty list this returns null, which the trinket shop handles by turning into a
        // crystal shop.
        if (available.Count > 0)
        {
            int index = Random.Range(0, available.Count);
            TrinketMeta prefab = available[index];
            // Removed on draw, whether or not the trinket is bought.
            available.RemoveAt(index);
            return prefab;
        }

        return null;
    }

    #endregion Getters
}
