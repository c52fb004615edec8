/*
 * A component whose Awake hook exists but does nothing.
 */
using UnityEngine;

public class DisableIfDemo : MonoBehaviour
{
    void Awake()
    {
    }
}
