using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The rewarded movie ads. A movie watched to the end counts the movie quest and runs onFinish;
/// otherwise onFail (which may be null).
/// </summary>
public class MovieAds : SingletonMonoBehaviourFast<MovieAds> {

    public bool IsReadyMovie(string placement) {
        return MovieAdNetwork.IsReady(placement);
    }

    public void ShowMovie(string placement, Action onFinish, Action onFail) {
        if (!MovieAdNetwork.IsReady(placement)) {
            if (onFail != null) {
                onFail();
            }
            return;
        }
        StartCoroutine(PlayMovie(placement, onFinish, onFail));
    }

    IEnumerator PlayMovie(string placement, Action onFinish, Action onFail) {
        MovieAdNetwork.Play(placement);
        yield return new WaitForSeconds(MovieAdNetwork.PlayTime);
        if (MovieAdNetwork.Close(placement)) {
            Quest.Instance.OnMovieQuest();
            onFinish();
        } else if (onFail != null) {
            onFail();
        }
    }

    /// <summary>
    /// Hides the native movie ad of the puzzle screen; the network stand-in shows none, so there
    /// is nothing to hide.
    /// </summary>
    public void HideNativeMovie() {
    }
}
