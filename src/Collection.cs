/*
 * Keeps the durability and level of the press's five parts in static fields, loading them from
 * PlayerPrefs in Start and writing them back in SaveOptimizers. Durability changes go through
 * ChangeDurabilities, which applies one rule to all five parts and then redraws the top-bar fills.
 * The part order crusher, table, pump, frame, gear is shared by the durability array, partNames,
 * fills and the save keys, so they must stay in step. Repairs save at once; explosion damage is
 * saved only when SaveOptimizers next runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The press's five parts: their durability, wear and level, their fills on the top bar, and the
/// save that keeps them between runs.
/// </summary>
public class Collection : MonoBehaviour {

    /// <summary>
    /// Set in Awake so other managers can reach this one.
    /// </summary>
    public static Collection collectionInstance;

    public static float crusherDurability, tableDurability, pumpDurability, frameDurability, gearDurability;
    public static float crusherWeakener = 1, tableWeakener = 1, pumpWeakener = 1, frameWeakener = 1, gearWeakener = 1;
    public static int currentCrusherLevel = 1, currentTableLevel = 1, currentPumpLevel = 1, currentFrameLevel = 1, currentGearLevel = 1;
    public static bool constantFillUpdateOn = true;

    /// <summary>
    /// Also the stems of the save keys: "PUMP" gives PUMPDurability and PUMPLevel.
    /// </summary>
    static readonly string[] partNames = { "CRUSHER", "TABLE", "PUMP", "FRAME", "GEAR" };

    public float maxDurability = 100, lauriBoost = 25;
    public GameObject confirmationHolder;
    public Animator fillsAnimator, fullRepairAnimator;
    // One fill a part, in the order of partNames.
    public Image[] fills = new Image[5];
    public Text gainText;

    private void Awake() {
        collectionInstance = this;
    }

    private void Start() {
        // A missing key gives the default, so a new save starts with every part at maxDurability
        // and level 1.
        crusherDurability = PlayerPrefs.GetFloat("CRUSHERDurability", maxDurability);
        tableDurability = PlayerPrefs.GetFloat("TABLEDurability", maxDurability);
        pumpDurability = PlayerPrefs.GetFloat("PUMPDurability", maxDurability);
        frameDurability = PlayerPrefs.GetFloat("FRAMEDurability", maxDurability);
        gearDurability = PlayerPrefs.GetFloat("GEARDurability", maxDurability);
        currentCrusherLevel = PlayerPrefs.GetInt("CRUSHERLevel", 1);
        currentTableLevel = PlayerPrefs.GetInt("TABLELevel", 1);
        currentPumpLevel = PlayerPrefs.GetInt("PUMPLevel", 1);
        currentFrameLevel = PlayerPrefs.GetInt("FRAMELevel", 1);
        currentGearLevel = PlayerPrefs.GetInt("GEARLevel", 1);
        UpdateFills();
    }

    /// <summary>
    /// A fresh copy on each call; writing to it leaves the fields alone, which is why
    /// ChangeDurabilities copies the results back.
    /// </summary>
    static float[] Durabilities() {
        return new[] { crusherDurability, tableDurability, pumpDurability, frameDurability, gearDurability };
    }

    void ChangeDurabilities(Func<float, float> change) {
        float[] durabilities = Array.ConvertAll(Durabilities(), d => change(d));
        crusherDurability = durabilities[0];
        tableDurability = durabilities[1];
        pumpDurability = durabilities[2];
        frameDurability = durabilities[3];
        gearDurability = durabilities[4];
        UpdateFills();
    }

    /// <summary>
    /// The name of the first broken part, or "" when none is.
    /// </summary>
    public static string BrokenPart() {
        // Zero counts as broken; with table at 0 and gear at -5 the answer is "TABLE", the first
        // in order.
        int broken = Array.FindIndex(Durabilities(), d => d <= 0);
        return broken < 0 ? "" : partNames[broken];
    }

    public static bool AnyPartIsBroken() {
        return BrokenPart() != "";
    }

    public void UpdateFills() {
        float[] durabilities = Durabilities();
        for (int i = 0; i < fills.Length; i++) {
            // The fill width is durability / maxDurability with negatives held at 0: 37.5 gives
            // 0.375, and -10 gives 0.
            fills[i].rectTransform.localScale = new Vector3(Math.Max(durabilities[i], 0) / maxDurability, 1, 1);
        }
    }

    public void RepairAllToFull(bool bounce) {
        ChangeDurabilities(d => maxDurability);
        if (bounce) {
            BounceTopBarFills("All");
        }
        SaveOptimizers();
    }

    public void RepairWithLauriBoost() {
        // Negative durability is raised to 0 before the boost and the result is capped; with the
        // default boost of 25, -10 becomes 25 and 90 becomes 100.
        ChangeDurabilities(d => Math.Min(maxDurability, Math.Max(d, 0) + lauriBoost));
        SaveOptimizers();
    }

    public void DamageStuffFromExplosion(int damage) {
        // No clamp, so parts can go below zero: 10 less 30 gives -20.
        ChangeDurabilities(d => d - damage);
        BounceTopBarFills("All");
    }

    public void UnFreezeFills() {
        fillsAnimator.SetBool("Frozen", false);
    }

    public void BounceTopBarFills(string part) {
        fillsAnimator.SetTrigger("Bounce" + part);
    }

    public void FullRepairWholeAnimFunction(int state) {
        fullRepairAnimator.SetInteger("State", state);
    }

    public void AddDiamondsVisually(int amount) {
        gainText.text = "+" + amount;
        GameManager.gameInstance.SwitchCurrencyFunction(1, false);
    }

    public void AddMoneyVisually(int amount) {
        gainText.text = "+$" + amount;
        GameManager.gameInstance.SwitchCurrencyFunction(0, false);
    }

    public void CloseUpgradeConfirmation() {
        confirmationHolder.SetActive(false);
    }

    public void SaveOptimizers() {
        float[] durabilities = Durabilities();
        int[] levels = { currentCrusherLevel, currentTableLevel, currentPumpLevel, currentFrameLevel, currentGearLevel };
        for (int i = 0; i < partNames.Length; i++) {
            PlayerPrefs.SetFloat(partNames[i] + "Durability", durabilities[i]);
            PlayerPrefs.SetInt(partNames[i] + "Level", levels[i]);
        }
    }
}
