using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved data, kept in PlayerPrefs.
/// </summary>
public class GamePlayerPrefsManager {

    public void SaveData(string key, int value) {
        PlayerPrefs.SetInt(key, value);
    }

    public int GetIntData(string key) {
        return PlayerPrefs.GetInt(key);
    }

    /// <summary>
    /// The lock state of skins 1 and up, in order.
    /// </summary>
    public void SaveSkinData(List<int> skins) {
        PlayerPrefs.SetString("SkinData", string.Join(",", skins));
    }

    public List<int> GetSkinData() {
        string skins = PlayerPrefs.GetString("SkinData");
        return skins == string.Empty ? new List<int>() : new List<int>(Array.ConvertAll(skins.Split(','), int.Parse));
    }
}
