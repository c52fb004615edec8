using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows its image for a set number of frames after a tick, then hides it again.
/// </summary>
public class TickIcon : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private bool enable;
    
    [SerializeField] private int framesVisible = 2;
    int timer;

    /// <summary>
    /// An icon that is not enabled removes itself; an enabled one listens for ticks.
    /// </summary>
    void Start()
    {
        if (!enable)
        {
            Destroy(this.gameObject);
            return;
        }
        TickManager.Tick += Tick;
    }

    void Tick()
    {
        image.enabled = true;
        timer = framesVisible;
    }

    void Update()
    {
        if (image.enabled)
        {
            // The timer counts frames, not seconds, so with 2 the image stays visible for two
            // Update calls.
            timer--;
            if (timer <= 0) image.enabled = false;
        }
    }
}
