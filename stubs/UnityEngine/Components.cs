// Stand-in for the Unity engine: built-in components (Camera, Animation, Animator, audio, Rigidbody, renderers) and assets.
using System.Collections.Generic;

namespace UnityEngine
{
	// One world unit is 100 pixels, the world origin at the centre of the screen.
	public class Camera : Behaviour
	{
		// The first enabled Camera registered, or null.
		public static Camera main
		{
			get
			{
				foreach (var go in EngineLoop.Objects)
					foreach (var c in go.components)
						if (c is Camera cam && cam.enabled) return cam;
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x * 100 + Screen.width / 2f, p.y * 100 + Screen.height / 2f, p.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3((p.x - Screen.width / 2f) / 100, (p.y - Screen.height / 2f) / 100, p.z); }
	}

	// Legacy animation, judged against Time.time: a clip lasts clipLengths[name] seconds, else 1.
	public class Animation : Behaviour
	{
		public readonly Dictionary<string, float> clipLengths = new Dictionary<string, float>();
		readonly Queue<string> queued = new Queue<string>();
		string current;
		double endTime;

		float Length(string clip) { return clipLengths.TryGetValue(clip, out var l) ? l : 1f; }

		public bool Play(string clip)
		{
			queued.Clear();
			current = clip;
			endTime = EngineLoop.time + Length(clip);
			return true;
		}

		public void PlayQueued(string clip)
		{
			if (Current() == null) Play(clip);
			else queued.Enqueue(clip);
		}

		public void Stop() { queued.Clear(); current = null; }

		public bool isPlaying { get { return Current() != null; } }
		public bool IsPlaying(string clip) { return Current() == clip; }

		// Moves on to the queued clips whose turn has come.
		string Current()
		{
			while (current != null && EngineLoop.time >= endTime)
			{
				if (queued.Count == 0) { current = null; break; }
				current = queued.Dequeue();
				endTime += Length(current);
			}
			return current;
		}
	}

	public struct AnimatorStateInfo
	{
		public int shortNameHash { get; internal set; }
	}

	// A trigger moves the state machine at once into the state of the same name, which lasts about 1 s, then back to idle (0).
	public class Animator : Behaviour
	{
		int stateHash;
		double stateEnd;

		// FNV-1a: the same string always gives the same number.
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) { h ^= c; h *= 16777619; }
			return (int)h;
		}

		public void SetTrigger(int id) { stateHash = id; stateEnd = EngineLoop.time + 1; }
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		// Triggers are consumed as soon as they are set, so there is nothing left to reset.
		public void ResetTrigger(int id) { }
		public void ResetTrigger(string name) { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { shortNameHash = EngineLoop.time < stateEnd ? stateHash : 0 };
		}
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	// Plays from Play() until Stop(), or until the clip's length has passed when it has one and does not loop.
	public class AudioSource : Behaviour
	{
		bool playing;
		double startTime;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public bool mute { get; set; }

		public void Play() { playing = true; startTime = EngineLoop.time; }
		public void Stop() { playing = false; }

		public bool isPlaying
		{
			get { return playing && (loop || clip == null || clip.length <= 0 || EngineLoop.time < startTime + clip.length); }
		}
	}

	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	// Mass 1, gravity -9.81 on y; moved by EngineLoop.Frame while its object is active.
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			bool instant = mode == ForceMode.Impulse || mode == ForceMode.VelocityChange;
			velocity += instant ? force : force * Time.fixedDeltaTime;
		}

		internal void Step(float deltaTime)
		{
			if (useGravity) velocity += new Vector3(0, -9.81f, 0) * deltaTime;
			transform.position += velocity * deltaTime;
		}
	}

	public class Collider : Component { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { return colors.TryGetValue(name, out var c) ? c : Color.white; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
	}

	public class Renderer : Component
	{
		Material[] mats = { new Material() };
		public bool enabled { get; set; } = true;
		public Material[] materials { get { return mats; } set { mats = value; } }
		public Material material { get { return mats[0]; } set { mats[0] = value; } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Sprite : Object { }
}
