// Stands in for Firebase (FirebaseApp) and Firebase Analytics: dependencies are always available; the
// analytics keeps what it was told and prints each screen and event. Nothing is sent anywhere.
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase {
	public enum DependencyStatus { Available, UnavailableOther }

	public static class FirebaseApp {
		public static DependencyStatus CheckDependencies() { return DependencyStatus.Available; }
		public static Task<DependencyStatus> FixDependenciesAsync() { return Task.FromResult(DependencyStatus.Available); }
	}
}

namespace Firebase.Analytics {
	public static class FirebaseAnalytics {
		public const string UserPropertySignUpMethod = "sign_up_method";

		public static bool CollectionEnabled;
		public static string UserId;
		public static string CurrentScreen;
		public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();
		public static readonly List<string> Events = new List<string>();

		public static void SetAnalyticsCollectionEnabled(bool enabled) { CollectionEnabled = enabled; }
		public static void SetUserProperty(string name, string property) { UserProperties[name] = property; }
		public static void SetUserId(string userId) { UserId = userId; }

		public static void SetCurrentScreen(string screenName, string screenClass) {
			CurrentScreen = screenName + " / " + screenClass;
			Debug.Log("Analytics screen: " + CurrentScreen);
		}

		public static void LogEvent(string name, string parameterName, int parameterValue) {
			// An int value is recorded as its text, so it logs the same line as a string value;
			// Firebase keeps numeric parameters as numbers.
			LogEvent(name, parameterName, parameterValue.ToString());
		}

		public static void LogEvent(string name, string parameterName, string parameterValue) {
			string line = name + " " + parameterName + "=" + parameterValue;
			Events.Add(line);
			Debug.Log("Analytics event: " + line);
		}
	}
}
