/*
 * Holds the visual settings of a loop theme: ground sprite, background tiles, light and ground
 * colors, and a list of effects.
 */
using UnityEngine;

public class ThemeSettings : MonoBehaviour
{
    public enum ThemeEffects
    {
        None = 0, GodRay = 10, Fairies = 20, Flies = 30
    }

    public Sprite Ground;
    public RuleTile BackgroundTileLight, BackgroundTileDark, BackgroundTileShadow;
    public GameObject BackgroundMainObject;
    public System.Collections.Generic.List<ThemeEffects> Effects;
    public Color LightColor = Color.white;
    public Color GroundBaseColor;

    [Tooltip("1f = no color deviation")]
    [Range(0f, 1f)]
    public float GroundRandomColorLowerEnd = 1f;

    /// <summary>
    /// Scans Effects in order and returns false when the list is empty.
    /// </summary>
    internal bool ContainsEffect(ThemeEffects effect)
    {
        for (int i = 0; i < Effects.Count; i++)
        {
            if (Effects[i] == effect)
                return true;
        }
        return false;
    }
}
