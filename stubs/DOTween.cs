// Stands in for DOTween (namespace DG.Tweening), the tween library: only the members the game's scripts call.
// Tweens run for real, advanced once a frame by Time.deltaTime from the engine stand-in's EngineHost.TweenUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<T>();
	public delegate void DOSetter<T>(T value);
	public enum Ease { Linear, OutQuad, OutSine, InBack, OutBack, InOutBack }
	public enum LoopType { Restart, Yoyo }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Full3D }
	public enum RotateMode { Fast, WorldAxisAdd, LocalAxisAdd }

	public abstract class Tween
	{
		internal object id, target;
		internal float delay, duration, elapsed, at;
		internal int loops = 1, done;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onStart, onComplete, onStepComplete;
		internal bool started, complete, killed, isFrom, playing = true;
		internal float Full { get { return delay + duration * Math.Max(loops, 1); } }
		internal bool Dead { get { return target is UnityEngine.Object o && o == null; } }

		// Moves to time t (delay included): start, loops, step/complete callbacks.
		internal void Goto(float t)
		{
			elapsed = t;
			if (complete || t < delay || Dead) return;
			if (!started) { started = true; Startup(); if (onStart != null) onStart(); }
			float local = t - delay;
			bool end = duration <= 0 || loops >= 0 && local >= duration * loops;
			int k = end ? Math.Max(loops, 1) - 1 : (int)(local / duration);
			float frac = end ? 1 : local / duration - k;
			int fin = end ? k + 1 : k;
			if (fin > done)
			{
				Render(done, 1);
				done = fin;
				if (onStepComplete != null) onStepComplete();
				if (end) { complete = true; if (onComplete != null) onComplete(); return; }
				Rewind();
			}
			Render(k, frac);
		}
		void Render(int k, float frac) { Apply(loopType == LoopType.Yoyo && k % 2 == 1 ? 1 - frac : frac); }
		internal void Reset() { Rewind(); done = 0; complete = false; elapsed = 0; }
		internal abstract void Startup();
		internal abstract void Apply(float p);
		internal abstract void Rewind();

		public void Play() { if (!killed) playing = true; }
		internal void Complete() { if (!killed && loops >= 0) Goto(float.MaxValue); }
		public void Kill(bool complete = false) { if (complete) Complete(); killed = true; }
	}

	public class Tweener : Tween
	{
		internal Action startup;
		internal Action<float> apply;
		internal override void Startup() { startup(); }
		internal override void Apply(float p) { apply(DOTween.EaseValue(ease, p)); }
		internal override void Rewind() { if (started && !Dead) Apply(0); }
	}

	public sealed class Sequence : Tween
	{
		readonly List<Tween> items = new List<Tween>();
		float lastAt;
		public Sequence Append(Tween t) { return Add(t, duration); }
		public Sequence Join(Tween t) { return Add(t, lastAt); }
		Sequence Add(Tween t, float time)
		{
			DOTween.all.Remove(t);
			t.at = lastAt = time;
			items.Add(t);
			duration = Math.Max(duration, time + t.Full);
			return this;
		}
		internal override void Startup() { }
		/// <summary>
		/// The Sequence's own ease is not used here, unlike DOTween, where SetEase on a Sequence
		/// eases the whole Sequence's time.
		/// </summary>
		internal override void Apply(float p)
		{
			float pos = p >= 1 ? float.MaxValue : p * duration;
			foreach (var t in items) if (pos >= t.at) t.Goto(pos - t.at);
		}
		internal override void Rewind() { for (int i = items.Count - 1; i >= 0; i--) items[i].Reset(); }
	}

	public static class DOTween
	{
		internal static readonly List<Tween> all = new List<Tween>();
		static DOTween() { EngineHost.TweenUpdate += Step; }

		static void Step()
		{
			foreach (var t in all.ToArray())
				if (!t.killed && t.playing && !t.Dead) t.Goto(t.elapsed + Time.deltaTime);
			all.RemoveAll(t => t.killed || t.complete || t.Dead);
		}

		internal static Tweener Make<T>(object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp)
		{
			var tw = new Tweener { target = target, duration = duration };
			T from = default(T), to = end;
			// With From the swap happens at startup, once any delay has passed, so the target
			// keeps its value until then; DOTween instead sends the target to the From value as
			// soon as From is called.
			tw.startup = () => { from = get(); if (tw.isFrom) { T f = to; to = from; from = f; } };
			tw.apply = p => set(lerp(from, to, p));
			all.Add(tw);
			return tw;
		}
		internal static float F(float a, float b, float p) { return a + (b - a) * p; }
		internal static Vector3 V(Vector3 a, Vector3 b, float p) { return a + (b - a) * p; }

		internal static float EaseValue(Ease e, float p)
		{
			const float s = 1.70158f, s2 = s * 1.525f;
			switch (e)
			{
				case Ease.Linear: return p;
				case Ease.OutSine: return (float)Math.Sin(p * Math.PI / 2);
				case Ease.InBack: return p * p * ((s + 1) * p - s);
				case Ease.OutBack: p -= 1; return p * p * ((s + 1) * p + s) + 1;
				case Ease.InOutBack:
					p *= 2;
					if (p < 1) return 0.5f * p * p * ((s2 + 1) * p - s2);
					p -= 2; return 0.5f * (p * p * ((s2 + 1) * p + s2) + 2);
				default: return p * (2 - p); // OutQuad, the default ease
			}
		}

		public static Sequence Sequence() { var s = new Sequence(); all.Add(s); return s; }
		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{ return Make(null, getter, setter, endValue, duration, F); }
		// The text shows the end value's first characters, more as the tween goes on.
		public static Tweener To(DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration)
		{ return Make(null, getter, setter, endValue, duration, (a, b, p) => b.Substring(0, Math.Max(0, Math.Min(b.Length, (int)(b.Length * p))))); }
		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{ return Make(null, () => getter().a, a => { Color c = getter(); c.a = a; setter(c); }, endValue, duration, F); }

		static List<Tween> Find(object o) { return all.FindAll(t => !t.killed && !t.complete && (Equals(t.id, o) || Equals(t.target, o))); }
		public static bool IsTweening(object targetOrId) { return Find(targetOrId).Count > 0; }
		public static void Kill(object targetOrId, bool complete = false) { foreach (var t in Find(targetOrId)) t.Kill(complete); }
		public static void Complete(object targetOrId) { foreach (var t in Find(targetOrId)) t.Complete(); }
		public static void Pause(object targetOrId) { foreach (var t in Find(targetOrId)) t.Pause(); }
	}

	// Extensions, as in DOTween, so a tween not made yet (null) is passed over rather than throwing.
	public static class TweenExtensions
	{
		public static void Pause(this Tween t) { if (t != null) t.playing = false; }
		public static void Restart(this Tween t) { if (t != null && !t.killed) { t.Reset(); t.playing = true; } }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
		// Plays from the given value to the one the target has when the tween starts.
		public static T From<T>(this T t) where T : Tweener { t.isFrom = true; return t; }
	}

	public static class ShortcutExtensions
	{
		static Tweener F(Transform t, DOGetter<float> get, DOSetter<float> set, float end, float duration) { return DOTween.Make(t, get, set, end, duration, DOTween.F); }
		static Tweener V(Transform t, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration) { return DOTween.Make(t, get, set, end, duration, DOTween.V); }

		public static Tweener DOScale(this Transform t, float end, float duration) { return t.DOScale(new Vector3(end, end, end), duration); }
		public static Tweener DOScale(this Transform t, Vector3 end, float duration) { return V(t, () => t.localScale, v => t.localScale = v, end, duration); }
		public static Tweener DOScaleX(this Transform t, float end, float duration) { return F(t, () => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z), end, duration); }
		public static Tweener DOScaleY(this Transform t, float end, float duration) { return F(t, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), end, duration); }
		public static Tweener DOMove(this Transform t, Vector3 end, float duration) { return V(t, () => t.position, v => t.position = v, end, duration); }
		public static Tweener DOMoveX(this Transform t, float end, float duration) { return F(t, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), end, duration); }
		public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) { return V(t, () => t.localPosition, v => t.localPosition = v, end, duration); }
		public static Tweener DOLocalMoveX(this Transform t, float end, float duration) { return F(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), end, duration); }
		public static Tweener DOLocalMoveY(this Transform t, float end, float duration) { return F(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), end, duration); }

		// Fast turns each angle the short way to the end angles; the Add modes turn by the given angles.
		static Tweener Rotate(Transform t, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration, RotateMode mode)
		{
			// Both Add modes add the angles to the Euler angles alike, whereas DOTween turns about
			// world axes for WorldAxisAdd and local axes for LocalAxisAdd.
			return DOTween.Make(t, get, set, end, duration, (a, b, p) => a + (mode == RotateMode.Fast ? new Vector3(Short(b.x - a.x), Short(b.y - a.y), Short(b.z - a.z)) : b) * p);
		}
		static float Short(float d) { return ((d % 360 + 540) % 360) - 180; }
		public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) { return Rotate(t, () => t.eulerAngles, v => t.eulerAngles = v, end, duration, mode); }
		public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) { return Rotate(t, () => t.localEulerAngles, v => t.localEulerAngles = v, end, duration, mode); }

		// numJumps hops of jumpPower height on the way from the local position to the end.
		public static Tweener DOLocalJump(this Transform t, Vector3 end, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			// snapping is ignored, unlike DOTween, which rounds the values to whole numbers when
			// it is true; DOTween's DOLocalJump also returns a Sequence rather than a Tweener.
			Vector3 start = Vector3.zero;
			return F(t, () => { start = t.localPosition; return 0; }, p =>
			{
				float g = p * numJumps - (float)Math.Floor(p * numJumps);
				Vector3 v = DOTween.V(start, end, p);
				v.y += jumpPower * 4 * g * (1 - g);
				t.localPosition = v;
			}, 1, duration);
		}

		// Moves the position through the points at an even speed (both path types go straight between points).
		public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
		{
			var pts = new List<Vector3>();
			return F(t, () => { pts.Clear(); pts.Add(t.position); pts.AddRange(path); return 0; }, p =>
			{
				float total = 0;
				for (int i = 1; i < pts.Count; i++) total += Vector3.Distance(pts[i - 1], pts[i]);
				float d = p * total;
				for (int i = 1; i < pts.Count; i++)
				{
					float l = Vector3.Distance(pts[i - 1], pts[i]);
					if (d <= l || i == pts.Count - 1) { t.position = DOTween.V(pts[i - 1], pts[i], l > 0 ? d / l : 1); return; }
					d -= l;
				}
			}, 1, duration);
		}

		public static void DOKill(this Component t, bool complete = false) { DOTween.Kill(t, complete); }

		public static Tweener DOColor(this SpriteRenderer r, Color end, float duration)
		{
			return DOTween.Make(r, () => r.color, c => r.color = c, end, duration,
				(a, b, p) => new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p));
		}
	}
}
