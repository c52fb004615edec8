/*
 * Keeps one persistent currency total as an encrypted int in PlayerPrefs under a single key, read
 * as 0 until something is stored; each change reads the current total and writes the new one.
 */
using UnityEngine;

/// <summary>
/// A class to manage the outside counter in PlayerPrefs
/// </summary>
public class MetaCurrencyManager : MonoBehaviour
{
    private static string prefsMetaCurrency = "metaCurrency";
    public static string GetCurrencyString()
    {
        return prefsMetaCurrency;
    }

    public static int GetSavedCurrency()
    {
        return PlayerPrefsUtility.GetEncryptedInt(GetCurrencyString(), 0);
    }

    public static  void AddSavedCurrency(int amount)
    {
        int currencyTotal = GetSavedCurrency();
        PlayerPrefsUtility.SetEncryptedInt(GetCurrencyString(), currencyTotal + amount);

    }

    public static void RemoveSavedCurrency(int amount)
    {
        int currencyTotal = GetSavedCurrency();

        // Clamps at zero: removing 5 from 3 stores 0. Add and Set write their value without this
        // clamp.
        PlayerPrefsUtility.SetEncryptedInt(GetCurrencyString(), Mathf.Max(0, currencyTotal - amount));

    }

    public static void SetSavedCurrency(int amount)
    {
        PlayerPrefsUtility.SetEncryptedInt(GetCurrencyString(), amount);

    }

    public static void ResetSavedCurrency()
    {
        PlayerPrefsUtility.SetEncryptedInt(GetCurrencyString(), 0);
        Debug.Log("Progress reset!");

    }



}
