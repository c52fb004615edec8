/*
 * Key bindings for saving, loading and camera movement, plus the input axis name read for zoom;
 * the fields are static and not readonly, so they can be rebound at runtime.
 */
using UnityEngine;

namespace DemBuilder
{
    public static class MyInputs
    {
        //Save/Load
        public static KeyCode SaveLevel = KeyCode.F6;
        public static KeyCode LoadLevel = KeyCode.F8;

        //Camera
        //Movement
        public static KeyCode CameraUp = KeyCode.W;
        public static KeyCode CameraDown = KeyCode.S;
        public static KeyCode CameraLeft = KeyCode.A;
        public static KeyCode CameraRight = KeyCode.D;

        //Zoom
        public static string CameraZoomAxis = "Mouse ScrollWheel";
    }
}
