// Stand-in for iTween (iTween, iTweenPath): a tween is a component added to the target GameObject; its Update runs
// it over frames (Time.deltaTime), hands the eased value to the "onupdate" delegate (ValueTo) or moves the object
// (MoveTo, "x"), and calls "oncomplete" with "oncompleteparams" at the end. Keys used: from, to, time, onupdate,
// oncomplete, looptype (pingPong), x, islocal, easetype (linear; by default the value eases out exponentially).
// Stop ends the target's tweens. PointOnPath interpolates a Catmull-Rom curve through the path's nodes.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }
	public enum LoopType { pingPong }

	static readonly List<iTween> running = new List<iTween>();

	Hashtable args;
	bool move, linear, pingPong, begun, stopped, backward;
	float from, to, time, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, false); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	static void Launch(GameObject target, Hashtable args, bool move)
	{
		running.RemoveAll(t => t == null);
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.move = move;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.linear = args["easetype"] is EaseType;
		tween.pingPong = args["looptype"] is LoopType;
		if (move) tween.to = Convert.ToSingle(args["x"]);
		else
		{
			tween.from = Convert.ToSingle(args["from"]);
			tween.to = Convert.ToSingle(args["to"]);
		}
		running.Add(tween);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in running.ToArray())
			if (tween == null || tween.gameObject == target) tween.End();
	}

	void End()
	{
		stopped = true;
		running.Remove(this);
		if (this != null) Destroy(this);
	}

	void OnDestroy() { running.Remove(this); }

	void Update()
	{
		if (stopped) return;
		bool local = args["islocal"] is bool l && l;
		if (!begun)
		{
			begun = true;
			if (move) from = local ? transform.localPosition.x : transform.position.x;
		}
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		bool atEnd = t >= 1f;
		if (backward) t = 1f - t;
		float eased = linear || t <= 0f || t >= 1f ? t : 1f - Mathf.Pow(2f, -10f * t);
		float value = from + (to - from) * eased;
		if (move)
		{
			Vector3 p = local ? transform.localPosition : transform.position;
			p.x = value;
			if (local) transform.localPosition = p; else transform.position = p;
		}
		else if (args["onupdate"] is Action<object> onUpdate) onUpdate(value);
		if (!atEnd || stopped) return;
		if (pingPong)
		{
			backward = !backward;
			elapsed -= time;
			return;
		}
		End();
		if (args["oncomplete"] is Action<object> onComplete) onComplete(args["oncompleteparams"]);
	}

	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int sections = path.Length - 1;
		if (sections < 1) return path[0];
		float f = percent * sections;
		int i = Mathf.Clamp(Mathf.FloorToInt(f), 0, sections - 1);
		float u = f - i;
		Vector3 a = path[Mathf.Max(i - 1, 0)], b = path[i], c = path[i + 1], d = path[Mathf.Min(i + 2, sections)];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (c - a) * u + 2f * b);
	}
}

// A named path of nodes placed in a scene or prefab.
public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	static readonly List<iTweenPath> paths = new List<iTweenPath>();

	void Awake() { paths.Add(this); }
	void OnDestroy() { paths.Remove(this); }

	// The nodes of the live path of that name; null when there is none.
	public static Vector3[] GetPath(string name)
	{
		iTweenPath path = paths.Find(p => p != null && p.pathName == name);
		return path == null ? null : path.nodes.ToArray();
	}
}
