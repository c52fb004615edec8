// Stand-in for the engine's Screen, Resolution and Cursor: values only (1920x1080 at 60 Hz, full screen).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        private static Resolution[] available;

        static Screen()
        {
            Defaults();
            Engine.Resetting += Defaults;
        }

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height, refreshRate = 60 }; }
        }

        /// <summary>The modes offered; the setter is a stand-in for host/ and tests.</summary>
        public static Resolution[] resolutions
        {
            get { return (Resolution[])available.Clone(); }
            set { available = (Resolution[])value.Clone(); }
        }

        /// <summary>
        /// Applies at once here, whereas Unity applies the new size only after the current frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        private static void Defaults()
        {
            SetResolution(1920, 1080, true);
            available = new[] { currentResolution };
        }
    }

    public static class Cursor
    {
        static Cursor() { Engine.Resetting += () => visible = true; }

        public static bool visible { get; set; } = true;
    }
}
