// Stand-in for UnityEngine.Rect (engine math type): only the members the game's scripts call.
namespace UnityEngine
{
    /// <summary>Only made for GUI.Label, which draws nothing, so it keeps no values.</summary>
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
        }
    }
}
