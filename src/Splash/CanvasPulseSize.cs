using DG.Tweening;
using UnityEngine;

namespace Splash
{
    /// <summary>
    /// Gives an uneven, bouncing scaling to any canvas object it's attached to. Can be use to draw attention to important UI components
    /// The pulse amount is in percent (e.g. 1.1 means 110% of the size. 0.9 means 90% of the size)
    /// </summary>
    [ExecuteInEditMode] // Used to showcase how the pulsing animation will play, even outside of playmode
    public class CanvasPulseSize : MonoBehaviour
    {
        [SerializeField] private float pulseAmount;
        [SerializeField] private float duration;
        [SerializeField] private Ease ease;
        [SerializeField] private int vibrato;
        /// <summary>
        /// In DOTween a loop count of -1 repeats forever.
        /// </summary>
        [SerializeField] private int loops = -1;
        [SerializeField] private float delay;

        private Tweener activeTweener;
        private float currentPulse;
        private float currentDuration;
        private int currentVibrato;
        private Ease currentEase;

        private void Start()
        {
            Setup();
        }

        private void Setup()
        {
            // Kill and complete tweener if elapsed, since we're going to create a new tweener
            if (activeTweener != null && activeTweener.Elapsed() > 0)
            {
                // Completing without callbacks returns the scale to its resting value, so the new
                // punch starts from the normal size rather than mid-pulse.
                activeTweener.Complete(withCallbacks: false);
                activeTweener = null;
            }

            TweenParams tweenParams = new TweenParams();
            tweenParams.SetLoops(loops);
            tweenParams.SetEase(ease);
            tweenParams.SetDelay(delay);
            // Z is 0 so only the flat UI axes pulse.
            activeTweener = transform.DOPunchScale(new Vector3(pulseAmount, pulseAmount, 0), duration, vibrato, 1f).SetAs(tweenParams);

            // Set current state
            currentDuration = duration;
            // This snapshot lets Update rebuild only when an inspector value differs. Loops and
            // delay are not tracked, so changing them alone does not rebuild.
            currentPulse = pulseAmount;
            currentVibrato = vibrato;
            currentEase = ease;
        }

        private void Update()
        {
            // If any settings were changed, we'll create a new tweener, for a nicer feeedback in the editor!
            if (currentDuration != duration || currentPulse != pulseAmount || currentVibrato != vibrato || currentEase != ease)
            {
                Setup();
            }
        }

    }
}
