/*
 * Deactivates its own GameObject during Awake, so the object starts hidden and inactive.
 */
using UnityEngine;

public class DisableIfNotDebug : MonoBehaviour
{
    void Awake ()
    {
        gameObject.SetActive(false);
    }
}
