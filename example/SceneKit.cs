// Scene builder helpers: what the engine's scene file would hold, made by code. Objects under parents, components
// with their serialized fields set by reflection, buttons bound to methods, labels and sprites (art is just a name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Kit
{
	const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static Transform T(object o) { return o is GameObject g ? g.transform : ((Component)o).transform; }

	/// <summary>A new object under parent (none: a root) at local (x, y).</summary>
	public static GameObject Go(string name, object parent = null, bool active = true, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = T(parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.transform.localScale = Vector3.one;
		if (!active) go.SetActive(false);
		return go;
	}

	/// <summary>Adds a component and sets fields: Add&lt;X&gt;(go, "field", value, "field2", value2, ...).</summary>
	public static C Add<C>(object on, params object[] kv) where C : Component
	{
		var c = T(on).gameObject.AddComponent<C>();
		Set(c, kv);
		return c;
	}

	public static C Set<C>(C target, params object[] kv)
	{
		for (int i = 0; i < kv.Length; i += 2)
		{
			FieldInfo f = null;
			for (var t = target.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField((string)kv[i], F);
			if (f == null) throw new Exception(target.GetType().Name + " has no field " + kv[i]);
			f.SetValue(target, Conv(kv[i + 1], f.FieldType));
		}
		return target;
	}

	// A GameObject where a component is wanted gives its component, a component where a GameObject is wanted its object;
	// lists become arrays element by element.
	static object Conv(object v, Type t)
	{
		if (v == null || t.IsInstanceOfType(v)) return v;
		if (t.IsArray && v is IEnumerable e)
		{
			var l = new List<object>();
			foreach (var x in e) l.Add(x);
			var a = Array.CreateInstance(t.GetElementType(), l.Count);
			for (int i = 0; i < l.Count; i++) a.SetValue(Conv(l[i], t.GetElementType()), i);
			return a;
		}
		if (t == typeof(GameObject) && v is Component c) return c.gameObject;
		if (typeof(Component).IsAssignableFrom(t) && (v is GameObject || v is Component)) return T(v).GetComponent(t);
		if (t == typeof(LayerMask)) return (LayerMask)(int)v;
		if (t.IsEnum) return Enum.ToObject(t, v);
		return Convert.ChangeType(v, t);
	}

	/// <summary>
	/// Gives every serialized engine or UI reference field still empty a placeholder child named after the field (a clip or sprite
	/// is an asset with that name), and empty arrays and strings as the engine's serializer does.
	/// </summary>
	public static C Fill<C>(C c) where C : Component
	{
		for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (var f in t.GetFields(F))
			{
				if (f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null) continue;
				var ft = f.FieldType;
				if (ft == typeof(string)) f.SetValue(c, "");
				else if (ft == typeof(GameObject)) f.SetValue(c, Go(f.Name, c));
				else if (ft == typeof(Transform)) f.SetValue(c, Go(f.Name, c).transform);
				else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft.Assembly != typeof(AppManager).Assembly)
				{
					var part = Go(f.Name, c).AddComponent(ft);
					if (part is UISprite s) s.spriteName = f.Name;
					f.SetValue(c, part);
				}
				else if (ft == typeof(AudioClip) || ft == typeof(Sprite))
				{
					var a = (UnityEngine.Object)Activator.CreateInstance(ft);
					a.name = f.Name;
					f.SetValue(c, a);
				}
				else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
			}
		return c;
	}

	public static UILabel Label(string name, object parent, string text = "", bool active = true)
	{
		var l = Go(name, parent, active).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	public static UISprite Sprite(string name, object parent, string sprite = null, bool active = true)
	{
		var s = Go(name, parent, active).AddComponent<UISprite>();
		s.spriteName = sprite ?? name;
		return s;
	}

	/// <summary>A button whose onClick runs the given methods in order.</summary>
	public static UIButton Button(string name, object parent, params EventDelegate.Callback[] on)
	{
		var b = Go(name, parent).AddComponent<UIButton>();
		foreach (var cb in on) b.onClick.Add(new EventDelegate(cb));
		return b;
	}

	/// <summary>A button made inactive.</summary>
	public static UIButton Off(UIButton b) { b.gameObject.SetActive(false); return b; }

	/// <summary>n objects named prefix+i under parent.</summary>
	public static GameObject[] Many(int n, string prefix, object parent, bool active = true)
	{
		var a = new GameObject[n];
		for (int i = 0; i < n; i++) a[i] = Go(prefix + i, parent, active);
		return a;
	}

	public static SpriteRenderer Renderer(string name, object parent, float x, float y, Color color)
	{
		var r = Go(name, parent, true, x, y).AddComponent<SpriteRenderer>();
		r.sprite = new Sprite { name = "block" };
		r.color = color;
		return r;
	}
}
