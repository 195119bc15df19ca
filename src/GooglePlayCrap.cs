/*
 * Reports two achievements' progress in percent through Social.ReportProgress, ignoring the
 * callback's result: crusher from the saved total-crush counter, collector from GameManager's
 * crushed-item count over the number of items.
 */
using System;
using UnityEngine;

/// <summary>
/// Achievement progress, in percent, reported through Social.
/// </summary>
public class GooglePlayCrap : MonoBehaviour {

    public static GooglePlayCrap googlePlayInstance;

    public string crusherAchievement = "crusher", collectorAchievement = "collector";
    public int crushesForCrusher = 100;

    private void Awake() {
        googlePlayInstance = this;
    }

    public void UpdateSubAchis() {
        // Capped at 100: 37 of 100 crushes gives 37.0, and 250 gives 100.
        Social.ReportProgress(crusherAchievement, Math.Min(100.0, PlayerPrefs.GetInt(DataCollection.itemsTotalCrushes) * 100.0 / crushesForCrusher), success => { });
    }

    public void UpdateCollector() {
        GameManager game = GameManager.gameInstance;
        Social.ReportProgress(collectorAchievement, game.amountOfCrushedItemsTotalIndependent * 100.0 / game.allObjects.Count, success => { });
    }
}
