/*
 * Instantiates the serialized action HUD prefab each time it is asked and returns the new
 * instance, which has no parent, to the caller.
 */
using UnityEngine;

public class ActionHUDManager : MonoBehaviour {
    #region Fields
    [SerializeField] private GameObject prefabActionHUD = null;
    #endregion

    #region Methods
    #region Internal
    internal GameObject CreateActionHUD() {
        GameObject _actionHUD = Instantiate(this.prefabActionHUD);
        return _actionHUD;
    }
    #endregion
    #endregion
}
