/*
 * Deactivates its own GameObject during Awake, so the object starts hidden and inactive.
 */
using UnityEngine;

public class DisableIfNotDemo : MonoBehaviour
{
    void Awake ()
    {
        gameObject.SetActive(false);
    }
}
