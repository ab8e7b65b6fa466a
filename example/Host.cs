// The host's command interpreter: builds the scene "Game" and plays it from typed commands (see README).
// Each command returns what was printed while it ran.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class Host
{
	/// <summary>What the scene printed while it was built and started.</summary>
	public string StartLog;
	public bool Quit;

	public Host(string prefsPath, int seed)
	{
		StartLog = Capture(() =>
		{
			EngineHost.PrefsPath = prefsPath;
			EngineHost.SceneBuilder = Scene.Build;
			UnityEngine.Random.InitState(seed);
			EngineHost.LoadScene("Game");
			EngineHost.Wait(0.1f);
		});
	}

	public string Run(string line)
	{
		return Capture(() => Do(line.Trim()));
	}

	static string Capture(Action a)
	{
		var old = Console.Out;
		var sw = new StringWriter();
		Console.SetOut(sw);
		try { a(); }
		catch (Exception e) { Console.WriteLine("Error: " + e.GetType().Name + ": " + e.Message); }
		finally { Console.SetOut(old); }
		return sw.ToString();
	}

	void Do(string line)
	{
		var p = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0) return;
		float F(int i) { return float.Parse(p[i], CultureInfo.InvariantCulture); }
		switch (p[0])
		{
			case "tap": Tap(p[1]); break;
			case "press": EngineHost.SetMouseWorld(F(1), F(2)); EngineHost.SetMouseButton(true); EngineHost.Frame(); break;
			case "move": EngineHost.SetMouseWorld(F(1), F(2)); EngineHost.Frame(); break;
			case "release": EngineHost.SetMouseButton(false); EngineHost.Frame(); break;
			case "drag":
				var go = One(p[1]);
				var view = go == null ? null : go.GetComponent<UIScrollView>();
				if (view != null) { view.Drag(F(2)); EngineHost.Frame(); }
				else if (go != null) Console.WriteLine("not a scroll view: " + p[1]);
				break;
			case "wait": EngineHost.Wait(F(1)); break;
			case "pause": EngineHost.ApplicationPause(true); EngineHost.Frame(); break;
			case "resume": EngineHost.ApplicationPause(false); EngineHost.Frame(); break;
			case "show": Show(p.Length > 1 ? p[1] : null); break;
			case "quit": PlayerPrefs.Save(); Quit = true; break; // the engine saves PlayerPrefs when the application quits
			default: Console.WriteLine("commands: tap NAME, press X Y, move X Y, release, drag NAME DX, wait SECONDS, pause, resume, show [NAME], quit"); break;
		}
	}

	void Tap(string name)
	{
		var go = One(name);
		if (go == null) return;
		if (OutOfSight(go))
		{
			Console.WriteLine("(" + name + " is out of sight; tap ignored)");
			return;
		}
		// A full-screen cover drawn after the object (later in the scene's hierarchy) takes the tap.
		foreach (var cover in new[] { Pazzle.Instance ? Pazzle.Instance.pazzleUI.notTap : null, Common.Instance ? Common.Instance.background : null })
			if (cover && cover.activeInHierarchy && string.CompareOrdinal(DrawKey(cover.transform), DrawKey(go.transform)) > 0)
			{
				Console.WriteLine("(" + name + " is under " + cover.name + "; tap ignored)");
				return;
			}
		for (var t = go.transform; t != null; t = t.parent)
			if (t.localScale.x == 0 || t.localScale.y == 0)
			{
				Console.WriteLine("(" + name + " is scaled to nothing; tap ignored)");
				return;
			}
		if (!UICamera.Tap(go)) Console.WriteLine("(tap ignored: " + name + ")");
		EngineHost.Frame();
	}

	// Outside the clip region of a panel that holds it.
	static bool OutOfSight(GameObject g)
	{
		for (var t = g.transform; t != null; t = t.parent)
		{
			var panel = t.GetComponent<UIPanel>();
			if (panel != null && !panel.IsVisible(g.transform.position)) return true;
		}
		return false;
	}

	// The object's place in the draw order: its sibling indices from the root, so a later object sorts after.
	static string DrawKey(Transform t)
	{
		var key = "";
		for (; t != null; t = t.parent) key = t.GetSiblingIndex().ToString("D4") + key;
		return key;
	}

	/// <summary>Active objects matching "A/B/C": C's name, with A and B among its ancestors in that order.</summary>
	static List<GameObject> Find(string path)
	{
		var parts = path.Split('/');
		var live = EngineHost.SceneObjects.Where(g => g.activeInHierarchy).ToList();
		var direct = live.Where(g => Match(g.transform, parts, true)).ToList();
		return direct.Count > 0 ? direct : live.Where(g => Match(g.transform, parts, false)).ToList();
	}

	// Direct: each part is the parent of the next; otherwise an ancestor.
	static bool Match(Transform t, string[] parts, bool direct)
	{
		if (t.name != parts[parts.Length - 1]) return false;
		int i = parts.Length - 2;
		for (var a = t.parent; a != null && i >= 0; a = a.parent)
			if (a.name == parts[i]) i--;
			else if (direct) return false;
		return i < 0;
	}

	static GameObject One(string path)
	{
		var l = Find(path);
		if (l.Count == 1) return l[0];
		if (l.Count == 0) Console.WriteLine("no active object: " + path);
		else Console.WriteLine("ambiguous " + path + ": " + string.Join(", ", l.Select(PathOf)));
		return null;
	}

	static string PathOf(GameObject g)
	{
		var s = g.name;
		for (var a = g.transform.parent; a != null; a = a.parent) s = a.name + "/" + s;
		return s;
	}

	void Show(string name)
	{
		var roots = name == null
			? EngineHost.SceneObjects.Where(g => g.transform.parent == null && g.activeSelf).ToList()
			: Find(name);
		if (name != null && roots.Count == 0) Console.WriteLine("no active object: " + name);
		var sb = new StringBuilder();
		foreach (var r in roots) Node(r.transform, 0, sb, name != null);
		Console.Write(sb.ToString());
	}

	// Prints an active object with what a player sees of it, then its children; an object that shows nothing (or lies
	// out of sight) and has nothing shown under it is left out. A zero-scaled object is shown as hidden, without its children.
	static bool Node(Transform t, int depth, StringBuilder sb, bool always)
	{
		var g = t.gameObject;
		if (!g.activeSelf) return false;
		var line = new StringBuilder(new string(' ', depth * 2) + g.name);
		bool seen = !OutOfSight(g) && Describe(g, line);
		if (t.localScale.x == 0 || t.localScale.y == 0)
		{
			if (!seen && !always) return false;
			sb.Append(line).Append(" (scale 0)\n");
			return true;
		}
		var kids = new StringBuilder();
		bool any = false;
		for (int i = 0; i < t.childCount; i++) any |= Node(t.GetChild(i), depth + 1, kids, false);
		if (!seen && !any && !always) return false;
		sb.Append(line).Append('\n').Append(kids);
		return true;
	}

	static bool Describe(GameObject g, StringBuilder s)
	{
		int n = s.Length;
		var lb = g.GetComponent<UILabel>();
		if (lb != null && !string.IsNullOrEmpty(lb.text)) s.Append(" \"" + (lb.text ?? "").Replace("\n", "\\n") + "\"" + Col(lb.color));
		var sp = g.GetComponent<UISprite>();
		if (sp != null)
		{
			s.Append(" sprite=" + sp.spriteName + Col(sp.color));
			if (sp.alpha < 1) s.Append(" alpha=" + R(sp.alpha));
			if (sp.fillAmount < 1) s.Append(" fill=" + R(sp.fillAmount));
		}
		var b = g.GetComponent<UIButton>();
		if (b != null) s.Append(b.isEnabled ? " [button]" : " [button off]").Append(string.IsNullOrEmpty(b.normalSprite) ? "" : " " + b.normalSprite);
		var r = g.GetComponent<SpriteRenderer>();
		if (r != null && r.enabled && r.sprite != null) s.Append(" " + r.sprite.name + Col(r.color));
		var piece = g.GetComponent<PazzlePiece>();
		if (piece != null || g.tag == "FRAME" || g.GetComponent<PazzlePallet>() != null)
		{
			var p = g.transform.position;
			s.Append(" at (" + R(p.x) + "," + R(p.y) + ")");
			if (piece != null)
			{
				var e = g.transform.eulerAngles;
				var sc = g.transform.localScale;
				s.Append(" rot=" + R(e.z) + " scale=(" + R(sc.x) + "," + R(sc.y) + ")");
			}
		}
		return s.Length > n;
	}

	static string R(float f) { return Math.Round(f, 2).ToString(CultureInfo.InvariantCulture); }

	static string Col(Color c)
	{
		if (c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1) return "";
		return " #" + H(c.r) + H(c.g) + H(c.b) + (c.a < 1 ? H(c.a) : "");
	}

	static string H(float f) { return ((int)Math.Round(Mathf.Clamp01(f) * 255)).ToString("X2"); }
}
