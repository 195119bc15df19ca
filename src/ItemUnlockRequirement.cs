using UnityEngine;

/// <summary>
/// An item that is unlocked once enough unique items have been crushed.
/// </summary>
public class ItemUnlockRequirement : MonoBehaviour {

    public int requiredCrushedItems = 3;

    public bool ThisItemIsUnlocked() {
        return GameManager.gameInstance.amountOfCrushedItemsTotalIndependent >= requiredCrushedItems;
    }
}
