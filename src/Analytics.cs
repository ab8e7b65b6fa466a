/*
 * Wraps Firebase Analytics in a Unity component that publishes itself through a static Instance
 * when Awake runs. Awake checks Firebase dependencies, asks Firebase to fix them if they are
 * unavailable, and initializes analytics only once the status reads Available. Screen and LogEvent
 * forward their arguments directly to FirebaseAnalytics.
 */
using UnityEngine;
using Firebase;
using Firebase.Analytics;

public class Analytics : MonoBehaviour
{
    [SerializeField] private bool testMode = false;
    /// <summary>
    /// Starts as a non-available status until Awake overwrites it with the real check result.
    /// </summary>
    private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
    
    public static Analytics Instance { get; private set; }

    void Awake()
    {
        // Each Awake reassigns Instance, so the most recently awoken component is the one callers
        // reach.
        Instance = this;
        dependencyStatus = FirebaseApp.CheckDependencies();
        if (dependencyStatus != DependencyStatus.Available)
        {
            FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                // Rechecks after the fix attempt; this continuation has no scheduler argument, so
                // it may run off Unity's main thread.
                dependencyStatus = FirebaseApp.CheckDependencies();
                if (dependencyStatus ==
                  DependencyStatus.Available)
                {
                    InitializeFirebase();
                }
                else
                {
                    UnityEngine.Debug.LogError(
                      "Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        }
        else
            InitializeFirebase();
    }

    private void InitializeFirebase()
    {
        UnityEngine.Debug.Log("Firebase dependencies: " + dependencyStatus);
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Google");
        FirebaseAnalytics.SetUserId(SystemInfo.deviceUniqueIdentifier);
    }

    public void Screen(string screenName, string screenClass)
    {
        FirebaseAnalytics.SetCurrentScreen(screenName, screenClass);
    }

    public void LogEvent(string name, string paramName, int paramValue)
    {
        FirebaseAnalytics.LogEvent(name, paramName, paramValue);
    }

    public void LogEvent(string name, string paramName, string paramValue)
    {
        FirebaseAnalytics.LogEvent(name, paramName, paramValue);
    }
}
