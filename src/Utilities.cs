using UnityEngine;

/// <summary>
/// Opens the pages outside the game (other apps, Twitter, the review page).
/// </summary>
public class Utilities : SingletonMonoBehaviourFast<Utilities> {

    public void LinkApp(int num) {
        Application.OpenURL(AppValue.Instance.APP_LINKS_APPLE[num]);
    }

    public void OpenTwitterPage() {
        Application.OpenURL(AppValue.Instance.TWITTER_URL);
    }

    public void RateApp() {
        Application.OpenURL(AppValue.Instance.REVIEW_URL);
    }
}
