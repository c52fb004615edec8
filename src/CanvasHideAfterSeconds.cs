/*
 * Counts the serialized time down each frame, then deactivates the target once and disables itself
 * so the countdown stops.
 */
using UnityEngine;

public class CanvasHideAfterSeconds : MonoBehaviour
{
  [SerializeField] private float time;
  [SerializeField] private GameObject objectToDisable;

  private void Update()
  {
    time -= Time.deltaTime;
    if (time <= 0f)
    {
      objectToDisable.SetActive(false);
      enabled = false;
    }
  }
}
