/*
 * Offers a Setup hook that takes a GameSetupManager and has an empty body.
 */
using UnityEngine;

public class ResourceHUDManager : MonoBehaviour
{
    internal void Setup(GameSetupManager gameSetupManager)
    {
        
    }
}
