// Stands in for the engine's built-in components: Camera, 2D colliders and Physics2D point queries, SpriteRenderer,
// ParticleSystem, AudioSource, and a small AnimationEvents component for timed animation events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main
		{
			get
			{
				foreach (var go in EngineHost.scene)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
						foreach (var c in go.GetComponents<Camera>()) if (c.enabled) return c;
				return null;
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float s = 2 * orthographicSize / Screen.height;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * s, c.y + (p.y - Screen.height / 2f) * s, c.z + p.z);
		}
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size = new Vector2(1, 1);
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1, float minDepth = float.NegativeInfinity)
		{
			var all = OverlapPointAll(point, layerMask, minDepth);
			return all.Length > 0 ? all[0] : null;
		}

		// Hits nearest the camera (lowest world z) first.
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = -1, float minDepth = float.NegativeInfinity)
		{
			var hits = new List<KeyValuePair<float, Collider2D>>();
			foreach (var go in EngineHost.scene)
			{
				if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
				float z = go.transform.position.z;
				Vector3 s = go.transform.lossyScale;
				if (z < minDepth || s.x == 0 || s.y == 0) continue;
				foreach (var box in go.GetComponents<BoxCollider2D>())
				{
					if (!box.enabled) continue;
					Vector3 p = go.transform.InverseTransformPoint(new Vector3(point.x, point.y, z));
					if (Math.Abs(p.x - box.offset.x) <= box.size.x / 2 && Math.Abs(p.y - box.offset.y) <= box.size.y / 2)
						hits.Add(new KeyValuePair<float, Collider2D>(z, box));
				}
			}
			var sorted = new List<Collider2D>();
			foreach (var h in System.Linq.Enumerable.OrderBy(hits, h => h.Key)) sorted.Add(h.Value);
			return sorted.ToArray();
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool enabled = true;
	}

	public class ParticleSystem : Component
	{
		public int maxParticles = 1000;
		/// <summary>
		/// Emit does nothing here, while the engine spawns count particles.
		/// </summary>
		public void Emit(int count) { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public void Play() { PlayOneShot(clip); }
		/// <summary>
		/// Nothing is heard: the clip's name is printed instead, and a muted source prints nothing.
		/// </summary>
		public void PlayOneShot(AudioClip c) { if (!mute && c != null) Console.WriteLine("Sound: " + c.name); }
	}

	// Plays a fixed list of animation events: each named method is sent to the object `time` seconds after it is enabled.
	public class AnimationEvents : MonoBehaviour
	{
		List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
		public void Add(float time, string method) { events.Add(new KeyValuePair<float, string>(time, method)); }
		void OnEnable()
		{
			foreach (var e in events) EngineHost.AddTimer(this, e.Key, () => gameObject.SendMessage(e.Value));
		}
		void OnDisable() { EngineHost.timers.RemoveAll(t => ReferenceEquals(t.owner, this)); }
	}
}
