/*
 * Exposes the inspector-assigned LoopPackageBlueprint through a getter-only Blueprint property.
 */
using UnityEngine;

public class LoopPackageBlueprintContainer : MonoBehaviour
{
    public LoopPackageBlueprint LoopPackageBlueprint;

    public LoopPackageBlueprint Blueprint
    {
        get
        {
            return this.LoopPackageBlueprint;
        }
    }
}
