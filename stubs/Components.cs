// Stand-in for Unity's components: rendering (state only, nothing is drawn), camera and screen, audio
// (what was played is told to the host), the animator with its clips and events, and 2D physics
// (box colliders, triggers, raycasts, bodies). Only the members the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	#region Rendering
	public class Material : Object
	{
		public Color color = Color.white;
		private Dictionary<string, float> floats = new Dictionary<string, float> ();
		private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4> ();

		public Material () { }

		public Material (Material source)
		{
			name = source.name;
			color = source.color;
			floats = new Dictionary<string, float> (source.floats);
			vectors = new Dictionary<string, Vector4> (source.vectors);
		}

		public void SetFloat (string property, float value) => floats [property] = value;
		public float GetFloat (string property) => floats.TryGetValue (property, out float value) ? value : 0f;
		public void SetVector (string property, Vector4 value) => vectors [property] = value;
		public Vector4 GetVector (string property) => vectors.TryGetValue (property, out Vector4 value) ? value : Vector4.zero;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material shared;
		private Material instance;

		public Material sharedMaterial {
			get => instance ?? shared;
			set { shared = value; instance = null; }
		}

		// The renderer's own copy, made on first use.
		public Material material {
			get => instance ??= shared == null ? new Material () : new Material (shared);
			set => instance = value;
		}
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 384f;
		public float aspect = 16f / 9f;
		public static Camera main => Engine.Live<Camera> ().FirstOrDefault (c => c.CompareTag ("MainCamera"));
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		/// <summary>
		/// This stub always reports 1920 by 1080, while Unity reports the display's current mode.
		/// </summary>
		public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}
	#endregion

	#region Audio
	public class AudioClip : Object
	{
		public AudioClip (string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool playOnAwake;
		public bool isPlaying;

		// The host hears each clip played: the source, the clip, and whether it was a one-shot.
		public static event Action<AudioSource, AudioClip, bool> played;

		/// <summary>
		/// This stub never clears isPlaying, unlike Unity, where it turns false when the clip ends.
		/// </summary>
		public void Play ()
		{
			isPlaying = true;
			played?.Invoke (this, clip, false);
		}

		/// <summary>
		/// This stub ignores volumeScale, unlike Unity, which scales the one-shot's loudness by it.
		/// </summary>
		public void PlayOneShot (AudioClip oneShot, float volumeScale = 1f) => played?.Invoke (this, oneShot, true);
	}

	public class AudioLowPassFilter : Behaviour { }
	#endregion

	#region Animation
	public class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public bool isLooping = true;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip;
	}

	public class Animator : Behaviour
	{
		// The clips of the controller, by state name; the host fills them.
		public List<AnimationClip> clips = new List<AnimationClip> ();
		public float speed = 1f;
		public string state { get; private set; }
		private float time;

		// Playing the state it is in already does not restart it.
		public void Play (string stateName)
		{
			if (state != stateName) {
				state = stateName;
				time = 0f;
			}
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo (int layerIndex)
		{
			AnimationClip clip = Clip ();
			return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
		}

		private AnimationClip Clip () => clips.FirstOrDefault (c => c.name == state);

		// Events call their method by name on this GameObject as the clip passes their time.
		internal void Advance (float deltaTime)
		{
			AnimationClip clip = Clip ();
			if (clip == null || speed == 0f || deltaTime <= 0f) {
				return;
			}
			float from = time;
			time += deltaTime * speed;
			Fire (clip, from, time);
			if (time >= clip.length) {
				if (clip.isLooping) {
					time -= clip.length;
					Fire (clip, -1f, time);
				} else {
					time = clip.length;
				}
			}
		}

		private void Fire (AnimationClip clip, float from, float to)
		{
			foreach (AnimationEvent animationEvent in clip.events.Where (e => e.time > from && e.time <= to)) {
				Engine.SendMessage (gameObject, animationEvent.functionName);
			}
		}
	}
	#endregion

	#region Physics
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour
	{
		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D body = t.GetComponent<Rigidbody2D> ();
					if (body != null) {
						return body;
					}
				}
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1f, 1f);
		public Vector2 offset;

		internal Vector2 Centre => (Vector2)transform.position + offset;

		internal bool Overlaps (BoxCollider2D other)
		{
			Vector2 distance = Centre - other.Centre;
			// Sizes and offsets are used here without the transform's scale or rotation, while
			// Unity's box follows both.
			return Math.Abs (distance.x) < (size.x + other.size.x) / 2f && Math.Abs (distance.y) < (size.y + other.size.y) / 2f;
		}

		// Where along the ray (0 to distance) it enters the box, or -1.
		internal float Cross (Vector2 origin, Vector2 direction, float distance)
		{
			float near = 0f, far = distance;
			float[] o = { origin.x, origin.y }, d = { direction.x, direction.y }, c = { Centre.x, Centre.y }, h = { size.x / 2f, size.y / 2f };
			for (int axis = 0; axis < 2; axis++) {
				if (d [axis] == 0f) {
					if (Math.Abs (o [axis] - c [axis]) > h [axis]) {
						return -1f;
					}
					continue;
				}
				float t1 = (c [axis] - h [axis] - o [axis]) / d [axis], t2 = (c [axis] + h [axis] - o [axis]) / d [axis];
				near = Math.Max (near, Math.Min (t1, t2));
				far = Math.Min (far, Math.Max (t1, t2));
			}
			return near <= far ? near : -1f;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;
	}

	public static class Physics2D
	{
		// The nearest box collider on the masked layers that the ray crosses.
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D ();
			Vector2 unit = direction * (1f / direction.magnitude);
			foreach (BoxCollider2D box in Engine.Live<BoxCollider2D> ().Where (b => b.enabled && (layerMask & 1 << b.gameObject.layer) != 0)) {
				float at = box.Cross (origin, unit, distance);
				if (at >= 0f && (hit.collider == null || at < hit.distance)) {
					hit = new RaycastHit2D { collider = box, distance = at };
				}
			}
			return hit;
		}
	}

	public static class LayerMask
	{
		private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Boy" };
		public static int NameToLayer (string layerName) => Array.IndexOf (layers, layerName);
	}
	#endregion
}
