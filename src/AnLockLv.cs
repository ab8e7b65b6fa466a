/*
 * Offers to spend coins to unlock a level. OnEnable picks the sprite and price from Pazzle's
 * anLockLv and enables Yes only when ConfirmCoin accepts that price. OnYes hides the dialog,
 * deducts the same price and unlocks.
 */
using UnityEngine;

public class AnLockLv : MonoBehaviour {

    [SerializeField]
    UISprite sp;
    [SerializeField]
    UILabel lb;
    [SerializeField]
    UIButton yes;

    [SerializeField]
    int coin;

    void OnEnable() {
        // Only the value 1 selects normal; any other value uses the hard sprite and price.
        if (Pazzle.Instance.anLockLv == 1)
        {
            sp.spriteName = "dialog_nomal_open";
            coin = AppValue.Instance.COIN_ANLOCK_NORMAL;
        }
        else {
            sp.spriteName = "dialog_hard_open";
            coin = AppValue.Instance.COIN_ANLOCK_HARD;
        }
        yes.isEnabled = AppManager.Instance.ConfirmCoin(coin);
        lb.text = string.Format("{0}コインを消費して\nレベルオープンしますか？",coin);
    }

    public void OnYes()
    {
        Common.Instance.hide();
        AppManager.Instance.RemoveCoin(coin);
        Pazzle.Instance.AnLockLv();
    }
    public void OnNo()
    {
        Common.Instance.hide();
    }
}
