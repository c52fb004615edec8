/*
 * Stores per-trinket and per-character progress as encrypted ints in PlayerPrefs, keyed by a type
 * prefix plus the item's UniqueID. Characters also carry two completion flags under the same key
 * with a difficulty suffix, holding 1 when set. Every getter reads 0 when a key was never written,
 * and the reset methods write 0 instead of removing keys, so a reset entry reads the same as one
 * never stored.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A class to manage trinket and cahracter progress in PlayerPrefs
/// </summary>
public class MetaManager : MonoBehaviour
{



    private static string prefsMetaTrinket = "metaTrinket_";
    private static string prefsMetaCharacter = "metaCharacter_";

    /// <summary>
    /// The character status values GetCharacterStatus returns, named by lock: a character never
    /// stored reads 0 (Hidden) and counts as Locked.
    /// </summary>
    public static class LockState
    {
        public const int Locked = (int)CharacterMeta.CharacterStatus.Hidden;
        public const int Unlocked = (int)CharacterMeta.CharacterStatus.Unlocked;
    }


    private static string GetPrefsStringTrinket()
    {
        return prefsMetaTrinket;
    }
    private static string GetPrefsStringCharacter()
    {
        return prefsMetaCharacter;
    }



    /// <summary>
    /// Returns 0 when nothing has been stored yet; SetMinimumDiscovered compares this value against
    /// Hidden.
    /// </summary>
    public static int GetTrinketStatus(string uniqueID)
    {
        return PlayerPrefsUtility.GetEncryptedInt(GetPrefsStringTrinket() + uniqueID, 0);
    }
    public static int GetCharacterStatus(string uniqueID)
    {
        return PlayerPrefsUtility.GetEncryptedInt(GetPrefsStringCharacter() + uniqueID, 0);
    }

    public static bool GetCharacterStatusCompletedNormal(string uniqueID)
    {
        // Only a stored 1 counts as completed; for the ID abc the key is
        // metaCharacter_abc_completedNormal.
        if (PlayerPrefsUtility.GetEncryptedInt(GetPrefsStringCharacter() + uniqueID + "_completedNormal", 0) != 1)
        {
            return false;
        }

        return true;
    }

    public static bool GetCharacterStatusCompletedHard(string uniqueID)
    {
        if (PlayerPrefsUtility.GetEncryptedInt(GetPrefsStringCharacter() + uniqueID + "_completedHard", 0) != 1)
        {
            return false;
        }

        return true;
    }



    public static void SetTrinketStatus(string uniqueID, TrinketMeta.TrinketStatus status)
    {
        // Stores the enum's integer value, so GetTrinketStatus results are compared against the
        // enum cast to int.
        PlayerPrefsUtility.SetEncryptedInt(GetPrefsStringTrinket() + uniqueID, (int)status);
    }
    public static void SetCharacterStatus(string uniqueID, CharacterMeta.CharacterStatus status)
    {
        PlayerPrefsUtility.SetEncryptedInt(GetPrefsStringCharacter() + uniqueID, (int)status);
    }
    public static void SetCharacterStatusCompletedNormal(string uniqueID)
    {
        // Sets the flag to 1; ResetCharacter clears it back to 0.
        PlayerPrefsUtility.SetEncryptedInt(GetPrefsStringCharacter() + uniqueID + "_completedNormal", 1);
    }
    public static void SetCharacterStatusCompletedHard(string uniqueID)
    {
        PlayerPrefsUtility.SetEncryptedInt(GetPrefsStringCharacter() + uniqueID + "_completedHard", 1);
    }



    /// <summary>
    /// Clears only the status key; trinkets have no completion flags.
    /// </summary>
    public static void ResetTrinket(string uniqueID)
    {
        PlayerPrefsUtility.SetEncryptedInt(GetPrefsStringTrinket() + uniqueID, 0);
    }
    public static void ResetAllTrinkets(List<TrinketMeta> trinketList)
    {
        for (int i = 0; i < trinketList.Count; i++)
        {
            ResetTrinket(trinketList[i].UniqueID);
        }
    }

    /// <summary>
    /// Resets only the characters in the given list; keys stored for other IDs stay as they are.
    /// </summary>
    internal static void ResetAllCharacters(List<CharacterMeta> characterList)
    {
        for (int i = 0; i < characterList.Count; i++)
        {
            ResetCharacter(characterList[i].UniqueID);
        }
    }

    /// <summary>
    /// Clears the status and both completion flags together, so a reset character reads as locked
    /// and uncompleted on both difficulties.
    /// </summary>
    private static void ResetCharacter(string uniqueID)
    {
        PlayerPrefsUtility.SetEncryptedInt(GetPrefsStringCharacter() + uniqueID, 0);
        PlayerPrefsUtility.SetEncryptedInt(GetPrefsStringCharacter() + uniqueID + "_completedNormal", 0);
        PlayerPrefsUtility.SetEncryptedInt(GetPrefsStringCharacter() + uniqueID + "_completedHard", 0);
    }




    /// <summary>
    /// Only raises Hidden to Discovered, so a trinket with any other stored status is left
    /// unchanged.
    /// </summary>
    public static void SetMinimumDiscovered(TrinketMeta trinket)
    {
        if (GetTrinketStatus(trinket.UniqueID) == (int)TrinketMeta.TrinketStatus.Hidden)
        {
            SetTrinketStatus(trinket.UniqueID, TrinketMeta.TrinketStatus.Discovered);
        }
    }
}
