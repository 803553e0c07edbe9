/*
 * Wraps Unity PlayerPrefs so every key is stored with KeySuffix, built from the configured APP_ID,
 * appended to it. Each getter looks for the suffixed key first. If only the bare key exists, the
 * getter copies the value to the suffixed key, deletes the bare one and returns the value, so
 * unsuffixed data moves over on first read. Longs are stored as strings and bools as the ints 1
 * and 0, because PlayerPrefs holds only strings, ints and floats.
 */
using UnityEngine;

public class PlayerPreferencesWriter
{
    private static string cachedKeySuffix = string.Empty;
    public static readonly string DID_SEE_PUZZLE_SIDE_EXPERIENCE_KEY = "DID_SEE_PUZZLE_SIDE_EXPERIENCE_KEYa";
    private static string extraKeySuffix = string.Empty;
    /// <summary>
    /// Built on first use and then cached, so later changes to APP_ID are not seen.
    /// </summary>
    private static string KeySuffix
    {
        get
        {
            if (cachedKeySuffix.Equals(string.Empty))
            {
                cachedKeySuffix = MelriRia.GameConfig.data.APP_ID + ExtraSuffix;
            }
            return cachedKeySuffix;
        }
    }
    private static string ExtraSuffix
    {
        get { return extraKeySuffix; }
    }
    public static readonly string FBID_FROM_LOGIN_STRING = "facebookIdFromLogin";

    public static void SetString(string key, string val)
    {
        key += KeySuffix;
        PlayerPrefs.SetString(key, val);
    }

    /// <summary>
    /// Example with suffix "A": if "nameA" is missing but "name" exists, the value is written to
    /// "nameA", "name" is deleted and the value is returned. If neither exists, PlayerPrefs returns
    /// an empty string.
    /// </summary>
    public static string GetString(string key)
    {
        if (hasSuffixedKey(key) == false)
        {
            if (hasUnsuffixedKey(key) == true)
            {
                string val = PlayerPrefs.GetString(key);
                SetString(key, val);
                deleteUnsuffixedKey(key);
                return val;
            }
        }
        key += KeySuffix;
        return PlayerPrefs.GetString(key);
    }

    public static void SetInt(string key, int val)
    {
        key += KeySuffix;
        PlayerPrefs.SetInt(key, val);
    }

    public static int GetInt(string key)
    {
        if (hasSuffixedKey(key) == false)
        {
            if (hasUnsuffixedKey(key) == true)
            {
                int val = PlayerPrefs.GetInt(key);
                SetInt(key, val);
                deleteUnsuffixedKey(key);
                return val;
            }
        }
        key += KeySuffix;
        return PlayerPrefs.GetInt(key);
    }

    public static void SetBool(string key, bool booleanValue)
    {
        key += KeySuffix;
        PlayerPrefs.SetInt(key, booleanValue ? 1 : 0);
    }

    /// <summary>
    /// Only a stored 1 reads as true; any other int, or a missing key, reads as false.
    /// </summary>
    public static bool GetBool(string key)
    {
        if (hasSuffixedKey(key) == false)
        {
            if (hasUnsuffixedKey(key) == true)
            {
                bool val = PlayerPrefs.GetInt(key) == 1 ? true : false;
                SetBool(key, val);
                deleteUnsuffixedKey(key);
                return val;
            }
        }
        key += KeySuffix;
        return PlayerPrefs.GetInt(key) == 1 ? true : false;
    }

    public static void SetLong(string key, long val)
    {
        key += KeySuffix;
        PlayerPrefs.SetString(key, val.ToString());
    }

    /// <summary>
    /// Reads a string and parses it, so a missing or unparseable value gives 0. During migration an
    /// unparseable bare value is written back as 0, and the bare key is still deleted.
    /// </summary>
    public static long GetLong(string key)
    {
        if (hasSuffixedKey(key) == false)
        {
            if (hasUnsuffixedKey(key) == true)
            {
                long number = 0;
                string originalString = PlayerPrefs.GetString(key);
                long parsedNumber;
                bool isParsed = long.TryParse(originalString, out parsedNumber);
                if (isParsed == true)
                {
                    number = System.Convert.ToInt64(PlayerPrefs.GetString(key));
                }
                SetLong(key, number);
                deleteUnsuffixedKey(key);
                return number;
            }
        }
        key += KeySuffix;
        string valueString = PlayerPrefs.GetString(key);
        long result;
        bool isParseSuccessfull = long.TryParse(valueString, out result);
        if (isParseSuccessfull)
            return System.Convert.ToInt64(PlayerPrefs.GetString(key));
        else
            return 0;
    }

    public static void SetFloat(string key, float val)
    {
        key += KeySuffix;
        PlayerPrefs.SetFloat(key, val);
    }

    public static float GetFloat(string key)
    {
        if (hasSuffixedKey(key) == false)
        {
            if (hasUnsuffixedKey(key) == true)
            {
                float value = 0;
                value = PlayerPrefs.GetFloat(key);
                SetFloat(key, value);
                deleteUnsuffixedKey(key);
                return value;
            }
        }
        key += KeySuffix;
        return PlayerPrefs.GetFloat(key);
    }

    /// <summary>
    /// True when either the suffixed key or the bare key exists, so the syncer's save includes
    /// values not yet migrated; the getter it then calls moves them.
    /// </summary>
    public static bool HasKey(string key)
    {
        string namespacedKey = key + KeySuffix;
        return PlayerPrefs.HasKey(namespacedKey) || hasUnsuffixedKey(key);
    }

    private static bool hasUnsuffixedKey(string key)
    {
        return PlayerPrefs.HasKey(key); //when we dont want to add id suffix
    }

    private static bool hasSuffixedKey(string key)
    {
        key += KeySuffix;
        return PlayerPrefs.HasKey(key);
    }

    private static void deleteUnsuffixedKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    /// <summary>
    /// Writes PlayerPrefs to disk; the setters here do not call it themselves.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
