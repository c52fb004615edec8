/// <summary>
/// Collects per-level combat and crafting counters and reports them through AnalyticsManager when
/// SendEvents is called. SendEvents first sets Combat_UsedMixedAttacks to false only when body
/// attacks are nonzero and both weapon and shield attacks are zero. Body, weapon and shield counts
/// of 5, 0, 0 give false, while 0, 0, 0 or 5, 2, 0 give true. It then sends the combat,
/// varied-attack and crafting events in that order.
/// </summary>
public class CustomEventsData
{
    public bool Combat_UsedMixedAttacks;
    public int Combat_BodyAttackCount;
    public int Combat_WeaponAttackCount;
    public int Combat_ShieldAttackCount;
    public int Combat_SkillAttackCount;
    public bool Craft_CraftedOnce;
    GameSetupManager gameSetupManager;
    public GameSetupManager GameSetupManager { get { return gameSetupManager; } }

    public CustomEventsData(GameSetupManager gameSetupManager)
    {
        this.gameSetupManager = gameSetupManager;
    }

    public void SendEvents()
    {
        if (Combat_BodyAttackCount != 0 && Combat_WeaponAttackCount == 0 && Combat_ShieldAttackCount == 0)
        {
            Combat_UsedMixedAttacks = false;
        }
        else
        {
            Combat_UsedMixedAttacks = true;
        }

        AnalyticsManager.EventCombatAttacks(this);
        AnalyticsManager.Behaviour_VariedAttacks(this);
        AnalyticsManager.Behaviour_Crafted(this);
    }
}
