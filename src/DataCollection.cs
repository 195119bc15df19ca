/*
 * Keeps play statistics as integer counters in PlayerPrefs; each static string is both the key
 * callers pass to AddData and the save key. AddData adds to the saved count, and
 * OpenStatisticsLoadAllData writes all twelve counters into the statistics text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The statistics: each key a counter saved under its own name, shown in the statistics window.
/// </summary>
public class DataCollection : MonoBehaviour {

    public static DataCollection dataInstance;
    public static int amountOfUnfinishedCrushes;

    public static string itemsTotalCrushes = "itemsTotalCrushes", itemsFailedCrushes = "itemsFailedCrushes";
    public static string currencyMoneyFromIngame = "currencyMoneyFromIngame", currencyDiamondsFromIngame = "currencyDiamondsFromIngame";
    public static string extrasStartReactions = "extrasStartReactions", extrasReactions = "extrasReactions", extrasBombs = "extrasBombs";
    public static string extrasFreezesUsed = "extrasFreezesUsed", extrasFreezesMidGame = "extrasFreezesMidGame", extrasRepairsMidGame = "extrasRepairsMidGame";
    public static string extrasDiamondPopUpsCollected = "extrasDiamondPopUpsCollected", extrasSlowmotionCrushes = "extrasSlowmotionCrushes";

    public Text statisticsText;

    private void Awake() {
        dataInstance = this;
    }

    public void AddData(string key, int amount) {
        // A missing key reads as 0, so the first add stores the amount itself; negative amounts
        // lower the count.
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + amount);
    }

    public void OpenStatisticsLoadAllData() {
        string[] keys = { itemsTotalCrushes, itemsFailedCrushes, currencyMoneyFromIngame, currencyDiamondsFromIngame,
            extrasStartReactions, extrasReactions, extrasBombs, extrasFreezesUsed, extrasFreezesMidGame, extrasRepairsMidGame,
            extrasDiamondPopUpsCollected, extrasSlowmotionCrushes };
        // One line per key, such as "extrasBombs: 3".
        statisticsText.text = string.Join("\n", Array.ConvertAll(keys, key => key + ": " + PlayerPrefs.GetInt(key)));
    }
}
