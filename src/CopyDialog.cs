/*
 * Offers to duplicate the item selected in MakeOver for COIN_ITEMCOPY coins. Enabling shows the
 * coin frame, the item's sprite and the price, and enables Yes only if coins suffice. Closing or
 * copying hides both the dialog and the coin frame.
 */
using UnityEngine;

public class CopyDialog : MonoBehaviour {

    [SerializeField]
    UISprite itemSP;
    [SerializeField]
    UIButton yesBtn;
    [SerializeField]
    UILabel valueLB;

    void OnEnable() {
        HomeManager.Instance.homeUI.SetActiveCoinFrame(true);//コインをアクティブ化

        itemSP.spriteName = AppValue.Instance.GetItemSpriteName(MakeOver.Instance.selectItemID);
        valueLB.text = string.Format("{0}コイン消費して\nアイテムを1つふやしますか？",AppValue.Instance.COIN_ITEMCOPY);
        if (AppManager.Instance.ConfirmCoin(AppValue.Instance.COIN_ITEMCOPY)) {
            yesBtn.isEnabled = true;
        }
        else {
            yesBtn.isEnabled = false;
        }

    }

    public void hide() {
        Common.Instance.hide();       
        HomeManager.Instance.homeUI.SetActiveCoinFrame(false);
    }

    //アイテムのコピー
    public void copy() {
        Common.Instance.hide();
        MakeOver.Instance.AddItem();
        HomeManager.Instance.homeUI.SetActiveCoinFrame(false);
        // Coins are deducted after AddItem, using the same COIN_ITEMCOPY value that OnEnable
        // checked.
        AppManager.Instance.RemoveCoin(AppValue.Instance.COIN_ITEMCOPY);

    }
}
