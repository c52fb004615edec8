/*
 * Keeps a run's state between levels in PlayerPrefs, using the encrypted int and string helpers of
 * PlayerPrefsUtility with one key per GameSave field. SaveProgress copies resources, health, item
 * repairs and IDs, the pickaxe, health display flags and the level position from the Player and
 * GameSetupManager into a GameSave. GameSaveToPlayerPrefs then writes that save together with the
 * availability flag, which LoadProgress checks before reading everything back. A suppressed save
 * also records the active character, trinket and difficulty, and it is the only kind not cleared
 * when the application quits. SetDebugData stores a start area and level under a separate debug
 * flag.
 */
using Sabresaurus.PlayerPrefsExtensions;
using UnityEngine;

public class GameSaveManager : MonoBehaviour {

    /// <summary>
    /// Every save sets this flag to 1, and LoadProgress returns null unless it reads 1, so a
    /// missing flag means no save even if other keys remain.
    /// </summary>
    private string prefsGameSaveAvailable = "session_available";

    private string prefsWood = "session_wood";
    private string prefsStone = "session_stone";
    private string prefsCopper = "session_copper";
    private string prefsIron = "session_iron";
    private string prefsLeather = "session_leather";
    private string prefsTin = "session_tin";
    private string prefsCoal = "session_coal";
    private string prefsSteel = "session_steel";
    private string prefsBronze = "session_bronze";
    private string prefsKey = "session_key";

    private string prefsHealthBody = "session_healthbody";
    private string prefsHealthWeapon = "session_healthweapon";
    private string prefsHealthShield = "session_healthshield";
    private string prefsHealth = "session_health";

    private string prefsRepairedBody = "session_repairedbody";
    private string prefsRepairedWeapon = "session_repairedweapon";
    private string prefsRepairedShield = "session_repairedshield";

    private string prefsPickaxeHealth = "session_pickaxehealth";
    private string prefsPickaxeTier = "session_pickaxetier";

    private string prefsItemUidBody = "session_itemuidbody";
    private string prefsItemUidWeapon = "session_itemuidweapon";
    private string prefsItemUidShield = "session_itemuidshield";

    private string prefsShowHealth = "session_show_health";
    private string prefsShowBody = "session_show_body";
    private string prefsShowWeapon = "session_show_weapon";
    private string prefsShowShield = "session_show_shield";

    private string prefsIsSuppressed = "session_is_suppressed";
    private string prefsSuppressionCharacterUid = "session_suppressed_characteruid";
    private string prefsSuppressionTrinketUid = "session_suppressed_trinketuid";

    private string prefsLastLevelIndex = "session_last_level_index";
    private string prefsLastAreaIndex = "session_last_area_index";
    private string prefsLastAreaMaxLevelIndex = "session_last_area_max_level_index";
    private string prefsDifficulty = "session_difficulty";

    /// <summary>
    /// Only SetDebugData writes this flag, and the debug data shares the last area and level index
    /// keys with the session save, so each can overwrite the other's indices.
    /// </summary>
    private string prefsIsDebug = "session_is_debug";

    /// <summary>
    /// Show fields hold 1 or 0, and PickaxeTier holds the int value of Pickaxe.PickaxeTier.
    /// Difficulty holds 1 for Demo, 2 for Normal, 3 for Hard, or 0 for any other name. The
    /// suppression fields and Difficulty are filled only for a suppressed save.
    /// </summary>
    public class GameSave
    {
        public int Wood;
        public int Stone;
        public int Copper;
        public int Iron;
        public int Leather;
        public int Tin;
        public int Coal;
        public int Steel;
        public int Bronze;
        public int Key;

        public int HealthBody;
        public int HealthWeapon;
        public int HealthShield;
        public int Health;

        public int RepairedBody;
        public int RepairedWeapon;
        public int RepairedShield;

        public int PickaxeHealth;
        public int PickaxeTier;

        public string ItemUidBody;
        public string ItemUidWeapon;
        public string ItemUidShield;

        public int ShowHealth;
        public int ShowBody;
        public int ShowWeapon;
        public int ShowShield;

        public int LastLevelIndex;
        public int LastAreaIndex;
        public int LastAreaMaxLevelIndex;

        public bool IsSuppressed;
        public string SuppressedCharacterUid;
        public string SuppressedTrinkedUid;
        public int Difficulty;

        public bool IsDebug;
    }

    GameSetupManager gameSetupManager;

    /// <summary>
    /// The stored setup manager is what SaveProgress reads for display flags, level position and
    /// package data; the returned save is null when none is available.
    /// </summary>
    internal GameSave Setup(GameSetupManager gameSetupManager) {
        this.gameSetupManager = gameSetupManager;
        return LoadProgress();
    }

    /// <summary>
    /// A non-suppressed save lasts only while the application runs: quitting deletes it along with
    /// any debug data, while a suppressed save stays stored for LoadSuppressedData.
    /// </summary>
    private void OnApplicationQuit() {
        if (!IsSuppressed()) {
            FlushProgress();
        }
    }

    internal void SaveProgress(Player player, bool isSuppressed, bool loopCompleted = false) {
        // Values are read from the player at call time, so later changes are not stored until
        // SaveProgress runs again.
        GameSave gameSave = new GameSave
        {
            Wood = player.ResourceWood,
            Stone = player.ResourceStone,
            Copper = player.ResourceCopper,
            Iron = player.ResourceIron,
            Leather = player.ResourceLeather,
            Tin = player.ResourceTin,
            Coal = player.ResourceCoal,
            Steel = player.ResourceSteel,
            Bronze = player.ResourceBronze,
            Key = player.ResourceKey,

            HealthBody = player.HealthBody,
            HealthWeapon = player.HealthWeapon,
            HealthShield = player.HealthShield,
            Health = player.Health,

            RepairedBody = player.HasItemBody ? player.Item(ItemType.Body).TimesRepaired : 0,
            RepairedWeapon = player.HasItemWeapon ? player.Item(ItemType.Weapon).TimesRepaired : 0,
            RepairedShield = player.HasItemShield ? player.Item(ItemType.Shield).TimesRepaired : 0,

            PickaxeHealth = player.Pickaxe == null ? 0 : player.Pickaxe.Health,
            PickaxeTier = (int)(player.Pickaxe == null ? Pickaxe.PickaxeTier.None : player.Pickaxe.Tier),

            ItemUidBody = player.HasItemBody ? player.Item(ItemType.Body).UniqueID : "",
            ItemUidWeapon = player.HasItemWeapon ? player.Item(ItemType.Weapon).UniqueID : "",
            ItemUidShield = player.HasItemShield ? player.Item(ItemType.Shield).UniqueID : "",

            ShowHealth = gameSetupManager.DisplayManager.ShowHealth ? 1 : 0,
            ShowBody = gameSetupManager.DisplayManager.ShowHealthBody ? 1 : 0,
            ShowWeapon = gameSetupManager.DisplayManager.ShowHealthWeapon ? 1 : 0,
            ShowShield = gameSetupManager.DisplayManager.ShowHealthShield ? 1 : 0,

            LastLevelIndex = gameSetupManager.LevelIndex,
            LastAreaIndex = gameSetupManager.AreaIndex,
            LastAreaMaxLevelIndex = gameSetupManager.GamePackage.GamePackage.LoopPackage.LevelCount - 1,

            IsSuppressed = isSuppressed
        };

        // For a regular save these fields stay null and 0, and GameSaveToPlayerPrefs skips their
        // keys.
        if (isSuppressed) {
            // Save suppressed character/trinket uids
            gameSave.SuppressedCharacterUid = gameSetupManager.GamePackage.GamePackage.CharacterPackage.ActiveCharacterMeta.UniqueID;
            // The null-conditional leaves the trinket ID null when no trinket is active, which
            // makes GameSaveToPlayerPrefs skip that key.
            gameSave.SuppressedTrinkedUid = gameSetupManager.GamePackage.GamePackage.TrinketPackage.ActiveTrinket?.UniqueID;

            // Determine difficulty
            string difficultyName = gameSetupManager.GamePackage.GamePackage.DifficultyPackage.Name;
            // Maps the difficulty package name to its stored number, for example "Normal" to 2;
            // any other name gives 0, which is logged as an error but still saved.
            int newDifficulty = (difficultyName == "Demo" ? 1 : (difficultyName == "Normal" ? 2 : (difficultyName == "Hard" ? 3 : 0)));
            if (newDifficulty == 0) {
                Debug.LogError("Could not determine difficulty while saving");
            }
            gameSave.Difficulty = newDifficulty;
        }

        GameSaveToPlayerPrefs(gameSave);
    }

    internal GameSave LoadProgress() {
        if (PlayerPrefsUtility.GetEncryptedInt(prefsGameSaveAvailable, 0) == 1) {
            return PlayerPrefsToGameSave();
        }
        return null;
    }

    internal void FlushProgress() {
        FlushSession();
    }

    private void FlushSession() {

        // Deletes, through DeleteKey, the entry for every key name this class writes, including
        // the suppression data and the debug flag and indices.
        DeleteKey(prefsGameSaveAvailable);

        DeleteKey(prefsWood);
        DeleteKey(prefsStone);
        DeleteKey(prefsCopper);
        DeleteKey(prefsIron);
        DeleteKey(prefsLeather);
        DeleteKey(prefsTin);
        DeleteKey(prefsCoal);
        DeleteKey(prefsSteel);
        DeleteKey(prefsBronze);
        DeleteKey(prefsKey);

        DeleteKey(prefsHealthBody);
        DeleteKey(prefsHealthWeapon);
        DeleteKey(prefsHealthShield);
        DeleteKey(prefsHealth);

        DeleteKey(prefsRepairedBody);
        DeleteKey(prefsRepairedWeapon);
        DeleteKey(prefsRepairedShield);

        DeleteKey(prefsPickaxeHealth);
        DeleteKey(prefsPickaxeTier);

        DeleteKey(prefsItemUidBody);
        DeleteKey(prefsItemUidWeapon);
        DeleteKey(prefsItemUidShield);

        DeleteKey(prefsShowHealth);
        DeleteKey(prefsShowBody);
        DeleteKey(prefsShowWeapon);
        DeleteKey(prefsShowShield);

        DeleteKey(prefsIsSuppressed);
        DeleteKey(prefsSuppressionCharacterUid);
        DeleteKey(prefsSuppressionTrinketUid);

        DeleteKey(prefsLastLevelIndex);
        DeleteKey(prefsLastAreaIndex);
        DeleteKey(prefsLastAreaMaxLevelIndex);
        DeleteKey(prefsDifficulty);

        DeleteKey(prefsIsDebug);
    }

    private void GameSaveToPlayerPrefs(GameSave gameSave) {

        // The availability flag is set on every save, so the next LoadProgress reads this save
        // back.
        PlayerPrefsUtility.SetEncryptedInt(prefsGameSaveAvailable, 1);

        PlayerPrefsUtility.SetEncryptedInt(prefsWood, gameSave.Wood);
        PlayerPrefsUtility.SetEncryptedInt(prefsStone, gameSave.Stone);
        PlayerPrefsUtility.SetEncryptedInt(prefsCopper, gameSave.Copper);
        PlayerPrefsUtility.SetEncryptedInt(prefsIron, gameSave.Iron);
        PlayerPrefsUtility.SetEncryptedInt(prefsLeather, gameSave.Leather);
        PlayerPrefsUtility.SetEncryptedInt(prefsTin, gameSave.Tin);
        PlayerPrefsUtility.SetEncryptedInt(prefsCoal, gameSave.Coal);
        PlayerPrefsUtility.SetEncryptedInt(prefsSteel, gameSave.Steel);
        PlayerPrefsUtility.SetEncryptedInt(prefsBronze, gameSave.Bronze);
        PlayerPrefsUtility.SetEncryptedInt(prefsKey, gameSave.Key);

        PlayerPrefsUtility.SetEncryptedInt(prefsHealthBody, gameSave.HealthBody);
        PlayerPrefsUtility.SetEncryptedInt(prefsHealthWeapon, gameSave.HealthWeapon);
        PlayerPrefsUtility.SetEncryptedInt(prefsHealthShield, gameSave.HealthShield);
        PlayerPrefsUtility.SetEncryptedInt(prefsHealth, gameSave.Health);

        PlayerPrefsUtility.SetEncryptedInt(prefsRepairedBody, gameSave.RepairedBody);
        PlayerPrefsUtility.SetEncryptedInt(prefsRepairedWeapon, gameSave.RepairedWeapon);
        PlayerPrefsUtility.SetEncryptedInt(prefsRepairedShield, gameSave.RepairedShield);

        PlayerPrefsUtility.SetEncryptedInt(prefsPickaxeHealth, gameSave.PickaxeHealth);
        PlayerPrefsUtility.SetEncryptedInt(prefsPickaxeTier, gameSave.PickaxeTier);

        PlayerPrefsUtility.SetEncryptedString(prefsItemUidBody, gameSave.ItemUidBody.ToString());
        PlayerPrefsUtility.SetEncryptedString(prefsItemUidWeapon, gameSave.ItemUidWeapon.ToString());
        PlayerPrefsUtility.SetEncryptedString(prefsItemUidShield, gameSave.ItemUidShield.ToString());

        PlayerPrefsUtility.SetEncryptedInt(prefsShowHealth, gameSave.ShowHealth);
        PlayerPrefsUtility.SetEncryptedInt(prefsShowBody, gameSave.ShowBody);
        PlayerPrefsUtility.SetEncryptedInt(prefsShowWeapon, gameSave.ShowWeapon);
        PlayerPrefsUtility.SetEncryptedInt(prefsShowShield, gameSave.ShowShield);

        // Booleans are stored as ints, 1 for true and 0 for false, and read back by comparing with
        // 1.
        PlayerPrefsUtility.SetEncryptedInt(prefsIsSuppressed, gameSave.IsSuppressed ? 1 : 0);

        PlayerPrefsUtility.SetEncryptedInt(prefsLastLevelIndex, gameSave.LastLevelIndex);
        PlayerPrefsUtility.SetEncryptedInt(prefsLastAreaIndex, gameSave.LastAreaIndex);
        PlayerPrefsUtility.SetEncryptedInt(prefsLastAreaMaxLevelIndex, gameSave.LastAreaMaxLevelIndex);

        if (gameSave.IsSuppressed) {
            PlayerPrefsUtility.SetEncryptedString(prefsSuppressionCharacterUid, gameSave.SuppressedCharacterUid);
            // A null trinket ID is not written, so that key is skipped and PlayerPrefsToGameSave
            // and LoadSuppressedData fall back to their empty-string default.
            if (gameSave.SuppressedTrinkedUid != null) {
                PlayerPrefsUtility.SetEncryptedString(prefsSuppressionTrinketUid, gameSave.SuppressedTrinkedUid);
            }
            PlayerPrefsUtility.SetEncryptedInt(prefsDifficulty, gameSave.Difficulty);
        }
    }

    private GameSave PlayerPrefsToGameSave() {

        // Each read supplies its own default: 0 for numbers, an empty string for IDs, and -1 for
        // the last level and area indices, while LoadSuppressedData and LoadDebugData use 0 for
        // those same two keys.
        GameSave gameSave = new GameSave
        {
            Wood = PlayerPrefsUtility.GetEncryptedInt(prefsWood, 0),
            Stone = PlayerPrefsUtility.GetEncryptedInt(prefsStone, 0),
            Copper = PlayerPrefsUtility.GetEncryptedInt(prefsCopper, 0),
            Iron = PlayerPrefsUtility.GetEncryptedInt(prefsIron, 0),
            Leather = PlayerPrefsUtility.GetEncryptedInt(prefsLeather, 0),
            Tin = PlayerPrefsUtility.GetEncryptedInt(prefsTin, 0),
            Coal = PlayerPrefsUtility.GetEncryptedInt(prefsCoal, 0),
            Steel = PlayerPrefsUtility.GetEncryptedInt(prefsSteel, 0),
            Bronze = PlayerPrefsUtility.GetEncryptedInt(prefsBronze, 0),
            Key = PlayerPrefsUtility.GetEncryptedInt(prefsKey, 0),

            HealthBody = PlayerPrefsUtility.GetEncryptedInt(prefsHealthBody, 0),
            HealthWeapon = PlayerPrefsUtility.GetEncryptedInt(prefsHealthWeapon, 0),
            HealthShield = PlayerPrefsUtility.GetEncryptedInt(prefsHealthShield, 0),
            Health = PlayerPrefsUtility.GetEncryptedInt(prefsHealth, 0),

            RepairedBody = PlayerPrefsUtility.GetEncryptedInt(prefsRepairedBody, 0),
            RepairedWeapon = PlayerPrefsUtility.GetEncryptedInt(prefsRepairedWeapon, 0),
            RepairedShield = PlayerPrefsUtility.GetEncryptedInt(prefsRepairedShield, 0),

            PickaxeHealth = PlayerPrefsUtility.GetEncryptedInt(prefsPickaxeHealth, 0),
            PickaxeTier = PlayerPrefsUtility.GetEncryptedInt(prefsPickaxeTier, 0),

            ItemUidBody = PlayerPrefsUtility.GetEncryptedString(prefsItemUidBody, ""),
            ItemUidWeapon = PlayerPrefsUtility.GetEncryptedString(prefsItemUidWeapon, ""),
            ItemUidShield = PlayerPrefsUtility.GetEncryptedString(prefsItemUidShield, ""),

            ShowHealth = PlayerPrefsUtility.GetEncryptedInt(prefsShowHealth, 0),
            ShowBody = PlayerPrefsUtility.GetEncryptedInt(prefsShowBody, 0),
            ShowWeapon = PlayerPrefsUtility.GetEncryptedInt(prefsShowWeapon, 0),
            ShowShield = PlayerPrefsUtility.GetEncryptedInt(prefsShowShield, 0),

            IsSuppressed = PlayerPrefsUtility.GetEncryptedInt(prefsIsSuppressed, 0) == 1,

            LastLevelIndex = PlayerPrefsUtility.GetEncryptedInt(prefsLastLevelIndex, -1),
            LastAreaIndex = PlayerPrefsUtility.GetEncryptedInt(prefsLastAreaIndex, -1),
            LastAreaMaxLevelIndex = PlayerPrefsUtility.GetEncryptedInt(prefsLastAreaMaxLevelIndex, 0)
        };

        // Suppression keys are read only when the stored flag is 1; for a regular save these
        // fields stay null and Difficulty stays 0.
        if (gameSave.IsSuppressed) {
            gameSave.SuppressedCharacterUid = PlayerPrefsUtility.GetEncryptedString(prefsSuppressionCharacterUid, "");
            gameSave.SuppressedTrinkedUid = PlayerPrefsUtility.GetEncryptedString(prefsSuppressionTrinketUid, "");
            gameSave.Difficulty = PlayerPrefsUtility.GetEncryptedInt(prefsDifficulty, 0);
        }

        return gameSave;
    }

    /// <summary>
    /// Only the suppressed flag gates this, not the availability flag; the returned save carries
    /// the suppression fields and the last area and level indices, and every other field keeps its
    /// default.
    /// </summary>
    internal GameSave LoadSuppressedData() {
        if (!IsSuppressed()) {
            return null;
        }
        
        return new GameSave {
            SuppressedCharacterUid = PlayerPrefsUtility.GetEncryptedString(prefsSuppressionCharacterUid, ""),
            SuppressedTrinkedUid = PlayerPrefsUtility.GetEncryptedString(prefsSuppressionTrinketUid, ""),
            LastLevelIndex = PlayerPrefsUtility.GetEncryptedInt(prefsLastLevelIndex, 0),
            LastAreaIndex = PlayerPrefsUtility.GetEncryptedInt(prefsLastAreaIndex, 0),
            Difficulty = PlayerPrefsUtility.GetEncryptedInt(prefsDifficulty, 0),
        };
    }

    /// <summary>
    /// Reads the stored flag rather than any in-memory state, so it reflects the last save written,
    /// or 0 after a flush.
    /// </summary>
    internal bool IsSuppressed() {
        return PlayerPrefsUtility.GetEncryptedInt(prefsIsSuppressed, 0) == 1;
    }

    /// <summary>
    /// Returns the area and level indices from the keys that SetDebugData writes, which
    /// SaveProgress also overwrites; it returns null when the debug flag is not 1.
    /// </summary>
    internal GameSave LoadDebugData() {
        if (!IsDebug()) {
            return null;
        }

        return new GameSave {
            LastLevelIndex = PlayerPrefsUtility.GetEncryptedInt(prefsLastLevelIndex, 0),
            LastAreaIndex = PlayerPrefsUtility.GetEncryptedInt(prefsLastAreaIndex, 0),
        };
    }

    internal bool IsDebug() {
        return PlayerPrefsUtility.GetEncryptedInt(prefsIsDebug, 0) == 1;
    }

    /// <summary>
    /// Sets the debug flag but not the availability flag, so LoadProgress still returns null unless
    /// a session save exists.
    /// </summary>
    internal void SetDebugData(int areaIndex, int levelIndex) {
        PlayerPrefsUtility.SetEncryptedInt(prefsIsDebug, 1);
        PlayerPrefsUtility.SetEncryptedInt(prefsLastAreaIndex, areaIndex);
        PlayerPrefsUtility.SetEncryptedInt(prefsLastLevelIndex, levelIndex);
    }

    /// <summary>
    /// Calls PlayerPrefs.DeleteKey directly with a name built as "ENC-" followed by
    /// SimpleEncryption.EncryptString of the plain key, rather than with the plain key names above.
    /// </summary>
    private void DeleteKey(string decryptedKey) {
        PlayerPrefs.DeleteKey(GetEncryptedKey(decryptedKey));
    }

    private string GetEncryptedKey(string decryptedKey) {
        string encryptedKey = "ENC-";
        string encryptedString = SimpleEncryption.EncryptString(decryptedKey);
        return encryptedKey + encryptedString;
    }
}
