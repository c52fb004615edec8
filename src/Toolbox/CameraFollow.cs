/*
 * Makes the camera follow a target with a dead zone and smoothing, and tweens to a zoomed view and
 * back with DOTween. Setup must run first: it loads the Inspector values, snaps to the target at z
 * −10 and records the orthographic size used by zoom-out. Each physics step, an axis moves only
 * when the target is further away than that axis's margin. Zooming in disables the main camera's
 * CameraFollow, so tracking pauses until zoom-out enables it again.
 */
using UnityEngine;
using DG.Tweening;
namespace Toolbox
{
    public class CameraFollow : MonoBehaviour
    {
        public float XSmooth { get { return xSmooth; } }
        public float YSmooth { get { return ySmooth; } }
        public float XMargin { get { return xMargin; } }
        public float YMargin { get { return yMargin; } }

        [SerializeField] private float xMargin = 1f;
        [SerializeField] private float yMargin = 1f;
        [SerializeField] private float xSmooth = 8f;
        [SerializeField] private float ySmooth = 8f;

        private Transform objectToFollow;
        private float cameraSizeOriginal;
        private Vector3 cameraPositionOriginal;
        private float activeXMargin;
        private float activeYMargin;
        private float activeXSmooth;
        private float activeYSmooth;


        internal void Setup(Transform transformToFollow)
        {
            ResetParameters();
            SetTarget(transformToFollow);
            transform.position = new Vector3(transformToFollow.position.x, transformToFollow.position.y, -10);
            cameraSizeOriginal = Camera.main.orthographicSize;
        }

        internal void SetTarget(Transform transformToFollow)
        {
            objectToFollow = transformToFollow;
        }

        /// <summary>
        /// Overrides the active values until ResetParameters restores the Inspector ones.
        /// </summary>
        internal void SetParameters(float newXMargin, float newYMargin, float newXSmooth, float newYSmooth)
        {
            activeXMargin = newXMargin;
            activeYMargin = newYMargin;
            activeXSmooth = newXSmooth;
            activeYSmooth = newYSmooth;
        }

        internal void ResetParameters()
        {
            SetParameters(xMargin, yMargin, xSmooth, ySmooth);
        }

        private bool CheckXMargin()
        {
            return Mathf.Abs(transform.position.x - objectToFollow.position.x) > activeXMargin;
        }


        private bool CheckYMargin()
        {
            return Mathf.Abs(transform.position.y - objectToFollow.position.y) > activeYMargin;
        }


        void FixedUpdate()
        {
            TrackPlayer();
        }

        private void TrackPlayer()
        {
            if (objectToFollow == null) return;

            float targetX = transform.position.x;
            float targetY = transform.position.y;

            // Example: smoothing 8 with Time.deltaTime, which is the fixed step of 0.02 by default
            // inside FixedUpdate, gives t = 0.16; a camera at x 0 with the target at x 5 and
            // margin 1 moves to 0.8.
            if (CheckXMargin())
                targetX = Mathf.Lerp(transform.position.x, objectToFollow.position.x, activeXSmooth * Time.deltaTime);

            if (CheckYMargin())
                targetY = Mathf.Lerp(transform.position.y, objectToFollow.position.y, activeYSmooth * Time.deltaTime);

            transform.position = new Vector3(targetX, targetY, transform.position.z);
        }

        internal void CameraZoomIn(float size, float duration, Vector3 position)
        {
            Camera.main.GetComponent<CameraFollow>().enabled = false;
            // Saved so CameraZoomOut can restore z; x and y are not tweened back.
            cameraPositionOriginal = Camera.main.transform.position;

            Camera.main.DOOrthoSize(size, duration);
            Camera.main.transform.DOMove(new Vector3(position.x, position.y, position.z), duration);
        }

        /// <summary>
        /// Only size and z are tweened back; x and y return through tracking once the component is
        /// enabled.
        /// </summary>
        internal void CameraZoomOut(float duration)
        {
            Camera.main.GetComponent<CameraFollow>().enabled = true;
            Camera.main.DOOrthoSize(cameraSizeOriginal, duration);
            Camera.main.transform.DOMoveZ(cameraPositionOriginal.z, duration);
        }
    }
}
