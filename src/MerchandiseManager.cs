/*
 * Shows each merchandise slot while the player's money covers its price, with slots and prices
 * matched by index. HandleMerchandiseNotificationStuff refreshes the slots and then shows the
 * notification when any slot is shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store's merchandise tab: a slot is available once the player has the money for it.
/// </summary>
public class MerchandiseManager : MonoBehaviour {

    public static MerchandiseManager merchandiseInstance;

    public GameObject[] merchSlots;
    public int[] merchSlotPrices = { 100, 250, 500 };
    public Text orderText;
    public GameObject merchNotification;

    private void Awake() {
        merchandiseInstance = this;
    }

    public void CheckMerchSlotAvailables() {
        for (int i = 0; i < merchSlots.Length; i++) {
            // With money 300 and the default prices, only the first two slots show.
            merchSlots[i].SetActive(GameManager.gameInstance.money >= merchSlotPrices[i]);
        }
    }

    public void UpdateOrderVisuals() {
        orderText.text = Array.FindAll(merchSlots, slot => slot.activeSelf).Length + " AVAILABLE";
    }

    public void HandleMerchandiseNotificationStuff() {
        CheckMerchSlotAvailables();
        merchNotification.SetActive(Array.Exists(merchSlots, slot => slot.activeSelf));
    }
}
