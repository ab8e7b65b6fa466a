/*
 * Offers two ways to remove a rock: pay the set coin price or watch the "breakRock" movie ad.
 */
using UnityEngine;

public class RemoveRockDialog : MonoBehaviour {

    [SerializeField] UIButton coinBtn;
    [SerializeField] UIButton movieBtn;
    [SerializeField] UILabel coinBtnLB;

    void OnEnable() {
        coinBtnLB.text = AppValue.Instance.ROCK_REMOVE_COIN;
        
        
        // Each button is enabled only when it can be used: enough coins for the price, or the
        // movie ad is ready.
        coinBtn.isEnabled = AppManager.Instance.ConfirmCoin(AppValue.Instance.COIN_REMOVEROCK);
        movieBtn.isEnabled = MovieAds.Instance.IsReadyMovie("breakRock");
    }

    public void hide() {
        Common.Instance.hide();
    }

    public void coin() {
        // Coins are taken before the rock is removed, and RemoveCoin updates the coin display at
        // once.
        AppManager.Instance.RemoveCoin(AppValue.Instance.COIN_REMOVEROCK);
        MakeOver.Instance.RemoveRock();
        Common.Instance.hide();
    }

    public void movie() {        
        // RemoveRock is handed to the ad call rather than run here, and the dialog closes straight
        // away without waiting for the ad.
        MovieAds.Instance.ShowMovie("breakRock", MakeOver.Instance.RemoveRock, null);
        Common.Instance.hide();
    }
}
