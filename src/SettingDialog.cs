/*
 * Settings screen with music, sound-effect and balloon switches plus version and screen-size
 * labels. Start sets the labels and switch sprites once. After that each toggle sets its sprite
 * from the value the manager returns, so the sprites stay right across later opens. During a
 * puzzle (howToFlag) the puzzle panel shows and play is paused until Close.
 */
using UnityEngine;

public class SettingDialog : MonoBehaviour {

    [SerializeField] UISprite bgmSP;
    [SerializeField] UISprite seSP;
    [SerializeField] UISprite BalloonSP;

    [SerializeField] GameObject homeSetting;
    [SerializeField] GameObject pazzleSetting;

    [SerializeField] UILabel version;
    [SerializeField] UILabel screenSize;

    void Start() {
		Debug.Log("SettingDialog");
		version.text = "ver" + Application.version;
		// Shows the current screen size in pixels, for example "X1080 : Y1920".
		screenSize.text = string.Format("X{0} : Y{1}", Screen.width, Screen.height);
		confirmBgm(AppManager.Instance.bgmFlag);
		confirmSe(AppManager.Instance.seFlag);
        confirmBalloon(HomeManager.Instance.balloonFlag);
    }


    void OnEnable() {
        if (Pazzle.Instance.howToFlag) {
            Pazzle.Instance.playFlag = false;
            homeSetting.SetActive(false);
            pazzleSetting.SetActive(true);
        } else {
            homeSetting.SetActive(true);
            pazzleSetting.SetActive(false);
        }
    }

    public void OnClose() {
        if (Pazzle.Instance.howToFlag) {
            Pazzle.Instance.playFlag = true;
        }
        Common.Instance.hide();
    }

    public void switchBgm() {
        confirmBgm(AppManager.Instance.OnBGM());
    }

    public void switchSe() {
        confirmSe(AppManager.Instance.OnSE());
    }

    public void switchBalloon() {
        confirmBalloon(HomeManager.Instance.OnBALLOON());
    }

    void confirmBgm(bool flag) {
        bgmSP.spriteName = flag ? "switch_on" : "switch_off";
    }

    void confirmSe(bool flag) {
        seSP.spriteName = flag ? "switch_on" : "switch_off";
    }

    void confirmBalloon(bool flag) {
        BalloonSP.spriteName = flag ? "switch_on" : "switch_off";
    }
}
