/*
 * Moves the main camera sideways each frame by an adjustable speed, after ActivatePan switches off
 * its follow component.
 */
using UnityEngine;

public class CameraPan : MonoBehaviour {

    private float speed;

    internal void ActivatePan() {
        Camera.main.GetComponent<Toolbox.CameraFollow>().enabled = false;
    }

    internal void ChangeSpeed(float amount) {
        speed += amount;
    }

    void Update() {
        Camera.main.transform.position += new Vector3(speed, 0, 0);
    }
}
