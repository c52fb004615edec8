/*
 * Creates pickaxe objects by tier. GetPickaxeInstance picks the prefab for Stone, Copper or
 * Bronze, instantiates it, and runs the Pickaxe's Setup before returning it.
 */
using UnityEngine;

public class PickaxeManager : MonoBehaviour
{
    [SerializeField] GameObject prefabPickaxeStone;
    [SerializeField] GameObject prefabPickaxeCopper;
    [SerializeField] GameObject prefabPickaxeBronze;

    internal void Setup(GameSetupManager gameSetupManager)
    {

    }

    internal Pickaxe GetPickaxeInstance(Pickaxe.PickaxeTier tier)
    {
        GameObject prefab = null;

        if (tier == Pickaxe.PickaxeTier.Stone)
        {
            prefab = prefabPickaxeStone;
        }
        else if (tier == Pickaxe.PickaxeTier.Copper)
        {
            prefab = prefabPickaxeCopper;
        }
        else if (tier == Pickaxe.PickaxeTier.Bronze)
        {
            prefab = prefabPickaxeBronze;
        }
        else
        {
            // Any other tier returns null without instantiating anything, so callers must check
            // the result.
            return null;
        }

        GameObject temp = Instantiate(prefab);
        Pickaxe pickaxe = temp.GetComponent<Pickaxe>();
        pickaxe.Setup();

        return pickaxe;
    }
}
