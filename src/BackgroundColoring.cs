/*
 * Tints a set of background sprites through fixed colour stages as this object enters tagged
 * trigger zones, tweening each sprite's material colour over a quarter second. Stages only move
 * toward lighter colours. The enum order runs VeryLight, Light, Medium, Dark, Start, and a new
 * stage is applied only if it sorts before the current one.
 */
using DG.Tweening;
using UnityEngine;

public class BackgroundColoring : MonoBehaviour
{
    public enum ColorStage
    {
        VeryLight,
        Light,
        Medium,
        Dark,
        Start
    }

    public SpriteRenderer[] Sprites;

    /// <summary>
    /// Start sits last in the enum, so the first call from Start() with Dark always passes the
    /// lighter-only check.
    /// </summary>
    private ColorStage currentStage = ColorStage.Start;

    [SerializeField] private Color colorVeryLight = Color.white;
    [SerializeField] private Color colorLight = new Color(154/255f, 182/255f, 131/255f);
    [SerializeField] private Color colorMedium = new Color(100/255f, 133/255f, 72/255f);
    [SerializeField] private Color colorDark = new Color(34/255f, 66/255f, 7/255f);

    void Start()
    {
        ColorOnState(ColorStage.Dark);
    }

    internal void ColorOnState(ColorStage stage)
    {
        // With the current stage at Light, entering a Medium zone compares 2 < 1, which fails, so
        // the colours never return to a darker stage.
        if(stage < currentStage)
        {
            Color color = Color.clear;

            // VeryLight matches none of the following else-if branches, so it keeps
            // colorVeryLight.
            if(stage == ColorStage.VeryLight)
            {
                color = colorVeryLight;
            }

            if(stage == ColorStage.Light)
            {
                color = colorLight;
            }
            else if (stage == ColorStage.Medium)
            {
                color = colorMedium;
            }
            else if (stage == ColorStage.Dark)
            {
                color = colorDark;
            }

            currentStage = stage;
            for (int i = 0; i < Sprites.Length; i++)
            {
                Sprites[i].material.DOColor(color, 0.25f);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "BackgroundColoring")
        {
            ColorOnState(ColorStage.VeryLight);
        }
        else if (collider.tag == "BackgroundColoring2")
        {
            ColorOnState(ColorStage.Light);
        }
        else if (collider.tag == "BackgroundColoring3")
        {
            ColorOnState(ColorStage.Medium);
        }
    }
}
