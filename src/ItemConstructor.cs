/*
 * Holds static lookup tables of base stats per item tier and modifier values per item mod. Every
 * Tier and Mod value has exactly one entry, so indexing either dictionary with a defined enum
 * value always finds an entry. The tables are public, mutable static fields, so every user reads
 * the same instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemConstructor
{
    /// <summary>
    /// The values are explicit and contiguous from 0 to 7, so an int in that range casts directly
    /// to a tier.
    /// </summary>
    public enum Tier
    {
        Tier0 = 0,
        Tier1 = 1,
        Tier2 = 2,
        Tier3 = 3,
        Tier4 = 4,
        Tier5 = 5,
        Tier6 = 6,
        Tier7 = 7

    }

    public enum Mod
    {
        Normal = 0,
        MoreHP = 1,
        MoreDMG = 2,
        MoreDMGLessHP = 3,
        MoreHPLessDMG = 4,
        MoreDMGLessRed = 5,
    }


    public class TierStats {
        public int DMG;
        public int HP;

    }

    public class ModStats {

        public float DMGMulti;
        public int HPIncFlat;
    }


    /// <summary>
    /// From Tier0 to Tier7, DMG rises from 2 to 25 while HP rises only from 5 to 18; Tier5 is the
    /// first tier where DMG exceeds HP.
    /// </summary>
    public static Dictionary<ItemConstructor.Tier, ItemConstructor.TierStats> ItemTierStats = new Dictionary<ItemConstructor.Tier, ItemConstructor.TierStats>
    {

        {ItemConstructor.Tier.Tier0, new ItemConstructor.TierStats(){ DMG = 2, HP = 5 } },
        {ItemConstructor.Tier.Tier1, new ItemConstructor.TierStats(){ DMG = 3, HP = 6 } },
        {ItemConstructor.Tier.Tier2, new ItemConstructor.TierStats(){ DMG = 5, HP = 8 } },
        {ItemConstructor.Tier.Tier3, new ItemConstructor.TierStats(){ DMG = 7, HP = 10 } },
        {ItemConstructor.Tier.Tier4, new ItemConstructor.TierStats(){ DMG = 10, HP = 12 } },
        {ItemConstructor.Tier.Tier5, new ItemConstructor.TierStats(){ DMG = 15, HP = 14 } },
        {ItemConstructor.Tier.Tier6, new ItemConstructor.TierStats(){ DMG = 20, HP = 16 } },
        {ItemConstructor.Tier.Tier7, new ItemConstructor.TierStats(){ DMG = 25, HP = 18 } }
    };

    /// <summary>
    /// Normal holds the neutral values (1.0 and 0). MoreDMG and MoreDMGLessRed hold identical
    /// numbers, and the two HP mods shift HP by plus or minus 2.
    /// </summary>
    public static Dictionary<ItemConstructor.Mod, ItemConstructor.ModStats> ItemModStats = new Dictionary<ItemConstructor.Mod, ItemConstructor.ModStats>
    {
        { ItemConstructor.Mod.Normal, new ItemConstructor.ModStats(){DMGMulti = 1.0f, HPIncFlat = 0 }  },
        { ItemConstructor.Mod.MoreHP, new ItemConstructor.ModStats(){DMGMulti = 1.0f, HPIncFlat = 2} },
        { ItemConstructor.Mod.MoreDMG, new ItemConstructor.ModStats(){DMGMulti = 1.25f, HPIncFlat = 0} },
        { ItemConstructor.Mod.MoreDMGLessHP, new ItemConstructor.ModStats(){DMGMulti = 1.25f, HPIncFlat = -2} },
        { ItemConstructor.Mod.MoreHPLessDMG, new ItemConstructor.ModStats(){DMGMulti = 0.8f, HPIncFlat = 2} },
        { ItemConstructor.Mod.MoreDMGLessRed, new ItemConstructor.ModStats(){DMGMulti = 1.25f, HPIncFlat = 0} }
    };



    private static float MoreDamage_Damage = 1.25f;

    private static float MoreDamageLessHP_Damage = 1.25f;

    private static float MoreHPLessDamage_Damage = 0.75f;




}
