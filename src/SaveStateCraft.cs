/*
 * Records which crafting buttons have been unhidden, in an object that DontDestroyOnLoad keeps
 * across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveStateCraft : MonoBehaviour
{
    /// <summary>
    /// Keys are button names, so two buttons sharing a name share one entry; only the key's
    /// presence matters.
    /// </summary>
    Dictionary<string, bool> unhiddenButtons = new Dictionary<string, bool>();

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    internal void Setup()
    { }

    internal void AddUnhidden(CraftingButton button)
    {
        if (!unhiddenButtons.ContainsKey(button.name))
        {
            unhiddenButtons.Add(button.name, true);
        }
    }

    internal bool GetIsUnhidden(CraftingButton button)
    {
        if (unhiddenButtons.ContainsKey(button.name))
        {
            return true;
        }
        return false;
    }
}
