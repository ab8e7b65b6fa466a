// Stands in for the banner-ad SDK (AdfurikunUtility, AdfurikunBannerAd). No ad is fetched: it keeps
// whether the banner shows and prints each change.
using UnityEngine;

public class AdfurikunUtility {
	public enum AdSize { Banner }

	public static AdfurikunUtility instance = new AdfurikunUtility();

	public bool bannerShown;

	public void AdSetting() { SetShown(true); }

	public void addCustomSizeAd(string appId, float x, float y, AdSize size, AdfurikunBannerAd.AndroidTransition transition, bool show) {
		if (show) SetShown(true);
	}

	public void showBannerAd(int index) { SetShown(true); }
	public void hideBannerAd(int index) { SetShown(false); }
	public void showCustomSizeAd(int index) { SetShown(true); }
	public void hideCustomSizeAd(int index) { SetShown(false); }

	void SetShown(bool shown) {
		if (bannerShown == shown) return;
		bannerShown = shown;
		Debug.Log(shown ? "Banner: show" : "Banner: hide");
	}
}

public class AdfurikunBannerAd {
	public enum AndroidTransition { None }
}
