/*
 * Copies a fixed set of locally stored preferences to and from the game server through
 * PlayerPreferencesWriter. Loading sends a request with the load session value and the player's
 * event counter, parses the response as a list of key, value and type entries, and writes each
 * entry; balance, score and level are only ever raised, never lowered. Saving builds entries of
 * the same shape with PlayerPreferncesEntry for every synced key present locally, plus one
 * stage-unlock key per machine asset bundle, and sends them without waiting for a reply. Types
 * travel as the numeric position of PlayerPreferenceType, so both directions depend on the order
 * of that enum.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using MelriRia;

public static class PlayerPreferencesSyncer
{
    /// <summary>
    /// Positions 0 to 4 are the wire codes; for example, LONG is sent as "2". Reordering or
    /// inserting members changes how stored entries load.
    /// </summary>
    private enum PlayerPreferenceType { STRING, INT, LONG, FLOAT, BOOL }

    /// <summary>
    /// Sent as the session field of load requests; saveSession plays the same role for saves.
    /// </summary>
    private static readonly string loadSession = "3soemc";
    private static readonly string saveSession = "3quwgbtppzb660";

    /// <summary>
    /// Maps each key to its stored type for saving, and the type picks which writer getter reads
    /// the value. Loading does not consult this map, so any key the server returns is written.
    /// </summary>
    private static Dictionary<string, PlayerPreferenceType> syncedPlayerPreferences = new Dictionary<string, PlayerPreferenceType>()
    {
        {MelriRia.GameData.BALANCE_ENTRY_TAG, PlayerPreferenceType.LONG},
        {MelriRia.GameData.SCORE_ENTRY_TAG, PlayerPreferenceType.LONG},
        {MelriRia.GameData.LEVEL_ENTRY_TAG, PlayerPreferenceType.INT},
        {MelriRia.GameData.NEXT_COLLECT_ENTRY_TAG, PlayerPreferenceType.STRING},
        {MelriRia.GameData.DEVICE_ID_ENTRY_TAG, PlayerPreferenceType.STRING},
        {MelriRia.GameData.SEEN_BONUS_ENTRY_TAG, PlayerPreferenceType.INT},
        {MelriRia.GameData.LAST_BET_ENTRY_TAG, PlayerPreferenceType.INT},
        {MelriRia.GameData.EVENT_COUNTER_ENTRY_TAG, PlayerPreferenceType.LONG},
        {MelriRia.FacebookData.FACEBOOK_DATA_PREFIX + MelriRia.FacebookData.FACEBOOK_ID_ENTRY_TAG, PlayerPreferenceType.STRING},
        {MelriRia.FacebookData.FACEBOOK_DATA_PREFIX + MelriRia.FacebookData.FACEBOOK_DID_CONNECT_ENTRY_TAG, PlayerPreferenceType.INT},
        {"AdvertisingId",PlayerPreferenceType.STRING},
        {PlayerPreferencesWriter.DID_SEE_PUZZLE_SIDE_EXPERIENCE_KEY, PlayerPreferenceType.BOOL },
        {SettingsData.MUTE_SETTING_TAG,PlayerPreferenceType.INT }, 
        {MelriRia.SymbolSideBarSideExperienceDisplayer.DID_SEE_SIDE_BAR_INSTRUCTIONS, PlayerPreferenceType.STRING }

    };

    /// <summary>
    /// onSuccess runs only when every entry in the response applies. A null response, a rejected
    /// entry or a transport failure runs onFailiure instead. Either callback may be null.
    /// </summary>
    public static void loadPlayerPrefsFromDB(MelriRia.IPlayer player, Action onSuccess, Action onFailiure)
    {
        ServerRequest request = MelriRia.Reporter.getStandardServerRequest(player);
        request.addField("session", loadSession);
        request.addField("evc", player.getEventCounter().ToString());
        request.sendRequest("get_player_preferences",
            delegate(ServerResponse response)
            {
                MelriRia.LogManager.instance.Log("Player preferences response: " + response.text);
                bool isLoaded = false;
                JSONObject responseJSON = new JSONObject(response.text, false);
                // A response with an empty entry list counts as loaded.
                if (responseJSON != null && !responseJSON.IsNull)
                {
                    isLoaded = loadAllEntries(responseJSON);
                }
                if (isLoaded)
                {
                    // The analytics event is reported only on a full load, and before onSuccess.
                    MelriRia.AnalyticsManager.sharedManager().reportEventWithStandardParameters("player_preferences_loaded");
                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                }
                else if (onFailiure != null)
                {
                    onFailiure();
                }
            },
            delegate(ServerResponse www)
            {
                // This is the transport failure path; the response is not read.
                if (onFailiure != null)
                {
                    onFailiure();
                }
            });
    }

    /// <summary>
    /// Applies entries in order and stops at the first one that loadEntry rejects. Entries written
    /// before that point stay written.
    /// </summary>
    private static bool loadAllEntries(JSONObject playerPrefsJSONObject)
    {
        foreach (JSONObject entry in playerPrefsJSONObject.list)
        {
            if (!loadEntry(entry))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Requires string fields named key, val and type, and returns false otherwise. The type string
    /// goes through int.Parse, which throws on a non-integer. An integer outside the enum, such as
    /// "7", matches no setPreference case, so it returns true without writing anything.
    /// </summary>
    private static bool loadEntry(JSONObject playerPrefsJSONObject)
    {
        bool returnValue = false;
        if (playerPrefsJSONObject.hasFieldOfType("key", JSONObject.Type.STRING))
        {
            if (playerPrefsJSONObject.hasFieldOfType("val", JSONObject.Type.STRING))
            {
                if (playerPrefsJSONObject.hasFieldOfType("type", JSONObject.Type.STRING))
                {
                    string key = playerPrefsJSONObject.GetField("key").str;
                    string val = playerPrefsJSONObject.GetField("val").str;
                    PlayerPreferenceType type = (PlayerPreferenceType)int.Parse(playerPrefsJSONObject.GetField("type").str);
                    // Balance, score and level go through the only-if-bigger path; every other key
                    // is written as sent.
                    if (key.Equals(MelriRia.GameData.BALANCE_ENTRY_TAG))
                    {
                        returnValue = replaceLongIfBigger(key, val, type); //replaceBalanceIfBiggerSoDontOverwriteWonWithCheat
                    }
                    else if (key.Equals(MelriRia.GameData.SCORE_ENTRY_TAG))
                    {
                        returnValue = replaceLongIfBigger(key, val, type); //replaceScoreIfBiggerSoFBPlayersShowUp
                    }
                    else if (key.Equals(MelriRia.GameData.LEVEL_ENTRY_TAG))
                    {
                        returnValue = replaceIntIfBigger(key, val, type); //ReplaceLevelIfBiggerSoDontOverwriteLevelUp
                    }
                    else
                    {
                        returnValue = setPreference(key, val, type);
                    }
                }
            }
        }
        return returnValue;
    }

    /// <summary>
    /// Returns false when the sent type is not LONG or the value does not parse. A parsed value
    /// counts as success even when it is not written: a local 500 against a sent "300" keeps 500
    /// and returns true, while a sent "800" writes 800.
    /// </summary>
    private static bool replaceLongIfBigger(string key, string val, PlayerPreferenceType type)
    {
        long loggedBalanceOrScore;
        bool returnValue = false;
        if (type == PlayerPreferenceType.LONG)
        {
            if (long.TryParse(val, out loggedBalanceOrScore))
            {
                long currentBalanceOrScore = PlayerPreferencesWriter.GetLong(key);
                returnValue = true;
                if (currentBalanceOrScore < loggedBalanceOrScore)
                {
                    returnValue = setPreference(key, val, type);
                }
            }
        }
        return returnValue;
    }

    /// <summary>
    /// Follows the same rule as replaceLongIfBigger for INT entries; for example, a local level 12
    /// against a sent "10" keeps 12 and returns true.
    /// </summary>
    private static bool replaceIntIfBigger(string key, string val, PlayerPreferenceType type)
    {
        int loggedLevel;
        bool returnValue = false;
        if (type == PlayerPreferenceType.INT)
        {
            if (int.TryParse(val, out loggedLevel))
            {
                int currentLevel = PlayerPreferencesWriter.GetInt(key);
                returnValue = true;
                if (currentLevel < loggedLevel)
                {
                    returnValue = setPreference(key, val, type);
                }
            }
        }
        return returnValue;
    }

    /// <summary>
    /// Parses val for the given type and writes it, and STRING always writes. A parse failure
    /// returns false before any write. BOOL accepts "True" or "False" in any letter case, which
    /// matches how buildPlayerPreferencesJSON writes bools.
    /// </summary>
    private static bool setPreference(string key, string val, PlayerPreferenceType type)
    {
        switch (type)
        {
            case PlayerPreferenceType.STRING:
                {
                    PlayerPreferencesWriter.SetString(key, val);
                    break;
                }
            case PlayerPreferenceType.INT:
                {
                    int loaded_int;
                    if (int.TryParse(val, out loaded_int))
                    {
                        PlayerPreferencesWriter.SetInt(key, loaded_int);
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
            case PlayerPreferenceType.LONG:
                {
                    long loaded_long;
                    if (long.TryParse(val, out loaded_long))
                    {
                        PlayerPreferencesWriter.SetLong(key, loaded_long);
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
            case PlayerPreferenceType.FLOAT:
                {
                    float loaded_float;
                    if (float.TryParse(val, out loaded_float))
                    {
                        PlayerPreferencesWriter.SetFloat(key, loaded_float);
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
            case PlayerPreferenceType.BOOL:
                {
                    bool loaded_bool;
                    if (bool.TryParse(val, out loaded_bool))
                    {
                        PlayerPreferencesWriter.SetBool(key, loaded_bool);
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
        }
        return true;
    }

    /// <summary>
    /// Sends to the same endpoint name as loading, with the entries in the depot field and the save
    /// session value. No response handlers are passed, so success or failure is not reported.
    /// </summary>
    public static void savePlayerPrefsToDB(MelriRia.IPlayer player)
    {
        string listOfPlayerPreferencesJSONOArray = buildPlayerPreferencesJSON();
        ServerRequest request = MelriRia.Reporter.getStandardServerRequest(player);
        request.addField("depot", listOfPlayerPreferencesJSONOArray);
        request.addField("session", saveSession);
        request.addField("evc", player.getEventCounter().ToString());
        request.sendRequest("get_player_preferences");
    }

    /// <summary>
    /// Each key for which HasKey is true becomes one entry holding its value as a string and its
    /// type code. Reading through the writer getters also moves any value found only under the bare
    /// key to the suffixed key.
    /// </summary>
    private static string buildPlayerPreferencesJSON()
    {
        JSONObject jsonReturn = new JSONObject();
        Dictionary<string, PlayerPreferenceType> playerPrefsForSaving = getPlayerPrefsForSaving();
        foreach (string playerPrefKey in playerPrefsForSaving.Keys)
        {
            if (PlayerPreferencesWriter.HasKey(playerPrefKey))
            {
                switch (playerPrefsForSaving[playerPrefKey])
                {
                    case PlayerPreferenceType.STRING:
                        {
                            jsonReturn.Add(new PlayerPreferncesEntry(playerPrefKey, PlayerPreferencesWriter.GetString(playerPrefKey), (int)PlayerPreferenceType.STRING).toJSONObject());
                            break;
                        }
                    case PlayerPreferenceType.INT:
                        {
                            jsonReturn.Add(new PlayerPreferncesEntry(playerPrefKey, PlayerPreferencesWriter.GetInt(playerPrefKey).ToString(), (int)PlayerPreferenceType.INT).toJSONObject());
                            break;
                        }
                    case PlayerPreferenceType.LONG:
                        {
                            jsonReturn.Add(new PlayerPreferncesEntry(playerPrefKey, PlayerPreferencesWriter.GetLong(playerPrefKey).ToString(), (int)PlayerPreferenceType.LONG).toJSONObject());
                            break;
                        }
                    case PlayerPreferenceType.FLOAT:
                        {
                            jsonReturn.Add(new PlayerPreferncesEntry(playerPrefKey, PlayerPreferencesWriter.GetFloat(playerPrefKey).ToString(), (int)PlayerPreferenceType.FLOAT).toJSONObject());
                            break;
                        }
                    case PlayerPreferenceType.BOOL:
                        {
                            jsonReturn.Add(new PlayerPreferncesEntry(playerPrefKey, PlayerPreferencesWriter.GetBool(playerPrefKey).ToString(), (int)PlayerPreferenceType.BOOL).toJSONObject());
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }
        return jsonReturn.ToString();
    }

    /// <summary>
    /// Copies the static map first, so the added stage keys do not build up in it across saves.
    /// Dictionary.Add throws if a key is already present, for example when two machine bundles
    /// share a name.
    /// </summary>
    private static Dictionary<string, PlayerPreferenceType> getPlayerPrefsForSaving()
    {
        Dictionary<string, PlayerPreferenceType> playerPrefsForSaving = new Dictionary<string, PlayerPreferenceType>(syncedPlayerPreferences);
        foreach (MelriRia.AssetBundleConfiguration assetBundle in MelriRia.GameConfig.data.ASSET_BUNDLE_CONFIGURATIONS)
        {
            if (assetBundle.assetBundleType == MelriRia.AssetBundleType.Machine)
            {
                playerPrefsForSaving.Add(MelriRia.Lobby.STAGE_UNLOCKED_STRING + assetBundle.name, PlayerPreferenceType.STRING);
            }
        }
        return playerPrefsForSaving;
    }
}
