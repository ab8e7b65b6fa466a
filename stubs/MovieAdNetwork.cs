// Stands in for the rewarded-movie ad network behind MovieAds. No ad is fetched: a movie is ready unless
// a test sets Ready false, "plays" for PlayTime seconds and is watched to the end unless a test sets
// WatchToEnd false.
using UnityEngine;

public static class MovieAdNetwork {
	public static bool Ready = true;
	public static bool WatchToEnd = true;
	public static float PlayTime = 1f;

	public static bool IsReady(string placement) { return Ready; }

	public static void Play(string placement) { Debug.Log("Movie: " + placement); }

	/// <summary>The movie closes; true when it was watched to the end.</summary>
	public static bool Close(string placement) {
		Debug.Log("Movie " + (WatchToEnd ? "finished: " : "skipped: ") + placement);
		return WatchToEnd;
	}
}
