/*
 * Keeps the loops of a session. Setup instantiates every loop prefab once, and a current index
 * then chooses which instance is CurrentLoop. Setup must run before the other methods, because the
 * instance array is created there. Changing the index alone does not move CurrentLoop;
 * PrepareNextLoop must follow, as it does in GamePackage.LoadPackage.
 */
using UnityEngine;

[System.Serializable]
public class SessionPackage
{
    [SerializeField]
    private GameObject[] prefabLoops;
    [SerializeField]
    private LoopPackageBlueprintContainer currentLoop;
    private int currentLoopIndex;
    private LoopPackageBlueprintContainer[] loops;

    public LoopPackageBlueprintContainer[] Loops
    {
        get
        {
            return loops;
        }
    }

    public int CurrentLoopIndex
    {
        get
        {
            return currentLoopIndex;
        }
    }

    public LoopPackageBlueprintContainer CurrentLoop
    {
        get
        {
            return currentLoop;
        }
    }

    public GameObject[] PrefabLoops
    {
        get
        {
            return prefabLoops;
        }
    }

    internal void Setup(GamePackageContainer gamePackageContainer)
    {
        loops = new LoopPackageBlueprintContainer[prefabLoops.Length];
        for (int i = 0; i < prefabLoops.Length; i++)
        {
            loops[i] = GameObject.Instantiate(prefabLoops[i]).GetComponent<LoopPackageBlueprintContainer>();
            // Parenting under the container keeps the instances alive with it across scene loads.
            loops[i].transform.SetParent(gamePackageContainer.transform);
        }
        SetCurrentContainer();
    }

    internal void PrepareNextLoop()
    {
        SetCurrentContainer();
    }

    private void SetCurrentContainer()
    {
        // An index at or past the end sets CurrentLoop to null instead of throwing.
        if (currentLoopIndex < loops.Length)
        {
            currentLoop = loops[currentLoopIndex];
        }
        else
        {
            currentLoop = null;
            //all done 
        }
    }

    internal void SetLoopIndex(int value)
    {
        currentLoopIndex = value;
    }

    /// <summary>
    /// The index is advanced even when it runs past the end, so the false result is the only
    /// signal.
    /// </summary>
    private bool IncrementLoopIndex()
    {
        currentLoopIndex = currentLoopIndex + 1;
        if (currentLoopIndex >= loops.Length)
        {
            Debug.Log("IncrementLoopIndex failed");
            return false;
        }
        else
            return true;
    }

    internal bool IsCurrentLoopTheLast()
    {
        // With three loops, index 2 and any higher index count as the last loop.
        if (currentLoopIndex < loops.Length - 1)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
