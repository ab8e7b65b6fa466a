/*
 * Animates the login-bonus stamp card. Stamps before today's cycle position show at once, and
 * after half a second today's stamp scales in. The close button then unlocks, and the coin and
 * hint displays refresh with effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LoginBonusDialog : MonoBehaviour {

    [SerializeField] GameObject[] gets;
    [SerializeField] UIButton closeBtn;

    void OnEnable() {
        // An enabled close button means the card was left in its revealed state, so it is locked
        // and every stamp collapsed before the animation plays again.
        if (closeBtn.isEnabled) {
            closeBtn.isEnabled = false;
            for (int a = 0; a < gets.Length; a++) {
                gets[a].transform.setScaleXY(0);
            }
        }
        StartCoroutine("login");
    }

	IEnumerator login () {
        int num = AppValue.Instance.GetLoginBonusCycle(AppManager.Instance.Login);
        Debug.Log("LOGIN1 : " + num);
        for (int a = 0; a < num; a++) {
            gets[a].transform.setScaleXY(1);
        }

        yield return new WaitForSeconds(0.5f);

        // gets must have more than num entries, because the stamp at index num is animated.
        gets[num].transform.DOScale(1, 0.125f).OnComplete(() => {
            closeBtn.isEnabled = true;
            Debug.Log("LOGIN2 : " + num);

            if (AppValue.Instance.GetLoginBonusCoin(num) != 0) {
                AppManager.Instance.UpdateCoinsEffect();
            }

            if (AppValue.Instance.GetLoginBonusHint(num) != 0) {
                AppManager.Instance.UpdateHintEffect();
            }
        });
    }

    public void Hide() {
        for (int a = 0; a < gets.Length; a++) {
            gets[a].transform.setScaleXY(0);
        }
        closeBtn.isEnabled = false;
        Common.Instance.hide();
    }
}
