using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The boss's bar: shows when the boss cannot be hurt and reports the end of each bar animation.
/// </summary>
public class HealthBarBoss : HealthBar
{
    [Header("Boss")]
    [SerializeField] private GameObject invincibleObject = null;

    private UnityEvent barAnimationCompleted = new UnityEvent();

    /// <summary>
    /// Raised when the animation of a SetBarValue ends, on the next frame at the soonest, so a
    /// listener added right after SetBarValue still hears it.
    /// </summary>
    public UnityEvent BarAnimationCompleted => barAnimationCompleted;

    internal void SetInvincible(bool invincible)
    {
        invincibleObject.SetActive(invincible);
    }

    protected override void OnBarAnimationCompleted()
    {
        barAnimationCompleted.Invoke();
    }
}
