/*
 * Advertises one other app, picked at random each time the dialog opens; the same index picks the
 * sprite and the link.
 */
using UnityEngine;

public class LinkDialog : MonoBehaviour {

    int num;
    [SerializeField] UISprite appSP;

    void OnEnable() {
        // The upper bound of Random.Range for ints is exclusive, so the index is always valid for
        // APP_LINKS_APPLE.
        num = Random.Range(0, AppValue.Instance.APP_LINKS_APPLE.Length);
        appSP.spriteName = "dialog_seecapp" + num;
    }

    public void OnYes() {
        Utilities.Instance.LinkApp(num);
    }

    public void OnNo() {
        Common.Instance.hide();
    }
}
