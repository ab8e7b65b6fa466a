/*
 * Logs the review answer; yes opens the store rating page, and both answers close the dialog.
 */
using UnityEngine;

public class ReviewDialog : MonoBehaviour {

    public void OnYes() {
        Analytics.Instance.LogEvent("レビュー", "YES", 1);
        Utilities.Instance.RateApp();
        Common.Instance.hide();
    }

    public void OnNo() {
        Analytics.Instance.LogEvent("レビュー", "NO", 1);
        Common.Instance.hide();
    }
}
