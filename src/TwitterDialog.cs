/*
 * Yes opens the Twitter page; No goes back to the settings dialog.
 */
using UnityEngine;

public class TwitterDialog : MonoBehaviour {

    public void OnYes() {
        Utilities.Instance.OpenTwitterPage();
    }

    public void OnNo() {
        Common.Instance.showSettingDialog();
    }
}
