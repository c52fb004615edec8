/*
 * On its first Start this removes only this component, not its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoManager_World : MonoBehaviour
{
    [SerializeField]
    private Button[] allowedButtons;

    private void Start()
    {
        Destroy(this);
    }
}
