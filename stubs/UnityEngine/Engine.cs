// Stand-in for UnityEngine (Unity 4): the player loop. Host is the host program's side (levels,
// prefabs, input, one frame at a time); Time, Screen, Input, Application and Debug are the
// engine's side that the scripts read; coroutines and their yield instructions run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What the host program does that the engine would: the scene, the levels and the frames.</summary>
	public static class Host
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public object wait;
			public float resumeAt;
			public int frame;
			public Coroutine handle = new Coroutine();
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<string> levelNames = new List<string>();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Func<bool>> loading = new List<Func<bool>>();
		static string pendingLevel;
		static AsyncOperation pendingOperation;
		internal static string screenshotPath;

		/// <summary>The asset server's replacement: a folder of this machine holding host/path files.</summary>
		public static string assetRoot = "stubs/cdn";
		/// <summary>The Android activity that UnityPlayer.currentActivity gives.</summary>
		public static AndroidJavaObject activity;
		public static WebCamDevice[] webCamDevices = new WebCamDevice[0];
		public static TextWriter log = Console.Out;
		/// <summary>What the last frame's OnGUI drew, with the enabled GUITextures and GUITexts.</summary>
		public static List<DrawCommand> drawList = new List<DrawCommand>();

		internal static IEnumerable<GameObject> Live()
		{
			return objects.Where(o => o.activeInHierarchy).ToArray();
		}

		public static IEnumerable<GameObject> All()
		{
			return objects.ToArray();
		}

		/// <summary>Levels in build order; the builder makes the scene's objects.</summary>
		public static void RegisterLevel(string name, Action build)
		{
			if (!levels.ContainsKey(name))
				levelNames.Add(name);
			levels[name] = build;
		}

		public static void RegisterPrefab(string name, Func<GameObject> build)
		{
			prefabs[name] = build;
		}

		/// <summary>Empties the scene, the registries, the coroutines, the clock and the input.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects.ToArray())
				Destroy(o);
			levelNames.Clear();
			levels.Clear();
			prefabs.Clear();
			routines.Clear();
			loading.Clear();
			pendingLevel = null;
			screenshotPath = null;
			drawList = new List<DrawCommand>();
			Application.loadedLevelName = "";
			Time.time = 0;
			Time.frameCount = 0;
			Input.Reset();
		}

		static void Destroy(GameObject o)
		{
			foreach (Transform child in o.transform.children.ToArray())
				Destroy(child.gameObject);
			o.destroyed = true;
			foreach (Component c in o.components)
				c.destroyed = true;
			objects.Remove(o);
		}

		internal static AsyncOperation QueueLevel(string name)
		{
			if (!levels.ContainsKey(name))
			{
				Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			pendingLevel = name;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		static void LoadPending()
		{
			if (pendingLevel == null)
				return;
			string name = pendingLevel;
			AsyncOperation operation = pendingOperation;
			pendingLevel = null;
			foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.keep).ToArray())
				Destroy(root);
			levels[name]();
			Application.loadedLevelName = name;
			operation.progress = 1;
			operation.isDone = true;
			int index = levelNames.IndexOf(name);
			foreach (MonoBehaviour behaviour in Behaviours())
				Call(behaviour, "OnLevelWasLoaded", index);
		}

		static MonoBehaviour[] Behaviours()
		{
			return Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
		}

		static bool Runs(MonoBehaviour b)
		{
			return b && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// One frame: a pending level load, downloads and animations advance, Start of new behaviours,
		/// Update, coroutines, LateUpdate, OnGUI with the frame's event, then the frame's end.
		/// </summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			LoadPending();
			foreach (Func<bool> step in loading.ToArray())
				if (step())
					loading.Remove(step);
			foreach (Animation animation in Live().SelectMany(o => o.components.OfType<Animation>()))
				animation.Advance(Time.deltaTime);
			MonoBehaviour[] fresh;
			while ((fresh = Behaviours().Where(b => !b.started && Runs(b)).ToArray()).Length > 0)
				foreach (MonoBehaviour behaviour in fresh)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			Send("Update");
			foreach (Routine routine in routines.ToArray())
			{
				// Only a destroyed owner ends its coroutines in this stub. Unity also stops a
				// behaviour's coroutines when its GameObject is deactivated, but here they keep
				// stepping.
				if (!routine.owner)
					routines.Remove(routine);
				else if (Ready(routine))
					Step(routine);
			}
			Send("LateUpdate");
			GUI.BeginFrame(Input.FrameEvent());
			// OnGUI runs once a frame with the frame's single event in this stub, whereas Unity
			// calls it several times a frame: for layout, for repaint and for each input event.
			Send("OnGUI");
			foreach (GameObject o in Live())
			{
				GUITexture texture = o.guiTexture;
				if (texture && texture.enabled)
					GUI.Draw("GUITexture", texture.ScreenRect(), texture.texture ? texture.texture.name : "", o.name);
				GUIText text = o.guiText;
				if (text && text.enabled)
					GUI.Draw("GUIText", new Rect(o.transform.position.x * Screen.width, (1 - o.transform.position.y) * Screen.height, 0, 0), text.text, o.name);
			}
			drawList = GUI.drawn;
			if (screenshotPath != null)
			{
				File.WriteAllLines(screenshotPath, drawList.Select(d => d.ToString()));
				screenshotPath = null;
			}
			Input.EndFrame();
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour behaviour in Behaviours())
				if (behaviour.started && Runs(behaviour))
					Call(behaviour, message);
		}

		/// <summary>
		/// Calls a message on a behaviour if it has it; a method returning IEnumerator starts as a
		/// coroutine. An exception is logged, as the engine's console would, and the frame goes on.
		/// </summary>
		internal static bool Call(MonoBehaviour behaviour, string method, object value = null)
		{
			MethodInfo m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return false;
			ParameterInfo[] parameters = m.GetParameters();
			try
			{
				object[] args = null;
				if (parameters.Length == 1)
					args = new[] { value is IConvertible && parameters[0].ParameterType.IsPrimitive ? Convert.ChangeType(value, parameters[0].ParameterType) : value };
				IEnumerator routine = m.Invoke(behaviour, args) as IEnumerator;
				if (routine != null)
					behaviour.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + behaviour.GetType().Name + "." + method);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Step(routine);
			return routine.handle;
		}

		static bool Ready(Routine routine)
		{
			if (routine.frame >= Time.frameCount)
				return false;
			if (routine.wait is WaitForSeconds)
				return Time.time >= routine.resumeAt;
			if (routine.wait is WWW)
				return ((WWW)routine.wait).isDone;
			if (routine.wait is AsyncOperation)
				return ((AsyncOperation)routine.wait).isDone;
			if (routine.wait is Coroutine)
				return ((Coroutine)routine.wait).done;
			return true;
		}

		static void Step(Routine routine)
		{
			routine.frame = Time.frameCount;
			bool more;
			try
			{
				more = routine.body.MoveNext();
			}
			catch (Exception e)
			{
				Debug.Log(e.GetType().Name + ": " + e.Message + " in a coroutine of " + routine.owner.GetType().Name);
				more = false;
			}
			if (!more)
			{
				routine.handle.done = true;
				routines.Remove(routine);
				return;
			}
			routine.wait = routine.body.Current;
			if (routine.wait is WaitForSeconds)
				routine.resumeAt = Time.time + ((WaitForSeconds)routine.wait).seconds;
		}

		/// <summary>Mouse button state for the next frame; the position has its origin at the bottom left.</summary>
		public static void SetMouse(int button, Vector2 position, bool pressed)
		{
			Input.Press(button, position, pressed);
		}

		/// <summary>The next frame's touches; touch 0 also drives mouse button 0, as on a phone.</summary>
		public static void SetTouches(Touch[] touches)
		{
			Input.frameTouches = touches;
			foreach (Touch touch in touches.Where(t => t.fingerId == 0))
				Input.Press(0, touch.position, touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled);
		}

		public static void SetWheel(float delta)
		{
			Input.wheel = delta;
		}

		public static void PressKey(KeyCode key)
		{
			Input.keys.Add(key);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// A fixed step the host may set, so Time.time grows by exactly this much each frame; in
		/// Unity deltaTime is read-only and measures the real frame time.
		/// </summary>
		public static float deltaTime { get; set; } = 1 / 60f;
		public static int frameCount { get; internal set; }
		/// <summary>
		/// Always 1 and cannot be set in this stub, unlike Unity, where timeScale is settable and
		/// slows or stops the game clock.
		/// </summary>
		public static float timeScale { get { return 1; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Settable fixed sizes in this stub; Unity's Screen.width and height are read-only and
		/// report the real display.
		/// </summary>
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		static Vector3 mouse;
		static Vector2 mouseDelta;
		static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		internal static Touch[] frameTouches = new Touch[0];
		internal static float wheel;
		internal static readonly List<KeyCode> keys = new List<KeyCode>();

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }
		public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
		public static int touchCount { get { return frameTouches.Length; } }
		public static Touch GetTouch(int index) { return frameTouches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		public static float GetAxis(string axisName)
		{
			// Any axis but the scroll wheel reads 0 in this stub, unlike Unity, which reads each
			// axis set up in its input manager.
			return axisName == "Mouse ScrollWheel" ? wheel : 0;
		}

		internal static void Press(int button, Vector2 position, bool pressed)
		{
			mouseDelta += position - (Vector2)mouse;
			mouse = position;
			down[button] = pressed && !held[button];
			up[button] = !pressed && held[button];
			held[button] = pressed;
		}

		/// <summary>The frame's one GUI event, in GUI coordinates (origin top left).</summary>
		internal static Event FrameEvent()
		{
			EventType type = down.Contains(true) ? EventType.MouseDown : up.Contains(true) ? EventType.MouseUp
				: held.Contains(true) && mouseDelta.magnitude > 0 ? EventType.MouseDrag : EventType.Repaint;
			return new Event { type = type, mousePosition = new Vector2(mouse.x, Screen.height - mouse.y), delta = new Vector2(mouseDelta.x, -mouseDelta.y) };
		}

		internal static void EndFrame()
		{
			System.Array.Clear(down, 0, 3);
			System.Array.Clear(up, 0, 3);
			mouseDelta = Vector2.zero;
			frameTouches = new Touch[0];
			wheel = 0;
			keys.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			System.Array.Clear(held, 0, 3);
			mouse = Vector3.zero;
		}
	}

	public enum RuntimePlatform { Android = 11 }

	public static class Application
	{
		/// <summary>
		/// Always Android in this stub, whatever machine runs it; Unity reports the platform the
		/// player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>The level loads at the start of the next frame.</summary>
		public static void LoadLevel(string name)
		{
			Host.QueueLevel(name);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return Host.QueueLevel(levelName);
		}

		/// <summary>Writes this frame's draw list to the file at the end of the frame.</summary>
		public static void CaptureScreenshot(string filename)
		{
			Host.screenshotPath = filename;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.log.WriteLine(message);
		}
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets()
		{
			// Already finished when returned in this stub; Unity unloads asynchronously, so its
			// operation completes on a later frame.
			return new AsyncOperation { isDone = true, progress = 1 };
		}
	}

	public class YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}
}
