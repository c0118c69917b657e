/*
 * Keeps one player-data object, of the PlayerDataBase subclass picked in playerDataType, and
 * stores it as JSON under the "PlayerData" key of ObscuredPrefs. Awake builds a default instance
 * and then replaces it with the saved copy if one loads. SavePlayerData writes the object back,
 * and ResetPlayerData wipes the prefs and saves a fresh default.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using TypeReferences;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    [ClassExtends(typeof(PlayerDataBase))]
    public ClassTypeReference playerDataType;

    /// <summary>
    /// Held as object so any chosen subclass fits; Data and GetPlayerData cast it back.
    /// </summary>
    private System.Object playerData;

    private void Awake()
    {
        playerData = Activator.CreateInstance(playerDataType);
        LoadPlayerData();
    }

    public PlayerDataBase Data
    {
        get { return playerData as PlayerDataBase; }
    }

    /// <summary>
    /// A direct cast, so asking for a type the stored object is not throws InvalidCastException,
    /// whereas Data returns null in that case.
    /// </summary>
    public T GetPlayerData<T>() where T : PlayerDataBase
    {
        return (T)playerData;
    }

    public void LoadPlayerData()
    {
        if (ObscuredPrefs.HasKey("PlayerData"))
        {
            try
            {
                Debug.Log("[Data Manager] Loading Player Data");
                // If parsing throws, the default instance built in Awake stays in place.
                playerData = JsonUtility.FromJson(ObscuredPrefs.GetString("PlayerData"), playerDataType);
                Debug.Log("[Data Manager] Player Data Loaded.");
            }
            catch (Exception e)
            {
                Debug.LogError("[Data Manager] Player Data Load Failed ," + e);
            }
        }
        else
        {
            Debug.Log("[Data Manager] Player Data Load Failed , There is none saved playerdata.");
        }
    }

    public void SavePlayerData()
    {
        Debug.Log("[DataManager] Saving Player Data.");
        string jsonStr = JsonUtility.ToJson(playerData);
        ObscuredPrefs.SetString("PlayerData", jsonStr);
        Debug.Log("[DataManager] Player Data Saved.");
    }

    public void ResetPlayerData()
    {
        Debug.Log("[DataManager] Reset playerdata.");
        // DeleteAll clears every ObscuredPrefs key, not only "PlayerData".
        ObscuredPrefs.DeleteAll();
        playerData = System.Activator.CreateInstance(playerDataType);
        SavePlayerData();
    }
}

[Serializable]
public class PlayerDataBase
{
    [Header("Language")]
    public GameLanguage language;

    [Header("Game Setting")]
    public bool sound = true;

    public bool haptic = true;
    public ObscuredBool hasLanguageChanged = false;

    [Header("Play Time")]
    public string firstPlayedDate = string.Empty;

    public string lastPlayedDate = string.Empty;
}
