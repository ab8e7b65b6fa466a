/*
 * Shows and hides the banner ad through the Adfurikun utility. When AppManager's iPhone10 flag is
 * set it uses a custom-size ad at a fixed position instead of the standard banner. While noAdFlag
 * is set, Show and Hide do nothing.
 */
using UnityEngine;

public class BannerManager : MonoBehaviour {

    [SerializeField] bool noAdFlag;

	[SerializeField] string iphoneID;

    public static BannerManager Instance { get; private set; }

    void Awake() { Instance = this; }

    void Start() {
        // With noAdFlag set, this Hide call returns at once, so no ad is ever created.
        if (noAdFlag) {
            Hide();
        } else {
            if (AppManager.Instance.iPhone10) {
                AdfurikunUtility.instance.addCustomSizeAd(iphoneID, 30f, 725f, default(AdfurikunUtility.AdSize), default(AdfurikunBannerAd.AndroidTransition), true);
            } else {
            AdfurikunUtility.instance.AdSetting();
            }
        }
    }

    public void Show() {
        if (noAdFlag) {
            return;
        }

        if (AppManager.Instance.iPhone10) {
            AdfurikunUtility.instance.showCustomSizeAd(0);
        } else {
        AdfurikunUtility.instance.showBannerAd(0);
        }
    }

    public void Hide() {
        if (noAdFlag) {
            return;
        }

        if (AppManager.Instance.iPhone10) {
            AdfurikunUtility.instance.hideCustomSizeAd(0);
        } else {
        AdfurikunUtility.instance.hideBannerAd(0);
        }
    }

    /// <summary>
    /// Hide must run before the flag is set, because once noAdFlag is true Hide returns early and
    /// the banner would stay on screen.
    /// </summary>
    public void Remove() {
        Hide();
        noAdFlag = true;
    }
}
