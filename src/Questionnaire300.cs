/*
 * Logs which of three difficulty answers was chosen for the 300-clear survey. Every answer leads
 * to the review prompt.
 */
using UnityEngine;

public class Questionnaire300 : MonoBehaviour {

    public void OnSelect1() {
        Analytics.Instance.LogEvent("アンケート300", "同じくらい", 1);
        Common.Instance.ReviewDialog();
    }

    public void OnSelect2() {
        Analytics.Instance.LogEvent("アンケート300", "むずかしくして！", 1);
        Common.Instance.ReviewDialog();
    }

    public void OnSelect3() {
        Analytics.Instance.LogEvent("アンケート300", "ゲキムズにして！", 1);
        Common.Instance.ReviewDialog();
    }
}
