// Stand-in for iTween: each tween is an iTween component on the moved object that runs on the engine's clock,
// sends "onupdate" with the current value and "oncomplete" at the end by SendMessage, then removes itself.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutQuad,
		easeInOutQuad,
		easeOutCirc,
		easeOutExpo,
	}

	enum Kind
	{
		Move,
		Scale,
		Value,
	}

	Kind mKind;
	Hashtable mArgs;
	string mName;
	float mTime;
	float mDelay;
	EaseType mEase;
	bool mIsLocal;
	Vector3 mFrom;
	Vector3 mTo;
	bool mFloat;
	float mElapsed;
	bool mStarted;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args, false);
	}

	public static void MoveFrom(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args, true);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Kind.Scale, Hash("scale", scale, "time", time), false);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Value, args, false);
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween tw in target.GetComponents<iTween>())
		{
			if (tw.mName == name)
			{
				tw.mArgs = null;
				Object.Destroy(tw);
			}
		}
	}

	// The length of the Catmull-Rom curve through the points, measured along 20 steps per point.
	public static float PathLength(Vector3[] path)
	{
		float length = 0f;
		Vector3 prev = PointOnPath(path, 0f);
		int steps = path.Length * 20;
		for (int i = 1; i <= steps; i++)
		{
			Vector3 p = PointOnPath(path, (float)i / steps);
			length += (p - prev).magnitude;
			prev = p;
		}
		return length;
	}

	// The point at share `percent` of the Catmull-Rom curve through the points, each section getting an equal share.
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		if (path.Length == 1)
		{
			return path[0];
		}
		int n = path.Length;
		Vector3[] pts = new Vector3[n + 2];
		System.Array.Copy(path, 0, pts, 1, n);
		pts[0] = path[0] + (path[0] - path[1]);
		pts[n + 1] = path[n - 1] + (path[n - 1] - path[n - 2]);
		int sections = n - 1;
		int current = Mathf.Min(Mathf.FloorToInt(Mathf.Clamp01(percent) * sections), sections - 1);
		float u = Mathf.Clamp01(percent) * sections - current;
		Vector3 a = pts[current];
		Vector3 b = pts[current + 1];
		Vector3 c = pts[current + 2];
		Vector3 d = pts[current + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	/// <summary>
	/// Only name, time, delay, easetype, islocal, position, scale, x, y, z, from, to and the
	/// onupdate and oncomplete callbacks are read here. Keys that iTween honours, such as "speed",
	/// "looptype" and "onstart", have no effect in this stub.
	/// </summary>
	static void Launch(GameObject target, Kind kind, Hashtable args, bool isFrom)
	{
		iTween tw = target.AddComponent<iTween>();
		tw.mKind = kind;
		tw.mArgs = args;
		tw.mName = args.Contains("name") ? (string)args["name"] : null;
		tw.mTime = args.Contains("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tw.mDelay = args.Contains("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
		tw.mEase = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tw.mIsLocal = args.Contains("islocal") && (bool)args["islocal"];
		if (kind == Kind.Value)
		{
			tw.mFloat = true;
			// "from" and "to" are read as single numbers here, whereas iTween's ValueTo also
			// tweens vectors, colours and rects.
			tw.mFrom = new Vector3(System.Convert.ToSingle(args["from"]), 0f, 0f);
			tw.mTo = new Vector3(System.Convert.ToSingle(args["to"]), 0f, 0f);
		}
		else if (isFrom)
		{
			// Jumps to the given place and moves back to where the object was.
			tw.mTo = tw.Current();
			tw.mFrom = tw.Target(tw.mTo);
			tw.Set(tw.mFrom);
			tw.mStarted = true;
		}
	}

	Vector3 Current()
	{
		if (mKind == Kind.Scale) return transform.localScale;
		return mIsLocal ? transform.localPosition : transform.position;
	}

	void Set(Vector3 v)
	{
		if (mKind == Kind.Scale) transform.localScale = v;
		else if (mIsLocal) transform.localPosition = v;
		else transform.position = v;
	}

	// The end point from the arguments: "position" or "scale", else only the axes given by "x", "y", "z".
	Vector3 Target(Vector3 current)
	{
		string key = mKind == Kind.Scale ? "scale" : "position";
		if (mArgs.Contains(key))
		{
			return (Vector3)mArgs[key];
		}
		Vector3 v = current;
		if (mArgs.Contains("x")) v.x = System.Convert.ToSingle(mArgs["x"]);
		if (mArgs.Contains("y")) v.y = System.Convert.ToSingle(mArgs["y"]);
		if (mArgs.Contains("z")) v.z = System.Convert.ToSingle(mArgs["z"]);
		return v;
	}

	void Update()
	{
		if (mArgs == null)
		{
			return;
		}
		mElapsed += Time.deltaTime;
		if (mElapsed < mDelay)
		{
			return;
		}
		if (!mStarted)
		{
			mStarted = true;
			if (!mFloat)
			{
				mFrom = Current();
				mTo = Target(mFrom);
			}
		}
		float t = mTime > 0f ? Mathf.Clamp01((mElapsed - mDelay) / mTime) : 1f;
		Vector3 v = mFrom + (mTo - mFrom) * Ease(mEase, t);
		if (!mFloat)
		{
			Set(v);
		}
		if (mArgs.Contains("onupdate"))
		{
			Send("onupdate", mFloat ? (object)v.x : v);
		}
		if (t >= 1f)
		{
			Hashtable args = mArgs;
			mArgs = null;
			if (args.Contains("oncomplete"))
			{
				GameObject go = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
				go.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
			}
			Object.Destroy(this);
		}
	}

	void Send(string key, object value)
	{
		GameObject go = mArgs.Contains(key + "target") ? (GameObject)mArgs[key + "target"] : gameObject;
		go.SendMessage((string)mArgs[key], value, SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.easeOutQuad:
				return -t * (t - 2f);
			case EaseType.easeInOutQuad:
				return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case EaseType.easeOutCirc:
				return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
			case EaseType.easeOutExpo:
				return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			default:
				return t;
		}
	}
}
