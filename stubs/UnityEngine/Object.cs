// Stands in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// coroutines and the inspector attributes. Lifecycle (Awake/OnEnable/Start/...) is driven by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI { internal static class Namespace { } }

namespace UnityEngine
{
	public class Object
	{
		string m_Name;
		internal bool m_Destroyed;
		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.m_Destroyed, bn = b is null || b.m_Destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.m_Destroyed; }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && this == null; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { EngineHost.Destroy(obj); }

		public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in EngineHost.scene)
				if (go.activeInHierarchy) { var c = go.GetComponent(type); if (c != null) return c; }
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Comps = new List<Component>();
		internal bool m_Active = true, m_Prefab;
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			m_Comps.Add(transform);
			EngineHost.scene.Add(this);
		}

		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return m_Active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			m_Active = value;
			EngineHost.Sync(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			m_Comps.Add(c);
			if (c is MonoBehaviour mb) EngineHost.Sync(mb);
			return c;
		}
		public T GetComponent<T>() { foreach (var c in m_Comps) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (var c in m_Comps) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in m_Comps) if (c is T t) l.Add(t); return l.ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(l, includeInactive);
			return l.ToArray();
		}
		void Collect<T>(List<T> l, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (var c in m_Comps) if (c is T t) l.Add(t);
			foreach (var ch in transform.m_Children) ch.gameObject.Collect(l, includeInactive);
		}
		public T GetComponentInParent<T>()
		{
			// Parents on inactive GameObjects are searched too, while Unity's GetComponentInParent
			// skips components on inactive objects unless asked to include them.
			for (var t = transform; !(t is null); t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (var c in m_Comps.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed) EngineHost.Call(mb, methodName, value == null ? null : new[] { value });
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that no object carries gives null here, while Unity throws for a tag that is
			// not defined in its tag list.
			foreach (var go in EngineHost.scene) if (go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } internal set { m_GameObject = value; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour mb) EngineHost.Sync(mb); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_On;


		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			var r = EngineHost.Call(this, methodName, null) as IEnumerator;
			return r == null ? null : EngineHost.StartRoutine(this, r);
		}

		public void Invoke(string methodName, float time) { EngineHost.AddTimer(this, time, () => EngineHost.Call(this, methodName, null)); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done, endOfFrame;
		internal float until = -1;
		internal int frame;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
