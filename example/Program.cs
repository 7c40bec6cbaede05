// Unity's part, as a console program: boots the game on a device (960x640, or the screen given as
// WIDTHxHEIGHT), builds each scene the scripts load, runs the frames and passes typed input on. One
// command a line; see README.md.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Runs the console loop. The screen size is set before any scene is built, and the scenes are
	/// registered before "PreLoad" is loaded by name.
	/// </summary>
	public static void Main(string[] args)
	{
		Host.Reset();
		if (args.Length > 0)
		{
			// "1024x768" splits into "1024" and "768". A malformed size throws here, outside the
			// loop's catch, and ends the program.
			string[] size = args[0].Split('x');
			Screen.width = int.Parse(size[0]); Screen.height = int.Parse(size[1]);
		}
		Scenes.RegisterAll();
		Host.LoadLevel("PreLoad");
		// One frame lets the preload scene's scripts act before the first scene name is printed.
		Host.RunFrames(1);
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			// Kept so that a scene change the command causes is reported, even when the command
			// then throws.
			string level = Application.loadedLevelName;
			// Runs of spaces collapse, so a blank line gives an empty array, which Run ignores.
			try { Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
			if (Application.loadedLevelName != level) Console.WriteLine("Scene: " + Application.loadedLevelName);
		}
	}

	/// <summary>
	/// Uses the invariant culture, so "0.5" parses with a dot whatever the machine's locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Run(string[] w)
	{
		if (w.Length == 0) return;
		switch (w[0])
		{
			// A missing or unparsable argument throws here, and Main prints it as an error.
			case "frames": Host.RunFrames(int.Parse(w[1])); return;
			case "tap": Host.Tap(F(w[1]), F(w[2])); return;
			case "key": Host.Key(w[1]); return;
			case "axis": Host.Axis(w[1], F(w[2])); return;
			case "stick": foreach (Joystick j in Host.All<Joystick>()) j.position = new Vector2(F(w[1]), F(w[2])); return;
			case "tilt": Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); return;
			case "touch": Host.Touch(TouchPhase.Ended); return;
			// A drag on a slider: its value, before EZGUI sends the slider's method.
			case "slide": GameObject.Find(string.Join(" ", w.Skip(1).Take(w.Length - 2))).GetComponent<UISlider>().Value = F(w[w.Length - 1]); return;
			case "scene":
				Console.WriteLine("Scene: " + Application.loadedLevelName);
				Console.WriteLine(string.Join(", ", Host.Scene().Where(g => g.active).Select(g => g.name)));
				return;
			case "show": Show(GameObject.Find(string.Join(" ", w.Skip(1)))); return;
		}
		// OBJECT METHOD [ARG]: the object's name may hold spaces.
		for (int k = w.Length - 1; k >= 1; k--)
		{
			// Tries the longest name first and keeps at least one word for the method. For "a b
			// c", object "a b" gets method c; failing that, "a" gets method b with argument "c".
			// Words after the argument are dropped.
			GameObject go = Find(w, k);
			if (go == null) continue;
			object arg = null;
			if (k + 1 < w.Length)
			{
				int i; float f;
				// An int is tried before a float, so "3" goes as an int, "0.5" as a float and
				// anything else as a string.
				if (int.TryParse(w[k + 1], out i)) arg = i;
				else if (float.TryParse(w[k + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out f)) arg = f;
				else arg = w[k + 1];
			}
			go.SendMessage(w[k], arg);
			return;
		}
		Console.WriteLine("no active object or command: " + string.Join(" ", w));
	}

	static GameObject Find(string[] w, int count) { return GameObject.Find(string.Join(" ", w.Take(count))); }

	// Every component of the object with its fields, private ones too.
	static void Show(GameObject go)
	{
		if (go == null) { Console.WriteLine("no such active object"); return; }
		Console.WriteLine(go.name + " at " + go.transform.position + " rotation " + go.transform.rotation);
		foreach (Component c in go.GetComponentsInChildren(typeof(Component)).Where(c => c.gameObject == go))
		{
			Console.WriteLine("  " + c.GetType().Name);
			// Walks the base classes up to, but not including, MonoBehaviour or Component.
			// DeclaredOnly lists each field once, under the class that declares it.
			for (System.Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					Console.WriteLine("    " + f.Name + " = " + Text(f.GetValue(c)));
		}
	}

	static string Text(object v)
	{
		// Engine objects print by name, or "null" when their bool test fails.
		if (v is UnityEngine.Object) return (UnityEngine.Object)v ? ((UnityEngine.Object)v).name : "null";
		// Strings are checked before IEnumerable, which they implement, so they print quoted
		// rather than as characters.
		if (v is string) return "\"" + v + "\"";
		// Classes from the game's own assembly print field by field, recursively. Collections fall
		// through to the list form.
		if (v != null && v.GetType().IsClass && v.GetType().Assembly == typeof(PreLoad).Assembly && !(v is IEnumerable))
			return "{" + string.Join(", ", v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Select(f => f.Name + " = " + Text(f.GetValue(v)))) + "}";
		if (v is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Select(Text)) + "]";
		return v == null ? "null" : Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}
