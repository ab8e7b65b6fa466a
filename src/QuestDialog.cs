/*
 * Shows the current quest reward text, where item type 0 means coins and any other value means
 * hints. Closing the dialog claims the reward.
 */
using UnityEngine;

public class QuestDialog : MonoBehaviour {

    [SerializeField] UILabel questTxt;

    void OnEnable() {
        QuestData data = Quest.Instance.data;
        if (data.itemType == 0) {
            questTxt.text = string.Format(AppValue.Instance.CHALLENGE_GET_COIN, data.itemCount);
        } else {
            questTxt.text = string.Format(AppValue.Instance.CHALLENGE_GET_HINT, data.itemCount);
        }
    }

    public void OnClose() {
        Quest.Instance.GetRewardItem();
        Common.Instance.hide();
    }
}
