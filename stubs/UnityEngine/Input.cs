// Stand-in for the Unity engine: Input (touches, mouse, keys), fed by the host one frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		sealed class FrameInput
		{
			public readonly List<Touch> touches = new List<Touch>();
			public readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
			public bool mouseDown, mouseUp;
		}

		static readonly List<FrameInput> pending = new List<FrameInput>();
		static FrameInput current = new FrameInput();
		static Touch[] currentTouches = new Touch[0];

		// Host: the next frame has a touch Began at the position (mouse button 0 down), the frame after it Ended.
		public static void Tap(Vector2 screenPosition)
		{
			var down = Upcoming(0);
			int finger = down.touches.Count;
			down.touches.Add(new Touch { fingerId = finger, position = screenPosition, phase = TouchPhase.Began });
			down.mouseDown = true;
			var up = Upcoming(1);
			up.touches.Add(new Touch { fingerId = finger, position = screenPosition, phase = TouchPhase.Ended });
			up.mouseUp = true;
		}

		// Host: GetKeyDown(key) and GetKeyUp(key) are true during the next frame only.
		public static void PressKey(KeyCode key) { Upcoming(0).keys.Add(key); }

		static FrameInput Upcoming(int index)
		{
			while (pending.Count <= index) pending.Add(new FrameInput());
			return pending[index];
		}

		// Called by EngineLoop.Frame: the next queued input becomes current.
		internal static void NextFrame()
		{
			current = pending.Count > 0 ? pending[0] : new FrameInput();
			if (pending.Count > 0) pending.RemoveAt(0);
			currentTouches = current.touches.ToArray();
			if (currentTouches.Length > 0) mousePosition = currentTouches[currentTouches.Length - 1].position;
		}

		internal static void Clear()
		{
			pending.Clear();
			current = new FrameInput();
			currentTouches = new Touch[0];
			mousePosition = Vector3.zero;
		}

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return currentTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
		public static Touch GetTouch(int index) { return currentTouches[index]; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && current.mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && current.mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return current.keys.Contains(key) || (key == KeyCode.Mouse0 && current.mouseDown); }
		public static bool GetKeyUp(KeyCode key) { return current.keys.Contains(key) || (key == KeyCode.Mouse0 && current.mouseUp); }
	}
}
