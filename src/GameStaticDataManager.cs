/*
 * Loads two comma-separated tables from Resources once, in the static constructor, into
 * dictionaries keyed by each row's first column, then returns rows by that index. A missing file
 * or a bad field fails on the first use of the class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The shop's tables, Data/ShopData and Data/SkinData, keyed by Index.
/// </summary>
public class GameStaticDataManager {

    public class ShopData {
        public int Index;
        public string Resources;
        public int MoneyNum;
        public float Price;
        public string ButtonText;
    }

    public class SkinData {
        public int Index;
        public string Resources;
        public int MoneyNum;
    }

    public static Dictionary<int, ShopData> shopDataDic = new Dictionary<int, ShopData>();
    public static Dictionary<int, SkinData> skinDataDic = new Dictionary<int, SkinData>();

    static GameStaticDataManager() {
        foreach (string[] row in Rows("Data/ShopData")) {
            // Columns go Index, Resources, MoneyNum, Price, ButtonText; Price reads with the
            // invariant culture, so "0.99" stays 0.99 on a phone set to a comma-decimal language.
            ShopData data = new ShopData { Index = int.Parse(row[0]), Resources = row[1], MoneyNum = int.Parse(row[2]), Price = float.Parse(row[3], CultureInfo.InvariantCulture), ButtonText = row[4] };
            // Add throws on a repeated Index, so each index may appear once per table.
            shopDataDic.Add(data.Index, data);
        }
        foreach (string[] row in Rows("Data/SkinData")) {
            SkinData data = new SkinData { Index = int.Parse(row[0]), Resources = row[1], MoneyNum = int.Parse(row[2]) };
            skinDataDic.Add(data.Index, data);
        }
    }

    public static ShopData GetShopDataBaseIndex(int index) {
        return shopDataDic[index];
    }

    public static SkinData GetSkinDataBaseIndex(int index) {
        return skinDataDic[index];
    }

    /// <summary>
    /// The comma-separated rows of a table, its header left out.
    /// </summary>
    private static List<string[]> Rows(string path) {
        // Trimming and dropping blank lines keeps Windows line ends and a final newline out of the
        // rows; the header is skipped.
        string[] lines = Resources.Load<TextAsset>(path).text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        List<string[]> rows = new List<string[]>();
        for (int i = 1; i < lines.Length; i++) {
            rows.Add(lines[i].Split(','));
        }
        return rows;
    }
}
