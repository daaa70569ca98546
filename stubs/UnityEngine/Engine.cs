// Stand-in for the Unity engine's player loop, time and coroutines. Engine is stand-in-only: the
// host advances the world frame by frame with Engine.Step and learns of Application.Quit here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		static readonly List<Object> _toDestroy = new List<Object>();

		public static bool QuitRequested { get; internal set; }
		public static event Action FrameStarted;
		public static event Action Resetting;

		// One frame of 1/60 s real time: input, physics, Start and Update, coroutines, animators,
		// LateUpdate, then the destroys of the frame.
		public static void Step()
		{
			// Each Step adds exactly FrameTime whatever the wall clock, so
			// Application.targetFrameRate has no effect on pacing here, while Unity measures the
			// real time that passed between frames.
			Time.Advance(FrameTime);
			Input.BeginFrame();
			if (FrameStarted != null) FrameStarted();
			Physics.Step();
			foreach (Behaviour b in Live()) if (!b._started) { b._started = true; Messages.Send(b, "Start"); }
			Call("Update");
			foreach (Coroutine co in Coroutines.ToArray()) if (co.Ready()) co.Resume();
			Coroutines.RemoveAll(co => co.Done || co.Stopped);
			foreach (Animator a in Live().OfType<Animator>()) a.Advance();
			Call("LateUpdate");
			foreach (Object o in _toDestroy.ToArray()) DestroyNow(o);
			_toDestroy.Clear();
		}

		// Destroys every object at once and starts time and input again.
		public static void Reset()
		{
			foreach (GameObject go in Objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			Objects.Clear();
			Coroutines.Clear();
			_toDestroy.Clear();
			Time.Reset();
			Input.Reset();
			QuitRequested = false;
			if (Resetting != null) Resetting();
		}

		static IEnumerable<Behaviour> Live()
		{
			foreach (GameObject go in Objects.ToArray())
				foreach (Component c in go.Components.ToArray())
				{
					var b = c as Behaviour;
					if (b != null && b._onEnabled && !b._destroyed && go.activeInHierarchy) yield return b;
				}
		}

		static void Call(string message)
		{
			foreach (Behaviour b in Live()) if (b._started && b._onEnabled) Messages.Send(b, message);
		}

		// Awake once, then OnEnable, for a component whose object is active.
		internal static void Wake(Component c)
		{
			var b = c as Behaviour;
			if (b == null || b._destroyed || !c.gameObject.activeInHierarchy) return;
			if (!b._awoken)
			{
				b._awoken = true;
				Messages.Send(b, "Awake");
			}
			if (b.enabled && !b._onEnabled && c.gameObject.activeInHierarchy)
			{
				b._onEnabled = true;
				Messages.Send(b, "OnEnable");
			}
		}

		internal static void Disable(Behaviour b)
		{
			if (!b._onEnabled) return;
			b._onEnabled = false;
			Messages.Send(b, "OnDisable");
		}

		// Called after a change that may have switched an object's activeInHierarchy.
		internal static void Transition(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (now && !was) Activate(go);
			else if (was && !now) Deactivate(go);
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.Components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				Wake(c);
			}
			foreach (Transform child in go.transform)
				if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.Components.ToArray())
			{
				var b = c as Behaviour;
				if (b == null) continue;
				foreach (Coroutine co in Coroutines) if (co.Owner == b) co.Stopped = true;
				Disable(b);
			}
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void QueueDestroy(Object o) { if (!_toDestroy.Contains(o)) _toDestroy.Add(o); }

		internal static void DestroyNow(Object o)
		{
			if (o._destroyed) return;
			var go = o as GameObject;
			if (go == null)
			{
				var c = o as Component;
				if (c == null) { o._destroyed = true; return; }
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				Finish(c);
				c.gameObject.Components.Remove(c);
				return;
			}
			if (go.activeInHierarchy) Deactivate(go);
			if (go.transform.parent != null) go.transform.parent.Children.Remove(go.transform);
			Release(go);
		}

		static void Release(GameObject go)
		{
			foreach (Transform child in go.transform) Release(child.gameObject);
			foreach (Component c in go.Components.ToArray()) Finish(c);
			go._destroyed = true;
			Objects.Remove(go);
		}

		static void Finish(Component c)
		{
			var b = c as Behaviour;
			if (b != null)
			{
				foreach (Coroutine co in Coroutines) if (co.Owner == b) co.Stopped = true;
				Disable(b);
				if (b._awoken) Messages.Send(b, "OnDestroy");
			}
			c._destroyed = true;
		}
	}

	public static class Time
	{
		static double _time, _unscaledTime;
		public static float timeScale = 1f;
		public static float time { get { return (float)_time; } }
		public static float unscaledTime { get { return (float)_unscaledTime; } }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }
		internal static double Precise { get { return _time; } }

		internal static void Advance(float realSeconds)
		{
			frameCount++;
			unscaledDeltaTime = realSeconds;
			deltaTime = realSeconds * timeScale;
			_unscaledTime += realSeconds;
			_time += (double)realSeconds * timeScale;
		}

		internal static void Reset()
		{
			_time = _unscaledTime = 0;
			timeScale = 1f;
			deltaTime = unscaledDeltaTime = 0;
			frameCount = 0;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	// A running coroutine: null resumes next frame, WaitForSeconds after that much scaled time,
	// another Coroutine when that one ends.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour Owner;
		readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();
		internal bool Done, Stopped;
		object _waitFor;
		int _readyFrame;
		double _readyTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			_routines.Push(routine);
		}

		internal bool Ready()
		{
			if (Done || Stopped || Time.frameCount < _readyFrame || Time.Precise < _readyTime) return false;
			var other = _waitFor as Coroutine;
			return other == null || other.Done || other.Stopped;
		}

		internal void Resume()
		{
			while (!Stopped)
			{
				IEnumerator routine = _routines.Peek();
				bool more;
				try { more = routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Done = true; return; }
				if (!more)
				{
					_routines.Pop();
					if (_routines.Count == 0) { Done = true; return; }
					continue;
				}
				object y = routine.Current;
				var nested = y as IEnumerator;
				if (nested != null) { _routines.Push(nested); continue; }
				_waitFor = y;
				_readyFrame = Time.frameCount + 1;
				var wait = y as WaitForSeconds;
				_readyTime = wait != null ? Time.Precise + wait.Seconds : 0;
				var other = y as Coroutine;
				if (other != null && (other.Done || other.Stopped)) continue;
				return;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Out.WriteLine("Exception: " + e); }
	}

	/// <summary>
	/// Only these two keys exist, with the values Unity gives them, while Unity's KeyCode lists
	/// every key.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>();

		/// <summary>
		/// True only in the frame after a PressKey call, since no keyboard is read, unlike Unity,
		/// which reports real key presses.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }

		// Stand-in-only: the key goes down during the next frame.
		public static void PressKey(KeyCode key) { _pressed.Add(key); }

		internal static void BeginFrame()
		{
			_down.Clear();
			_down.UnionWith(_pressed);
			_pressed.Clear();
		}

		internal static void Reset() { _pressed.Clear(); _down.Clear(); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size, while Unity reports the size of the actual window or display.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>
		/// Only logs and sets QuitRequested for the host to act on, while Unity shuts the player
		/// down and ignores the call in the editor.
		/// </summary>
		public static void Quit() { Debug.Log("Application: quit"); Engine.QuitRequested = true; }

		static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		// No renderer: the screenshot is a blank placeholder image.
		public static void CaptureScreenshot(string filename) { System.IO.File.WriteAllBytes(filename, BlankPng); }
	}

	// Kept in a plain text file, key=value a line, so the values survive a restart.
	public static class PlayerPrefs
	{
		static string _path;
		static Dictionary<string, string> _values;

		static Dictionary<string, string> Values()
		{
			// The PLAYERPREFS_FILE environment variable picks the file and, when it changes
			// between calls, the values are reloaded from the new path; Unity has no such switch
			// and uses platform storage such as the registry or a plist.
			string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
			if (string.IsNullOrEmpty(path))
				path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "DefaultCompany", "Game", "prefs");
			if (_values == null || path != _path)
			{
				_path = path;
				_values = new Dictionary<string, string>();
				if (System.IO.File.Exists(path))
					foreach (string line in System.IO.File.ReadAllLines(path))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) _values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
			}
			return _values;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v;
			int i;
			return Values().TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			// Every SetInt rewrites the whole file at once, while Unity keeps changes in memory
			// until PlayerPrefs.Save or the application quits.
			Values()[key] = value.ToString();
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(_path)));
			System.IO.File.WriteAllLines(_path, _values.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
