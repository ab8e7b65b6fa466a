/*
 * Confirms barricade removal: Yes is enabled only when ConfirmCoin accepts COIN_BARRICADE, and
 * either button then hides the dialog.
 */
using UnityEngine;

public class BarricadeDialog : MonoBehaviour{

    [SerializeField]
    UIButton yesBtn;

    public void OnEnable() {
        yesBtn.isEnabled =  AppManager.Instance.ConfirmCoin(AppValue.Instance.COIN_BARRICADE);
    }

	public void OnYes () {
        HomeManager.Instance.RemoveBarricade();
		Common.Instance.hide();
	}
	
	public void OnNo() {
		Common.Instance.hide();
	}
}
