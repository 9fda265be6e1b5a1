// The host's command reader: it starts the player at a level, runs frames with the input that the
// commands give, sends messages as the activity does, and prints the scene (`show`) and the GUI (`gui`).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Example
{
	/// <summary>
	/// Set by Start and read by the phone command, so phone changes the same Activity that Host
	/// holds; until the first start it is null and phone throws.
	/// </summary>
	static Activity activity;
	/// <summary>
	/// Touches queued by touch commands; the next frame hands them all to Host at once and then
	/// empties the list, so several touch lines before one frame make one multi-touch frame.
	/// </summary>
	static readonly List<Touch> touches = new List<Touch>();
	/// <summary>
	/// Every non-constant static field of the scripts' assembly with the value it had right after
	/// its class constructor ran; recorded once by the first ResetStatics and reused by every later
	/// start.
	/// </summary>
	static Dictionary<FieldInfo, object> initialStatics;

	/// <summary>
	/// Starts the player afresh at a level: an empty engine, the scripts' static fields as they were
	/// when first loaded, the levels, prefabs, activity and device cameras, then the level's first frame.
	/// </summary>
	public static void Start(string level, TextWriter output)
	{
		// Makes number parsing and printing use a point as the decimal separator, so command
		// numbers and printed positions read the same on every machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host.Reset();
		// Puts the scripts' static fields back, so a second start does not see a selection or
		// other state left by the first.
		ResetStatics();
		Host.log = output;
		Host.assetRoot = FindAssetRoot();
		Host.activity = activity = new Activity();
		// Two device cameras, one facing each way.
		Host.webCamDevices = new[] { new WebCamDevice { name = "back", isFrontFacing = false }, new WebCamDevice { name = "front", isFrontFacing = true } };
		// A 1024x768 screen at 60 frames a second until the screen and dt commands change them;
		// wait divides seconds by this deltaTime.
		Screen.width = 1024;
		Screen.height = 768;
		Time.deltaTime = 1 / 60f;
		// Touches queued before a restart are dropped rather than fed to the new level's first
		// frame.
		touches.Clear();
		// Levels must be registered before the load; the start name also decides whether body
		// scenes get a SceneLoadManager.
		Scenes.Register(level);
		Application.LoadLevel(level);
		// One frame runs at once, so the next command meets the level as it stands after its first
		// frame.
		Frame();
	}

	static void ResetStatics()
	{
		Assembly scripts = typeof(SelectHighlight).Assembly;
		// On the first call every class constructor is run and each static field recorded; nothing
		// is reset then, since the values are already the initial ones.
		if (initialStatics == null)
		{
			initialStatics = new Dictionary<FieldInfo, object>();
			foreach (Type type in scripts.GetTypes())
			{
				// Forces static initializers to run now, so the recorded values are those of a
				// freshly loaded assembly.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				// Constant fields are skipped because their values cannot be set.
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral))
					initialStatics[field] = field.GetValue(null);
			}
			return;
		}
		foreach (KeyValuePair<FieldInfo, object> initial in initialStatics)
		{
			object value = initial.Value;
			// A recorded UnityScript array or script-type object is a shared instance that the run
			// may have changed, so a new blank one of the same type replaces it (true allows a
			// non-public constructor); any other value, such as a number, a string or an engine
			// object, is put back as recorded.
			if (value is UnityScript.Lang.Array || (value != null && value.GetType().Assembly == scripts))
				value = Activator.CreateInstance(value.GetType(), true);
			initial.Key.SetValue(null, value);
		}
	}

	static string FindAssetRoot()
	{
		// Walks up from the working directory, then from the program's directory, to the first
		// folder holding stubs/cdn; started from root/bin/Debug it tries bin/Debug, then bin, then
		// root.
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				if (Directory.Exists(Path.Combine(dir.FullName, "stubs", "cdn")))
					return Path.Combine(dir.FullName, "stubs", "cdn");
		// With no such folder found, the relative path is used, resolved against the working
		// directory.
		return "stubs/cdn";
	}

	static void Frame()
	{
		// SetTouches is called only when touches were queued; clearing afterwards makes each touch
		// line count for one frame.
		if (touches.Count > 0)
			Host.SetTouches(touches.ToArray());
		touches.Clear();
		Host.Frame();
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Frame();
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>A screen point given with its origin at the top left, as the engine's input has it (bottom left).</summary>
	static Vector2 Point(string x, string y)
	{
		// Flips y; on the 768-high screen, a command point (100, 50) becomes (100, 718).
		return new Vector2(Number(x), Screen.height - Number(y));
	}

	static void Mouse(int button, Vector2 position, bool pressed)
	{
		// Every mouse change gets its own frame, so click runs two frames, pressed and then
		// released.
		Host.SetMouse(button, position, pressed);
		Frame();
	}

	public static void Run(TextReader input)
	{
		string line;
		// Stops at the end of input or when Execute returns false on quit.
		while ((line = input.ReadLine()) != null && Execute(line))
		{
		}
	}

	/// <summary>Runs one command line; false on quit.</summary>
	public static bool Execute(string line)
	{
		// Drops anything after # along with surrounding spaces; a blank or comment-only line does
		// nothing and reading goes on.
		line = line.Split('#')[0].Trim();
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return true;
		switch (w[0])
		{
			case "quit": return false;
			// Restarts with the current log writer, so output keeps going to the same place.
			case "start": Start(w[1], Host.log); break;
			// The cast truncates, so 800.9 becomes 800.
			case "screen": Screen.width = (int)Number(w[1]); Screen.height = (int)Number(w[2]); break;
			// Only the exact text 1 turns phone on; any other value turns it off.
			case "phone": activity.phone = w[1] == "1"; break;
			case "dt": Time.deltaTime = Number(w[1]); break;
			case "load": Application.LoadLevel(w[1]); break;
			case "frames": Frames((int)Number(w[1])); break;
			// Rounds up to whole frames; at 1/60 s a frame, wait 0.51 gives 30.6 and so runs 31
			// frames.
			case "wait": Frames((int)Math.Ceiling(Number(w[1]) / Time.deltaTime)); break;
			// Presses and releases the left button at one point.
			case "click": Mouse(0, Point(w[1], w[2]), true); Mouse(0, Point(w[1], w[2]), false); break;
			// down and drag do the same: the left button held at the point for one frame.
			case "down":
			case "drag": Mouse(0, Point(w[1], w[2]), true); break;
			case "up": Mouse(0, Point(w[1], w[2]), false); break;
			case "mdrag":
				// Moves by an offset from the current mouse position with button 2, over three
				// frames: pressed at the start, held at the end, released there; dy is negated as
				// in Point, so a positive dy moves down the screen.
				Vector2 from = Input.mousePosition, to = from + new Vector2(Number(w[1]), -Number(w[2]));
				Mouse(2, from, true);
				Mouse(2, to, true);
				Mouse(2, to, false);
				break;
			case "wheel": Host.SetWheel(Number(w[1])); Frame(); break;
			case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Frame(); break;
			case "touch":
				// Queued for the next frame; the phase must name a TouchPhase member or Enum.Parse
				// throws, and the optional delta has its y negated like positions.
				touches.Add(new Touch {
					fingerId = (int)Number(w[1]), phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), w[2]), position = Point(w[3], w[4]),
					deltaPosition = w.Length > 6 ? new Vector2(Number(w[5]), -Number(w[6])) : Vector2.zero });
				break;
			case "send":
				GameObject target = GameObject.Find(w[1]);
				// Every word after the method name is joined back into one string argument; with
				// none, null is passed.
				if (target)
					target.SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
				else
					Host.log.WriteLine("no active object " + w[1]);
				break;
			case "show": Show(); break;
			case "gui":
				foreach (DrawCommand drawn in Host.drawList)
					Host.log.WriteLine(drawn);
				break;
			default: Host.log.WriteLine("unknown command: " + line); break;
		}
		return true;
	}

	static string Names(IEnumerable<GameObject> objects)
	{
		// A null list prints none; a null or destroyed element prints null, since Object's bool
		// conversion treats destroyed as null.
		return objects == null ? "none" : "[" + string.Join(", ", objects.Select(o => o ? o.name : "null")) + "]";
	}

	static string PathOf(GameObject o)
	{
		// Recurses to the root, so Arm_bones* in the skeletal scene prints
		// Skeletal_system/Arm_bones*.
		return o.transform.parent == null ? o.name : PathOf(o.transform.parent.gameObject) + "/" + o.name;
	}

	/// <summary>Where a part's collider centre is on screen (origin top left), as the main camera sees it.</summary>
	public static string ScreenPoint(GameObject part)
	{
		// Needs an active MainCamera and a collider on the part, or this throws.
		GameObject main = GameObject.Find("MainCamera");
		Vector3 point = main.camera.WorldToScreenPoint(part.collider.bounds.center);
		// Turns y back to a top-left origin and rounds both values, so the printed pair can be
		// given straight to click.
		return Math.Round(point.x) + " " + Math.Round(Screen.height - point.y);
	}

	public static string ScreenPoint(string name)
	{
		// A name with no active object gives null, and the overload above then throws.
		return ScreenPoint(GameObject.Find(name));
	}

	static void Show()
	{
		TextWriter o = Host.log;
		o.WriteLine("level " + Application.loadedLevelName);
		o.WriteLine("selection: \"" + APButtons.selectedObject + "\" selectedTree=" + Names(APButtons.selectedTree) +
			" SelectedObject=" + (SelectHighlight.SelectedObject ? SelectHighlight.SelectedObject.name : "none") +
			" SelectedObjects=" + Names(SelectHighlight.SelectedObjects) + " isIsolating=" + SelectHighlight.isIsolating + " undo=" + SelectHighlight.undoStack.length);
		o.WriteLine("LoadingText: " + LoadingImageAnimated.LoadingText);
		o.WriteLine("GlobalVars: currentScene=\"" + GlobalVars.currentScene + "\" nextSceneToLoad=\"" + GlobalVars.nextSceneToLoad +
			"\" cachedPath=\"" + GlobalVars.cachedPath + "\" cachedBundle=" + (GlobalVars.cachedBundle != null ? "set" : "none") +
			" externalSearchAssetRequest=\"" + GlobalVars.externalSearchAssetRequest + "\"");
		// One line for each object that Host.All yields: its path, whether it is active, its
		// layer, its behaviours (disabled ones marked :off), its renderer materials, its collider
		// and its world transform.
		foreach (GameObject go in Host.All())
		{
			string line = PathOf(go) + (go.activeInHierarchy ? " active" : " inactive") + " layer=" + go.layer;
			Behaviour[] behaviours = go.GetComponents<Behaviour>();
			line += " [" + string.Join(", ", behaviours.Select(b => b.GetType().Name + (b.enabled ? "" : ":off"))) + "]";
			if (go.renderer)
				line += " renderer=" + (go.renderer.enabled ? "on " : "off ") + string.Join(",", go.renderer.materials.Select(m => m ? m.name : "null"));
			if (go.collider)
				line += " collider=" + (go.collider.enabled ? "on" : "off");
			line += " pos=" + go.transform.position + " rot=" + go.transform.rotation + " scale=" + go.transform.lossyScale;
			// Screen points are printed only while a MainCamera is active, since ScreenPoint needs
			// one.
			if (go.collider && GameObject.Find("MainCamera"))
				line += " screen=" + ScreenPoint(go);
			o.WriteLine(line);
		}
	}
}
