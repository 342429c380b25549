// Stand-in for iTween: each tween is an iTween component on its target that runs for `time` seconds, then removes itself.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInCubic, easeInOutCubic, easeInBack, easeOutExpo, linear }

	enum Kind { Move, Scale, Shake, PunchRotation, PunchScale }

	Kind kind;
	EaseType easeType;
	bool isLocal;
	float time, elapsed;
	Vector3 from, to;			// Move/Scale: start and end values; Shake/Punch: rest value and amount
	Quaternion restRotation;	// PunchRotation

	static readonly List<iTween> running = new List<iTween>();

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		return hash;
	}

	/// <summary>Keys: position (Vector3) and/or x, y, z; time (default 1); isLocal; easetype (default easeOutExpo).</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
		Vector3 start = local ? target.transform.localPosition : target.transform.position;
		Launch(target, Kind.Move, start, End(start, args, "position"), args, local);
	}

	/// <summary>Keys: scale (Vector3) and/or x, y, z; time (default 1); easetype (default easeOutExpo).</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 start = target.transform.localScale;
		Launch(target, Kind.Scale, start, End(start, args, "scale"), args, false);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, Hash("scale", scale, "time", time));
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Kind.Shake, target.transform.localPosition, amount, Hash("time", time), true);
	}

	public static void PunchRotation(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Kind.PunchRotation, target.transform.localRotation.eulerAngles, amount, Hash("time", time), true);
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Kind.PunchScale, target.transform.localScale, amount, Hash("time", time), true);
	}

	static Vector3 End(Vector3 start, Hashtable args, string vectorKey)
	{
		Vector3 end = args.ContainsKey(vectorKey) ? (Vector3)args[vectorKey] : start;
		if (args.ContainsKey("x")) end.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) end.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) end.z = Convert.ToSingle(args["z"]);
		return end;
	}

	/// <summary>Adds the tween to the target, replacing a running one of the same kind there (a Shake or Punch keeps that one's rest value).</summary>
	static void Launch(GameObject target, Kind kind, Vector3 from, Vector3 to, Hashtable args, bool isLocal)
	{
		Quaternion restRotation = target.transform.localRotation;
		iTween old = running.Find(r => r.gameObject == target && r.kind == kind);
		if (old != null)
		{
			if (kind != Kind.Move && kind != Kind.Scale)
			{
				from = old.from;
				restRotation = old.restRotation;
			}
			old.Stop();
		}
		iTween tween = target.AddComponent<iTween>();
		running.Add(tween);
		tween.kind = kind;
		tween.from = from;
		tween.to = to;
		tween.restRotation = restRotation;
		tween.isLocal = isLocal;
		// Only time and easetype are read from args; keys that iTween honours, such as delay or
		// oncomplete, are ignored here.
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
		Apply(t);
		if (t >= 1f)
			Stop();
	}

	void Stop()
	{
		running.Remove(this);
		Destroy(this);
	}

	void Apply(float t)
	{
		Transform tr = transform;
		float punch = (float)(Math.Sin(t * Math.PI * 4.0) * (1.0 - t));
		switch (kind)
		{
			case Kind.Move:
				Vector3 position = t < 1f ? from + (to - from) * Ease(easeType, t) : to;
				if (isLocal)
					tr.localPosition = position;
				else
					tr.position = position;
				break;
			case Kind.Scale:
				tr.localScale = t < 1f ? from + (to - from) * Ease(easeType, t) : to;
				break;
			case Kind.Shake:
				Vector3 offset = new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z));
				tr.localPosition = t < 1f ? from + offset * (1f - t) : from;
				break;
			case Kind.PunchRotation:
				tr.localRotation = t < 1f ? Quaternion.Euler(from.x + to.x * punch, from.y + to.y * punch, from.z + to.z * punch) : restRotation;
				break;
			case Kind.PunchScale:
				tr.localScale = t < 1f ? from + to * punch : from;
				break;
		}
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeInCubic:
				return t * t * t;
			case EaseType.easeInOutCubic:
				return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
			case EaseType.easeInBack:
				return 2.70158f * t * t * t - 1.70158f * t * t;
			case EaseType.easeOutExpo:
				return 1f - (float)Math.Pow(2, -10 * t);
			default:
				return t;
		}
	}
}
