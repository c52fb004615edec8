// Stand-in for the engine's legacy GUI (GUIText, GUIStyle, GUI.Label): values only, nothing is drawn.
namespace UnityEngine
{
    public class GUIText : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
