/*
 * Pans the camera with the camera keys and zooms it with the zoom axis. Held movement speeds up in
 * steps. A System.Timers.Timer fires CameraSpeedTimerFunction, which raises the speed and swaps in
 * a longer timer that Update restarts while keys stay down. Releasing all keys resets the timer
 * and the speed.
 */
using UnityEngine;
using System.Timers;

namespace DemBuilder
{
    public class MoveCamera : MonoBehaviour
    {
        private Timer cameraSpeedTimer;
        private double timerInterval;
        private int maxTimerCounter;
        private int timerCounter;
        private float currentCameraSpeed;
        private float originalCameraSpeed;

        private float zoomSpeed;
        private float minZoom;
        private float maxZoom;

        // Use this for initialization
        void Start()
        {
            originalCameraSpeed = 0.1f;
            currentCameraSpeed = originalCameraSpeed;
            zoomSpeed = 2.5f;
            minZoom = 20;
            maxZoom = 2;

            timerInterval = 500;
            cameraSpeedTimer = new Timer(timerInterval);
            timerCounter = 0;
            maxTimerCounter = 3;
        }

        void Update()
        {
            var translation = Vector2.zero;

            // Arrow keys movement
            if (Input.GetKey(MyInputs.CameraDown))
                translation.y--;
            if (Input.GetKey(MyInputs.CameraUp))
                translation.y++;
            if (Input.GetKey(MyInputs.CameraLeft))
                translation.x--;
            if (Input.GetKey(MyInputs.CameraRight))
                translation.x++;

            // Opposite keys cancel to zero. The direction is normalized so a diagonal is no faster
            // than a straight pan. The step is applied per frame, not scaled by frame time.
            if (Mathf.Abs(translation.magnitude) > .01f)
            {
                translation.Normalize();
                translation *= currentCameraSpeed;

                GetComponent<Camera>().transform.position += new Vector3(translation.x, translation.y);

                if (!this.cameraSpeedTimer.Enabled)
                {
                    this.cameraSpeedTimer.Start();
                }
            }
            else
            {
                // No movement, reset timer and speed
                this.cameraSpeedTimer.Stop();
                this.cameraSpeedTimer.Dispose();
                this.cameraSpeedTimer = new Timer(timerInterval);
                // The fresh timer gets the handler but is not started; the next frame with
                // movement starts it.
                this.cameraSpeedTimer.Elapsed += CameraSpeedTimerFunction;
                this.timerCounter = 0;
                this.currentCameraSpeed = originalCameraSpeed;
            }

            var zoomDelta = Input.GetAxis(MyInputs.CameraZoomAxis);
            // Clamp uses maxZoom (2) as the lower bound and minZoom (20) as the upper bound for
            // orthographicSize.
            GetComponent<Camera>().orthographicSize = Mathf.Clamp(GetComponent<Camera>().orthographicSize - zoomDelta * zoomSpeed, maxZoom, minZoom);
        }

        /// <summary>
        /// Raised on a thread-pool thread, not on Unity's main thread. Trace: after 500 ms, speed
        /// is 0.2 with a 1000 ms timer next. Then it becomes 0.3 with 1500 ms, then 0.4 with 2000
        /// ms. There the counter stops at 3 and the speed stays 0.4.
        /// </summary>
        void CameraSpeedTimerFunction(object sender, ElapsedEventArgs e)
        {
            if (timerCounter < maxTimerCounter)
            {
                timerCounter++;
            }

            cameraSpeedTimer.Stop();
            cameraSpeedTimer.Dispose();
            this.cameraSpeedTimer = new Timer(timerInterval * (timerCounter + 1));
            this.cameraSpeedTimer.Elapsed += CameraSpeedTimerFunction;
            currentCameraSpeed = originalCameraSpeed * (timerCounter + 1);
        }
    }
}
