/*
 * Declares enums for levels, music tracks, popup presets and layouts, and sound effects. Most
 * members carry explicit numbers, so their place in the source does not fix their values.
 * MusicType and PopupType number implicitly from zero, so inserting or moving a member there
 * shifts every value after it.
 */
using UnityEngine;

/// <summary>
/// Each LevelN has value N + 1 because Test holds 0, so Level5 is 6 and Level35 is 36.
/// </summary>
public enum Level
{
    Test = 0,

    Level0 = 1,
    Level1 = 2,
    Level2 = 3,
    Level3 = 4,
    Level4 = 5,
    Level5 = 6,
    Level6 = 7,
    Level7 = 8,
    Level8 = 9,
    Level9 = 10,
    Level10 = 11,
    Level11 = 12,
    Level12 = 13,
    Level13 = 14,
    Level14 = 15,
    Level15 = 16,
    Level16 = 17,
    Level17 = 18,
    Level18 = 19,
    Level19 = 20,
    Level20 = 21,
    Level21 = 22,
    Level22 = 23,
    Level23 = 24,
    Level24 = 25,
    Level25 = 26,
    Level26 = 27,
    Level27 = 28,
    Level28 = 29,
    Level29 = 30,
    Level30 = 31,
    Level31 = 32,
    Level32 = 33,
    Level33 = 34,
    Level34 = 35,
    Level35 = 36,

    /// <summary>
    /// BossNecken takes 37, the next number after Level35.
    /// </summary>
    BossNecken = 37,
}

/// <summary>
/// Values run 0 to 11 in listed order, so None is 0 and Theme4_Loop2 is 11.
/// </summary>
public enum MusicType
{
    None,
    Test,
    Theme1_Instrumental_Loop1,
    Theme1_Instrumental_Loop2,
    Theme1_Vocals_Loop1,
    Theme1_Vocals_Loop2,
    Theme2_Loop1,
    Theme2_Loop2,
    Theme3_Loop1,
    Theme3_Loop2,
    Theme4_Loop1,
    Theme4_Loop2,
}

/// <summary>
/// RandomLoot to Cost take 0 to 4 implicitly; 5 is Question, listed last, and Buy2 starts at 6.
/// </summary>
public enum PopupPreset
{
    RandomLoot,
    Resource,
    Buy,
    Item,
    Cost,
    Buy2 = 6,
    BuyTwoCost = 7,
    TextAndImage = 8,
    SimpleMessage = 9,
    SimpleTrade = 10,
    SimpleTradeTwoIcons = 11,
    SimpleMessageTwoTexts = 12,
    SimpleTradeCost = 13,
    /// <summary>
    /// BuyTrinket and EquipItem jump to 101 and 102, so the values do not form one run, and a loop
    /// over a plain number range would miss them.
    /// </summary>
    BuyTrinket = 101,
    EquipItem = 102,
    Question = 5,
}

/// <summary>
/// Implicit values run 0 to 6 in listed order, from Image1 to Title.
/// </summary>
public enum PopupType
{
    Image1,
    Image1Text1,
    Text1,
    Cost,
    Weapon,
    Image2Text2,
    Title,
}

public enum SoundType
{
    /// <summary>
    /// None and Test have no explicit value and take 0 and 1. Menu_Click and Menu_Hover, listed
    /// further down, fill 2 and 3.
    /// </summary>
    None,

    Test,

    //Game
    Game_CombatEnter = 4,
    Game_CombatEnter2 = 48,
    Game_CombatPickedItem = 5,
    Game_CombatPickedUnavailable = 22,
    Game_CombatFleeFailed = 20,
    Game_CombatHit = 21,
    /// <summary>
    /// The hit strength variants sit at 1000 to 1004, apart from Game_CombatHit at 21.
    /// </summary>
    Game_CombatHit_Strong = 1000,
    Game_CombatHit_Normal = 1001,
    Game_CombatHit_Weak = 1002,
    Game_CombatHit_ShieldBreak = 1003,
    Game_Craft = 6,
    Game_Craft2 = 47,
    Game_CraftUnavailable = 46,
    Game_EnemyDeath = 7,
    Game_EnemySpawnResource = 23,
    Game_ExitLevel = 8,
    Game_CombatFlee = 9,
    Game_HealthIncrease = 10,
    Game_HealthDecrease = 11,
    Game_ItemBreak = 12,
    Game_MenuExitOpen = 13,
    Game_MenuCraftClose = 14,
    Game_MenuCraftOpen = 15,
    Game_MenuCraftMove = 53,
    Game_PickupItem = 16,
    Game_PickupThing = 17,
    Game_PlayerDeath = 18,
    Game_PlayerWalk = 51,
    Game_TileGeneric = 19,
    Game_TileGeneric2 = 49,
    Game_TileLoot = 50,
    Game_TileMushroom = 25,
    Game_TileMushroom2 = 52,

    /// <summary>
    /// Stone ids are 26 plus the digit, so Game_TileStone7 is 33. Tree ids are 36 plus the digit,
    /// so Game_TileTree4 is 40.
    /// </summary>
    Game_TileStone0 = 26,
    Game_TileStone1 = 27,
    Game_TileStone2 = 28,
    Game_TileStone3 = 29,
    Game_TileStone4 = 30,
    Game_TileStone5 = 31,
    Game_TileStone6 = 32,
    Game_TileStone7 = 33,
    Game_TileStone8 = 34,
    Game_TileStone9 = 35,
    Game_TileTree0 = 36,
    Game_TileTree1 = 37,
    Game_TileTree2 = 38,
    Game_TileTree3 = 39,
    Game_TileTree4 = 40,
    Game_TileTree5 = 41,
    Game_TileTree6 = 42,
    Game_TileTree7 = 43,
    Game_TileTree8 = 44,
    Game_TileTree9 = 45,

    /// <summary>
    /// The game over sounds take 54 and 55, after the highest earlier id, Game_MenuCraftMove at 53.
    /// </summary>
    Game_GameOver = 54,
    Game_GameOverLaugh = 55,

    //Menu
    Menu_Click = 2,
    Menu_Hover = 3,
    Menu_Splash = 24,

    //DEMBUILDER
    Game_HiddenChestAppear = 100,
    /// <summary>
    /// From here the numbers jump to 100 and above, mostly in steps of ten, with the boss appear
    /// sounds at 130 to 132.
    /// </summary>
    Game_ChestOpen = 101,
    Game_TrapClose = 110,

    Game_PlayerJumpIntoWater = 120,

    Game_BossAppear1 = 130,
    Game_BossAppear2 = 131,
    Game_BossAppear3 = 132,

    Game_BossSpawnEntities = 140,

    Game_ShootArrow = 150,

    Game_BossJump = 160,

    Game_NeckenPlayerDispell = 170,
    Game_NeckenSpell = 180,
    Game_NeckenInvinsible = 190,

    /// <summary>
    /// Listed last, yet numbered right after Game_CombatHit_ShieldBreak at 1003.
    /// </summary>
    Game_CombatHit_Armored = 1004,
}
