using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The loading cover: shows it, runs the action while it covers the screen, then hides it.
/// </summary>
public class Loading : MonoBehaviour {
    public static Loading instance;

    [SerializeField] GameObject cover;
    [SerializeField] float coverTime = 0.5f;

    void Awake() {
        instance = this;
    }

    public void OnLoading() {
        OnLoading(null);
    }

    public void OnLoading(Action action) {
        StartCoroutine(Cover(action));
    }

    IEnumerator Cover(Action action) {
        cover.SetActive(true);
        yield return new WaitForSeconds(coverTime);
        if (action != null) {
            action();
        }
        yield return new WaitForSeconds(coverTime);
        cover.SetActive(false);
    }
}
