/*
 * Holds the world-space equip popup, records its starting X scale and hides it at start. It then
 * shifts the popup's anchor sideways by how far the popup health bar's maximum falls short of ten.
 */
using UnityEngine;

public class CanvasWorldspace : MonoBehaviour
{
  [SerializeField] private GameObject equipPopupWorldspace;
  [SerializeField] private GameObject equipPopupWorldspaceAnchor;
  private float healthbarEquipPopupScale;
  private HealthBar healthbarEquipPopup;

  public GameObject EquipPopupWorldspace
  {
    get
    {
      return equipPopupWorldspace;
    }
  }

  public float HealthbarEquipPopupScale
  {
    get
    {
      return healthbarEquipPopupScale;
    }
  }

  private void Start()
  {
    healthbarEquipPopupScale = equipPopupWorldspace.transform.localScale.x;
    equipPopupWorldspace.SetActive(false);
    healthbarEquipPopup = equipPopupWorldspace.GetComponent<HealthBar>();
  }

  internal void CenterHealthBar()
  {
    int currentMax = healthbarEquipPopup.CurrentMax;
    if (currentMax > 10)
      currentMax = 10;

    int countToMax = 10 - currentMax;
    // The offset is ten minus the capped maximum, times 12.5. A maximum of 4 gives 6 × 12.5 = 75,
    // then 75 − 3.75 = 71.25. A maximum of 0 gives 125 with no subtraction. A maximum of 10 or
    // more gives 0 − 3.75 = −3.75.
    float anchorLeft = 10 * 1.25f * countToMax;
    if (countToMax < 10)
    {
      anchorLeft -= 3 * 1.25f;
    }

    equipPopupWorldspaceAnchor.transform.localPosition = new Vector3(anchorLeft, 0, 0);
  }
}
