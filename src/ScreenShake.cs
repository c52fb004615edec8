/*
 * Shakes the main camera with DOTween using Inspector-tunable settings.
 */
using UnityEngine;
using DG.Tweening;

public class ScreenShake : MonoBehaviour
{
    public float duration = 0.5f;
    public float strength = 0.1f;
    public int vibrato = 40;
    public float randomness = 90;
    public bool fadeOut = true;

    Tweener tweenerShake;

    internal void Shake()
    {
        if (tweenerShake != null)
        {
            // A running shake is finished at once before the next starts, so two shake tweens
            // never run on the camera together.
            tweenerShake.Complete();
        }
        tweenerShake = Camera.main.DOShakePosition(duration, strength, vibrato, randomness, fadeOut);
    }

    internal void Update()
    {
    } 
}
