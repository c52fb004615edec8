/*
 * Raises the static Tick action once every tickSpeed seconds of play. The countdown holds while
 * the game is over, paused, or the player is in combat, and restarts at the full interval when
 * combat ends. Setup clears Tick's subscribers, so it must run before anyone subscribes.
 */
using UnityEngine;

public class TickManager : MonoBehaviour
{
    [SerializeField] private float tickSpeed;
    public static System.Action Tick;

    private float timer;

    private bool playerCombat;

    internal void Setup ()
    {
        ResetTimer();
        Tick = () => { };

        CombatManager.PlayerCombat += HandlePlayerCombat;
    }

    private void HandlePlayerCombat(bool inCombat)
    {
        playerCombat = inCombat;
        if (!playerCombat)
        {
            ResetTimer();
        }
    }

    private void ResetTimer()
    {
        timer = tickSpeed;
    }

    private void Update()
    {
        if (GameManager.GameOver == true)
        {
            return;
        }

        if (GameManager.GamePaused == true)
        {
            return;
        }

        if (playerCombat == true)
        {
            return;
        }

        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            ResetTimer();
            Tick?.Invoke();
        }
    }
}
