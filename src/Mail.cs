using UnityEngine;

/// <summary>
/// The mail window, and the incoming mail button of the menu.
/// </summary>
public class Mail : MonoBehaviour {

    public static Mail mailInstance;

    public GameObject mailHolder, incomingMailButton;

    private void Awake() {
        mailInstance = this;
    }

    /// <summary>
    /// 0 shows the incoming mail button, 1 hides it.
    /// </summary>
    public void HideShowIncomingMail(int state) {
        incomingMailButton.SetActive(state == 0);
    }

    /// <summary>
    /// Forgets the mail item that a crush was started from.
    /// </summary>
    public void DeleteCurrentMailItemIndexData() {
        PlayerPrefs.DeleteKey("CurrentMailItemIndex");
    }
}
