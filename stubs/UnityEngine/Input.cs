// Stand-in for Unity's Input, Touch, TouchPhase, KeyCode, Time, Screen, Application, RuntimePlatform
// and Debug. Input is fed by the host/tests (SetMouse, Tap, PressKey) and applied at the start of
// the next Engine.Frame. Positions are screen pixels from the bottom left.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27
	}

	public enum TouchPhase
	{
		Began,
		Ended
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		private static Vector3 nextMouse;
		private static bool nextMouseSet, nextHeld, nextDown, held, down;
		private static bool tapPending, tapEnding;
		private static Vector2 tapPosition, tapEndPosition;
		private static List<KeyCode> nextKeys = new List<KeyCode>();
		private static List<KeyCode> keys = new List<KeyCode>();

		public static Vector3 mousePosition { get; private set; }

		public static Touch[] touches { get; private set; } = new Touch[0];

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && held;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}

		/// <summary>
		/// Not Unity's: moves the pointer; pressing (held false to true) makes GetMouseButtonDown(0)
		/// true for the next frame.
		/// </summary>
		public static void SetMouse(Vector3 position, bool held)
		{
			nextMouse = position;
			nextMouseSet = true;
			nextDown |= held && !nextHeld;
			nextHeld = held;
		}

		/// <summary>
		/// Not Unity's: one finger, phase Began during the next frame and Ended during the frame after.
		/// </summary>
		public static void Tap(Vector2 position)
		{
			tapPending = true;
			tapPosition = position;
		}

		/// <summary>
		/// Not Unity's: GetKeyDown(key) is true during the next frame only.
		/// </summary>
		public static void PressKey(KeyCode key)
		{
			nextKeys.Add(key);
		}

		internal static void NextFrame()
		{
			if (nextMouseSet)
			{
				mousePosition = nextMouse;
			}
			held = nextHeld;
			down = nextDown;
			nextMouseSet = nextDown = false;
			keys = nextKeys;
			nextKeys = new List<KeyCode>();
			if (tapEnding)
			{
				touches = new Touch[] { NewTouch(tapEndPosition, TouchPhase.Ended) };
				tapEnding = false;
			}
			else if (tapPending)
			{
				touches = new Touch[] { NewTouch(tapPosition, TouchPhase.Began) };
				mousePosition = tapEndPosition = tapPosition;
				tapPending = false;
				tapEnding = true;
			}
			else
			{
				touches = new Touch[0];
			}
		}

		internal static void Clear()
		{
			nextMouseSet = nextHeld = nextDown = held = down = tapPending = tapEnding = false;
			nextKeys.Clear();
			keys.Clear();
			touches = new Touch[0];
			mousePosition = Vector3.zero;
		}

		private static Touch NewTouch(Vector2 position, TouchPhase phase)
		{
			Touch t = new Touch();
			t.position = position;
			t.phase = phase;
			return t;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Scaled seconds of this frame; during FixedUpdate it is fixedDeltaTime.
		/// </summary>
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; } = 960;
		public static int height { get; } = 640;
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>
		/// Settable (not Unity's) by host/tests.
		/// </summary>
		public static string persistentDataPath { get; set; } = "./save";

		/// <summary>
		/// The scripts are the Android build's.
		/// </summary>
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		/// <summary>
		/// Loads at the end of the current frame (Engine.LoadLevelNow).
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		public static void Quit()
		{
			Engine.quitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
}
