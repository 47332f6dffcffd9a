// The start: boots the managers, loads the Room (or the scene named as first argument), then runs
// the typed commands, one a line, printing the logs and errors as they come.
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 30f;

	public static void Main(string[] args)
	{
		Scenes.Start(Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs", args.Length > 0 ? args[0] : "Room");
		string line;
		while ((line = Console.ReadLine()) != null && Run(line.Trim())) { }
		Engine.Quit();
	}

	/// <summary>Runs one command; false for quit.</summary>
	public static bool Run(string line)
	{
		// Words are split at spaces; "double quotes" keep a name with spaces in one word.
		string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
		if (words.Length == 0) return true;
		Console.WriteLine("> " + line);
		try {
			Engine.StartPending();
			GameObject target = null;
			if (words[0] == "send" || words[0] == "drag" || words[0] == "type") {
				target = Resolve(words[1]);
				if (!Touchable(target)) return true;
			}
			switch (words[0]) {
			case "quit":
				return false;
			case "load":
				Application.LoadLevel(words[1]);
				break;
			case "wait":
				Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				return true;
			case "send":
				Engine.Send(target, words[2], words.Length > 3, words.Length > 3 ? Arg(string.Join(" ", words.Skip(3))) : null, true);
				break;
			case "drag":
				Drag(target, Float(words[2]), Float(words[3]), words.Length > 4 ? Resolve(words[4]) : null);
				break;
			case "type":
				target.GetComponent<UIInput>().value = string.Join(" ", words.Skip(2));
				break;
			case "show":
				foreach (GameObject go in words.Length > 1 ? new[] { Resolve(words[1]) } : Engine.Roots) Show(go, "");
				return true;
			default:
				Console.WriteLine("commands: load SCENE | wait SECONDS | send PATH METHOD [ARG] | drag PATH DX DY [PATH] | type PATH TEXT | show [PATH] | quit");
				return true;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
			Console.WriteLine("ERROR: " + e.Message);
			return true;
		}
		// A scene loaded at the end of the frame gets its first frame too.
		if (Engine.Step(FrameTime)) Engine.Step(FrameTime);
		return true;
	}

	/// <summary>
	/// A finger reaches only an object on screen: active and not scaled to nothing (a closed popup),
	/// and a disabled button ignores it. Says why when it refuses.
	/// </summary>
	public static bool Touchable(GameObject go)
	{
		UIButton button = go.GetComponent<UIButton>();
		Vector3 scale = go.transform.lossyScale;
		string refused = !go.activeInHierarchy ? "not on screen" : scale.x == 0f || scale.y == 0f ? "scaled to nothing" : button != null && !button.isEnabled ? "disabled" : null;
		if (refused != null) Console.WriteLine("(" + go.name + " is " + refused + ")");
		return refused == null;
	}

	// Frames at real speed, so that timers read from the clock move too.
	static void Wait(float seconds)
	{
		var clock = Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < seconds) {
			Thread.Sleep((int)(FrameTime * 1000));
			Engine.Step(FrameTime);
		}
	}

	// A touch that presses the object, drags it by (dx, dy) world units over the other object, and lets go.
	static void Drag(GameObject go, float dx, float dy, GameObject under)
	{
		UICamera.currentTouch.current = under;
		Engine.Send(go, "OnPress", true, true, false);
		Engine.Send(go, "OnDrag", true, new Vector2(dx, dy), false);
		Engine.Send(go, "OnPress", true, false, false);
		UICamera.currentTouch.current = null;
	}

	static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static object Arg(string s)
	{
		int i;
		float f;
		bool b;
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		if (bool.TryParse(s, out b)) return b;
		return s;
	}

	/// <summary>A '/'-separated path of names from a root; "Name#2" is the third child of that name.</summary>
	public static GameObject Resolve(string path)
	{
		GameObject found = null;
		foreach (string part in path.Split('/')) {
			string[] p = part.Split('#');
			int index = p.Length > 1 ? int.Parse(p[1]) : 0;
			var candidates = found == null ? Engine.Roots : found.transform.children.Select(c => c.gameObject);
			found = candidates.Where(go => go.name == p[0]).ElementAtOrDefault(index);
			if (found == null) throw new ArgumentException("no object at " + path);
		}
		return found;
	}

	static void Show(GameObject go, string indent)
	{
		Console.WriteLine(indent + go.name + (go.activeSelf ? "" : " [inactive]") + " " + go.transform.position
			+ (go.tag != "Untagged" ? " tag=" + go.tag : ""));
		foreach (Component c in go.components.Where(c => !(c is Transform))) {
			Console.WriteLine(indent + "  - " + c.GetType().Name + Values(c));
		}
		foreach (Transform child in go.transform.children) Show(child.gameObject, indent + "  ");
	}

	// The component's public values of simple types, declared below the engine's base classes.
	static string Values(Component c)
	{
		var text = new System.Text.StringBuilder();
		for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
			foreach (MemberInfo m in t.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
				FieldInfo f = m as FieldInfo;
				PropertyInfo p = m as PropertyInfo;
				Type type = f != null ? f.FieldType : p != null && p.CanRead && p.GetIndexParameters().Length == 0 ? p.PropertyType : null;
				if (type == null || type.IsArray && type != typeof(int[]) || !(type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(int[]) || type.Namespace == "UnityEngine")) continue;
				object value = f != null ? f.GetValue(c) : p.GetValue(c);
				if (value is UnityEngine.Object) value = ((UnityEngine.Object)value) ? ((UnityEngine.Object)value).name : "null";
				else if (value is int[]) value = "[" + string.Join(",", (int[])value) + "]";
				else if (value is float) value = ((float)value).ToString(CultureInfo.InvariantCulture);
				text.Append(" " + m.Name + "=" + (value ?? "null"));
			}
		}
		return text.ToString();
	}
}
