// Stand-in for iTween, the tween kit: MoveTo, ScaleTo, RotateTo and ValueTo run as components on
// the tweened object, moving values linearly with time (easing is ignored); at the end the final
// value is set and oncomplete is sent. Looping tweens never complete; Stop ends a tween without
// its oncomplete; a tween dies with its object. iTweenPath holds named paths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeOutCirc, easeInOutBack }
	public enum LoopType { none, loop, pingPong }
	enum Kind { Move, Scale, Rotate, Value }

	Kind kind;
	Hashtable args;
	float startTime, duration;
	bool begun, stopped, local;
	LoopType loop;
	List<Vector3> points;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.components.OfType<iTween>()) {
			tween.stopped = true;
			Destroy(tween);
		}
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.startTime = Time.time + Float(args, "delay", 0f);
		tween.local = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
	}

	static float Float(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	Vector3 Current {
		get {
			if (kind == Kind.Move) return local ? transform.localPosition : transform.position;
			if (kind == Kind.Scale) return transform.localScale;
			if (kind == Kind.Rotate) return transform.localRotation.eulerAngles;
			// ValueTo takes numbers only: from and to go through Convert.ToSingle, so a Vector3 or
			// Color value throws, unlike iTween, which tweens those too.
			return new Vector3(Float(args, "from", 0f), 0f, 0f);
		}
	}

	// The start values are taken when the tween begins, after its delay.
	void Begin()
	{
		begun = true;
		Vector3 from = Current, to;
		points = new List<Vector3> { from };
		if (args.ContainsKey("path")) {
			points.AddRange((Vector3[])args["path"]);
		} else {
			if (kind == Kind.Move) to = (Vector3)args["position"];
			else if (kind == Kind.Rotate) to = (Vector3)args["rotation"];
			else if (kind == Kind.Value) to = new Vector3(Float(args, "to", 0f), 0f, 0f);
			else if (args.ContainsKey("scale")) to = (Vector3)args["scale"];
			else to = new Vector3(Float(args, "x", from.x), Float(args, "y", from.y), Float(args, "z", from.z));
			points.Add(to);
		}
		duration = args.ContainsKey("speed") ? Length() / Float(args, "speed", 1f) : Float(args, "time", 1f);
	}

	float Length()
	{
		float length = 0f;
		for (int i = 1; i < points.Count; i++) length += Vector3.Distance(points[i - 1], points[i]);
		return length;
	}

	Vector3 At(float t)
	{
		float left = t * Length();
		for (int i = 1; i < points.Count; i++) {
			float segment = Vector3.Distance(points[i - 1], points[i]);
			if (left <= segment && segment > 0f) return Vector3.Lerp(points[i - 1], points[i], left / segment);
			left -= segment;
		}
		return points[points.Count - 1];
	}

	void Apply(Vector3 v)
	{
		// onupdate is sent only for ValueTo here, unlike iTween, which sends it each frame for
		// every kind of tween.
		if (kind == Kind.Move && local) transform.localPosition = v;
		else if (kind == Kind.Move) transform.position = v;
		else if (kind == Kind.Scale) transform.localScale = v;
		else if (kind == Kind.Rotate) transform.localRotation = Quaternion.Euler(v.x, v.y, v.z);
		else if (args.ContainsKey("onupdate")) Target("onupdatetarget").SendMessage((string)args["onupdate"], v.x);
	}

	GameObject Target(string key) { return args.ContainsKey(key) ? (GameObject)args[key] : gameObject; }

	void Update()
	{
		if (stopped || Time.time < startTime) return;
		if (!begun) Begin();
		float t = duration > 0f ? Math.Min(1f, (Time.time - startTime) / duration) : 1f;
		Apply(At(t));
		if (t < 1f) return;
		if (loop == LoopType.pingPong) points.Reverse();
		if (loop != LoopType.none) {
			startTime = Time.time;
			return;
		}
		stopped = true;
		Destroy(this);
		// oncompleteparams is ignored, so the message goes without a value, unlike iTween, which
		// sends it along.
		if (args.ContainsKey("oncomplete")) Target("oncompletetarget").SendMessage((string)args["oncomplete"]);
	}
}

/// <summary>A named path of nodes, found by GetPath while its object is in the scene.</summary>
public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	public static Vector3[] GetPath(string requestedName)
	{
		foreach (iTweenPath path in UnityEngine.Object.FindObjectsOfType<iTweenPath>()) {
			if (path.pathName == requestedName) return path.nodes.ToArray();
		}
		Debug.LogError("No path with that name (" + requestedName + ") exists!");
		return null;
	}
}
