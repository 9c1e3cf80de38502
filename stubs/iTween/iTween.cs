// Stand-in for the iTween tweening library (global iTween and iTweenPath). Each tween is an iTween
// component added to its target GameObject; its Update moves the value over frames with the chosen
// easing and calls the onstart / onupdate / oncomplete methods by name on the target (or on
// on*target), passing the current value to onupdate of a ValueTo.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart,
		easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo,
		easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce,
		easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	public enum LoopType { none, loop, pingPong }

	enum Kind { Value, Move, Scale, Rotate }

	static readonly List<iTween> running = new List<iTween>();

	Kind kind;
	Hashtable args;
	EaseType ease = EaseType.easeOutExpo;
	LoopType loop = LoopType.none;
	float time = 1f, delay, elapsed;
	bool ignoreTimeScale, paused, started, backward, done;
	object from, to;
	Vector3[] path;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }

	public static void Pause(GameObject target) { foreach (var t in Of(target)) t.paused = true; }
	public static void Resume(GameObject target) { foreach (var t in Of(target)) t.paused = false; }
	public static void Stop(GameObject target) { foreach (var t in Of(target)) t.Dispose(); }
	public static void Stop() { foreach (var t in running.ToArray()) t.Dispose(); }

	static iTween[] Of(GameObject target) { return target == null ? new iTween[0] : target.GetComponents<iTween>(); }

	static void Launch(GameObject target, Hashtable raw, Kind kind)
	{
		if (target == null) return;
		var a = new Hashtable();
		foreach (DictionaryEntry e in raw) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		// A new move / scale / rotate replaces the one of the same kind already on the target.
		if (kind != Kind.Value) foreach (var old in Of(target)) if (old.kind == kind) old.Dispose();
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = a;
		if (a.ContainsKey("time")) t.time = Convert.ToSingle(a["time"]);
		if (a.ContainsKey("delay")) t.delay = Convert.ToSingle(a["delay"]);
		if (a.ContainsKey("easetype")) t.ease = a["easetype"] is string s ? (EaseType)Enum.Parse(typeof(EaseType), s, true) : (EaseType)a["easetype"];
		if (a.ContainsKey("looptype")) t.loop = a["looptype"] is string l ? (LoopType)Enum.Parse(typeof(LoopType), l, true) : (LoopType)a["looptype"];
		if (a.ContainsKey("ignoretimescale")) t.ignoreTimeScale = (bool)a["ignoretimescale"];
		running.Add(t);
	}

	void Dispose()
	{
		done = true;
		running.Remove(this);
		Destroy(this);
	}

	void OnDestroy() { running.Remove(this); }

	void Update()
	{
		if (done || paused) return;
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delay > 0f) { delay -= dt; if (delay > 0f) return; }
		if (!started) { started = true; Begin(); Call("onstart", null); if (done) return; }
		elapsed += dt;
		float pct = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(backward ? 1f - pct : pct);
		if (pct < 1f || done) return;
		if (loop == LoopType.none) Dispose();
		else { elapsed = 0f; if (loop == LoopType.pingPong) backward = !backward; }
		Call("oncomplete", null);
	}

	/// <summary>
	/// Move, scale and rotate here start from args "from" or the current local position, scale or
	/// euler angles, and head to args "to". iTween's MoveTo, ScaleTo and RotateTo read the target
	/// from "position", "scale" or "rotation" (or "x"/"y"/"z"). Its MoveTo also works in world
	/// space unless "islocal" is set.
	/// </summary>
	void Begin()
	{
		var tr = transform;
		from = args["from"];
		to = args["to"];
		// Only a Vector3[] path is followed here. iTween also accepts a Transform[] path, which
		// this stub treats as having no path.
		if (kind == Kind.Move && args["path"] is Vector3[] p)
		{
			var nodes = new List<Vector3>(p);
			bool moveToPath = !args.ContainsKey("movetopath") || (bool)args["movetopath"];
			if (moveToPath && nodes.Count > 0 && tr.position != nodes[0]) nodes.Insert(0, tr.position);
			path = nodes.ToArray();
		}
		else if (kind == Kind.Move) from = from ?? tr.localPosition;
		else if (kind == Kind.Scale) from = from ?? tr.localScale;
		else if (kind == Kind.Rotate) from = from ?? tr.localEulerAngles;
	}

	void Apply(float pct)
	{
		float e = Ease(ease, 0f, 1f, pct);
		var tr = transform;
		switch (kind)
		{
			case Kind.Value: Call("onupdate", Lerp(from, to, e)); return;
			case Kind.Move:
				if (path != null) tr.position = PointOnPath(path, e);
				else tr.localPosition = (Vector3)Lerp(from, to, e);
				break;
			case Kind.Scale: tr.localScale = (Vector3)Lerp(from, to, e); break;
			case Kind.Rotate: tr.localEulerAngles = (Vector3)Lerp(from, to, e); break;
		}
		Call("onupdate", null);
	}

	static object Lerp(object a, object b, float t)
	{
		if (a is Vector3 v3) { var w = (Vector3)b; return v3 + (w - v3) * t; }
		if (a is Vector2 v2) { var w = (Vector2)b; return v2 + (w - v2) * t; }
		if (a is Color c) { var d = (Color)b; return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t); }
		if (a is Rect r)
		{
			var s = (Rect)b;
			return new Rect(r.x + (s.x - r.x) * t, r.y + (s.y - r.y) * t, r.width + (s.width - r.width) * t, r.height + (s.height - r.height) * t);
		}
		float f = Convert.ToSingle(a), g = Convert.ToSingle(b);
		return f + (g - f) * t;
	}

	/// <summary>Catmull-Rom spline through the nodes (end nodes doubled), at 0..1 along it.</summary>
	static Vector3 PointOnPath(Vector3[] nodes, float t)
	{
		if (nodes.Length == 1) return nodes[0];
		int sections = nodes.Length - 1;
		int i = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
		if (i < 0) i = 0;
		float u = t * sections - i;
		Vector3 a = nodes[Mathf.Max(i - 1, 0)], b = nodes[i], c = nodes[i + 1], d = nodes[Mathf.Min(i + 2, sections)];
		return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	/// <summary>Calls the method named by args[key] on every script of args[key + "target"] (default: this GameObject).</summary>
	void Call(string key, object value)
	{
		// Only the onupdate of a ValueTo gets a value here; every other callback gets null, or a
		// default for a value-type parameter. The onstartparams, onupdateparams and
		// oncompleteparams entries that iTween hands to its callbacks are never read.
		var method = args[key] as string;
		if (string.IsNullOrEmpty(method)) return;
		var target = args[key + "target"] as GameObject;
		if (target == null) target = gameObject;
		if (target == null) return;
		foreach (var mb in target.GetComponents<MonoBehaviour>())
		{
			if (mb == null) continue;
			var m = FindMethod(mb.GetType(), method);
			if (m == null) continue;
			var ps = m.GetParameters();
			if (ps.Length == 0) m.Invoke(mb, null);
			else if (Fits(value, ps[0].ParameterType)) m.Invoke(mb, new[] { ConvertArg(value, ps[0].ParameterType) });
		}
	}

	static MethodInfo FindMethod(Type t, string name)
	{
		for (; t != null; t = t.BaseType)
			foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == name && m.GetParameters().Length <= 1) return m;
		return null;
	}

	/// <summary>A script whose method takes another kind of value (e.g. another tween's Color) is skipped.</summary>
	static bool Fits(object v, Type pt) { return v == null || pt.IsInstanceOfType(v) || (pt.IsPrimitive && v.GetType().IsPrimitive); }

	static object ConvertArg(object v, Type pt)
	{
		if (v == null) return pt.IsValueType ? Activator.CreateInstance(pt) : null;
		if (pt.IsInstanceOfType(v)) return v;
		if (pt == typeof(int) && v is float f) return (int)f;
		return Convert.ChangeType(v, pt);
	}

	/// <summary>The eased value between start and end at t (0..1); Robert Penner's easing equations.</summary>
	public static float Ease(EaseType type, float start, float end, float t)
	{
		float d = end - start;
		switch (type)
		{
			case EaseType.easeInQuad: return start + d * t * t;
			case EaseType.easeOutQuad: return start - d * t * (t - 2f);
			case EaseType.easeInOutQuad: return start + d * (t < .5f ? 2f * t * t : -2f * t * t + 4f * t - 1f);
			case EaseType.easeInCubic: return start + d * t * t * t;
			case EaseType.easeOutCubic: { float u = t - 1f; return start + d * (u * u * u + 1f); }
			case EaseType.easeInOutCubic: { if (t < .5f) return start + d * 4f * t * t * t; float u = 2f * t - 2f; return start + d * (.5f * u * u * u + 1f); }
			case EaseType.easeInQuart: return start + d * t * t * t * t;
			case EaseType.easeOutQuart: { float u = t - 1f; return start - d * (u * u * u * u - 1f); }
			case EaseType.easeInOutQuart: { if (t < .5f) return start + d * 8f * t * t * t * t; float u = 2f * t - 2f; return start - d * .5f * (u * u * u * u - 2f); }
			case EaseType.easeInQuint: return start + d * t * t * t * t * t;
			case EaseType.easeOutQuint: { float u = t - 1f; return start + d * (u * u * u * u * u + 1f); }
			case EaseType.easeInOutQuint: { if (t < .5f) return start + d * 16f * t * t * t * t * t; float u = 2f * t - 2f; return start + d * .5f * (u * u * u * u * u + 2f); }
			case EaseType.easeInSine: return start + d - d * Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeOutSine: return start + d * Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return start - d * .5f * (Mathf.Cos(Mathf.PI * t) - 1f);
			case EaseType.easeInExpo: return t <= 0f ? start : start + d * Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? end : start + d * (1f - Mathf.Pow(2f, -10f * t));
			case EaseType.easeInOutExpo:
				if (t <= 0f) return start;
				if (t >= 1f) return end;
				return t < .5f ? start + d * .5f * Mathf.Pow(2f, 20f * t - 10f) : start + d * .5f * (2f - Mathf.Pow(2f, -20f * t + 10f));
			case EaseType.easeInCirc: return start - d * (Mathf.Sqrt(1f - t * t) - 1f);
			case EaseType.easeOutCirc: { float u = t - 1f; return start + d * Mathf.Sqrt(1f - u * u); }
			case EaseType.easeInOutCirc:
				{
					if (t < .5f) return start - d * .5f * (Mathf.Sqrt(1f - 4f * t * t) - 1f);
					float u = 2f * t - 2f; return start + d * .5f * (Mathf.Sqrt(1f - u * u) + 1f);
				}
			case EaseType.spring: { float u = 1f - t; return start + d * (1f - u * u * Mathf.Cos(3f * Mathf.PI * t)); }
			case EaseType.easeInBounce: return start + d - Ease(EaseType.easeOutBounce, 0f, d, 1f - t);
			case EaseType.easeOutBounce: return start + d * Bounce(t);
			case EaseType.easeInOutBounce:
				return t < .5f ? start + (d - Ease(EaseType.easeOutBounce, 0f, d, 1f - 2f * t)) * .5f : start + Ease(EaseType.easeOutBounce, 0f, d, 2f * t - 1f) * .5f + d * .5f;
			case EaseType.easeInBack: { const float s = 1.70158f; return start + d * t * t * ((s + 1f) * t - s); }
			case EaseType.easeOutBack: { const float s = 1.70158f; float u = t - 1f; return start + d * (u * u * ((s + 1f) * u + s) + 1f); }
			case EaseType.easeInOutBack:
				{
					const float s = 1.70158f * 1.525f;
					if (t < .5f) { float u = 2f * t; return start + d * .5f * (u * u * ((s + 1f) * u - s)); }
					float w = 2f * t - 2f; return start + d * .5f * (w * w * ((s + 1f) * w + s) + 2f);
				}
			case EaseType.easeInElastic:
				if (t <= 0f || t >= 1f) return t <= 0f ? start : end;
				return start - d * Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1f - .075f) * (2f * Mathf.PI) / .3f);
			case EaseType.easeOutElastic:
				if (t <= 0f || t >= 1f) return t <= 0f ? start : end;
				return start + d * (Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - .075f) * (2f * Mathf.PI) / .3f) + 1f);
			case EaseType.easeInOutElastic:
				{
					if (t <= 0f || t >= 1f) return t <= 0f ? start : end;
					float u = 2f * t - 1f; const float p = .45f, s = p / 4f;
					if (u < 0f) return start - d * .5f * Mathf.Pow(2f, 10f * u) * Mathf.Sin((u - s) * (2f * Mathf.PI) / p);
					return start + d * (Mathf.Pow(2f, -10f * u) * Mathf.Sin((u - s) * (2f * Mathf.PI) / p) * .5f + 1f);
				}
			case EaseType.punch:
				if (t <= 0f || t >= 1f) return start;
				return start + d * Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - .075f) * (2f * Mathf.PI) / .3f);
			default: return start + d * t;
		}
	}

	static float Bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + .75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + .9375f; }
		t -= 2.625f / 2.75f; return 7.5625f * t * t + .984375f;
	}
}
