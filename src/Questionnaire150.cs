/*
 * Logs the 150-clear survey answer; a yes leads to the review prompt, a no just closes.
 */
using UnityEngine;

public class Questionnaire150 : MonoBehaviour {

	public void OnYes() {
        Analytics.Instance.LogEvent("アンケート150", "楽しい", 1);
        Common.Instance.ReviewDialog();
    }

    public void OnNo() {
        Analytics.Instance.LogEvent("アンケート150", "楽しくない", 1);
        Common.Instance.hide();
    }
}
