using System;
using System.Collections.Generic;

/// <summary>
/// The player's data while the game runs.
/// </summary>
public class GameDataManager {

    public static GameDataManager Instance = new GameDataManager();

    /// <summary>
    /// When the free card can be claimed again; not saved.
    /// </summary>
    public DateTime nextFreeDate;

    public static int PlayerGoldNum;
    public static int SkinIndex;
    public static List<int> SkinIndexs = new List<int>();
    public static int Level = 1;

    public static void LoadData() {
        GamePlayerPrefsManager prefs = Singleton<GamePlayerPrefsManager>.Instance;
        PlayerGoldNum = prefs.GetIntData("PlayerGoldNum");
        SkinIndex = prefs.GetIntData("PlayerSkin");
        SkinIndexs = prefs.GetSkinData();
    }
}
