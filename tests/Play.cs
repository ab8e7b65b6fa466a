// Test helper: a fresh game on its own PlayerPrefs file, driven through the host's commands as a player does.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
	public readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	public Host Host;

	public Play()
	{
		MovieAdNetwork.Ready = true;
		MovieAdNetwork.WatchToEnd = true;
		Host = new Host(Prefs, 1);
	}

	/// <summary>Runs the commands in order and returns all that they printed.</summary>
	public string Do(params string[] commands)
	{
		return string.Concat(commands.Select(c => Host.Run(c)));
	}

	/// <summary>Quits and starts the game again on the same saved data.</summary>
	public void Restart()
	{
		Do("quit");
		Host = new Host(Prefs, 1);
	}

	/// <summary>Quits, starts the game again on the same saved data and taps the title; returns what that printed.</summary>
	public string Reopen()
	{
		Restart();
		return Do("tap Title", "wait 1.1");
	}

	/// <summary>A game past every tutorial with these saved values (an int, or a string such as an item array), on the home field.</summary>
	public static Play Home(params (string key, object value)[] prefs)
	{
		var p = new Play();
		foreach (var key in new[] { "PAZZLE_TUTORIAL", "BOXOPEN_TUTORIAL", "MAKEOVER_TUTORIAL", "ROCK_TUTORIAL" }) PlayerPrefs.SetInt(key, 0);
		foreach (var (key, value) in prefs)
			if (value is string s) PlayerPrefs.SetString(key, s);
			else PlayerPrefs.SetInt(key, (int)value);
		p.Reopen();
		return p;
	}

	public string Show(string name = null) { return Do(name == null ? "show" : "show " + name); }

	public void Dispose()
	{
		File.Delete(Prefs);
		File.Delete(Prefs + ".save");
	}
}
