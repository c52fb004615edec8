/*
 * Holds a serialized MenuMetaCurrency reference; its per-frame Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuDebug : MonoBehaviour
{
    [SerializeField] private MenuMetaCurrency menuMetaCurrency;

    void Update()
    {
        
    }
}
