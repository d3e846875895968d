// Stand-in for iTween: MoveTo, ScaleTo, ScaleBy, RotateTo and RotateAdd add an iTween component
// to the target that moves, scales or rotates it over "time" seconds (after "delay") on the frames,
// then sends "oncomplete" (with "oncompleteparams") to "oncompletetarget", the target itself by
// default. Positions and rotations are world values unless "islocal" is true; keys are read
// without regard to case. Written from the game's calls.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo }

	enum Kind { Move, Scale, Rotate }

	public bool isRunning;

	Kind mKind;
	Hashtable mArgs;
	bool mBegun;
	float mDelay, mTime, mElapsed;
	EaseType mEase;
	bool mLocal;
	Vector3 mFrom, mTo;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo (GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void ScaleTo (GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void ScaleBy (GameObject target, Hashtable args) { args["by"] = true; Launch(target, Kind.Scale, args); }
	public static void RotateTo (GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	public static void RotateTo (GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
	public static void RotateAdd (GameObject target, Hashtable args) { args["add"] = true; Launch(target, Kind.Rotate, args); }

	// Ends every tween on the target where it stands; no oncomplete is sent.
	public static void Stop (GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.Finish(false);
	}

	// A new tween replaces a running one of the same kind on the target. The arguments come from
	// Hash, which keeps the keys in lower case.
	static void Launch (GameObject target, Kind kind, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.mKind == kind && old.isRunning) old.Finish(false);

		iTween tween = target.AddComponent<iTween>();
		tween.mKind = kind;
		tween.mArgs = args;
		tween.mTime = Number(args, "time", 1f);
		tween.mDelay = Number(args, "delay", 0f);
		tween.mEase = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tween.mLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.isRunning = true;
	}

	static float Number (Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	Vector3 Current
	{
		get
		{
			if (mKind == Kind.Scale) return transform.localScale;
			if (mKind == Kind.Move) return mLocal ? transform.localPosition : transform.position;
			return mLocal ? transform.localEulerAngles : transform.eulerAngles;
		}
		set
		{
			if (mKind == Kind.Scale) transform.localScale = value;
			else if (mKind == Kind.Move) { if (mLocal) transform.localPosition = value; else transform.position = value; }
			else if (mLocal) transform.localEulerAngles = value;
			else transform.eulerAngles = value;
		}
	}

	// The end value, from the start value and the arguments: a whole vector ("position", "scale",
	// "rotation", "amount") or single axes "x", "y", "z"; ScaleBy multiplies and RotateAdd adds.
	void Begin ()
	{
		mFrom = Current;
		bool by = mArgs.ContainsKey("by"), add = mArgs.ContainsKey("add");
		Vector3 amount = by ? Vector3.one : add ? Vector3.zero : mFrom;
		foreach (string key in new[] { "position", "scale", "rotation", "amount" })
			if (mArgs.ContainsKey(key)) amount = (Vector3)mArgs[key];
		amount.x = Number(mArgs, "x", amount.x);
		amount.y = Number(mArgs, "y", amount.y);
		amount.z = Number(mArgs, "z", amount.z);
		mTo = by ? new Vector3(mFrom.x * amount.x, mFrom.y * amount.y, mFrom.z * amount.z) : add ? mFrom + amount : amount;
		mBegun = true;
	}

	float Ease (float t)
	{
		if (mEase == EaseType.linear || t >= 1f) return t;
		return 1f - Mathf.Pow(2f, -10f * t);
	}

	protected void Update ()
	{
		if (!isRunning) return;
		if (mDelay > 0f) { mDelay -= Time.deltaTime; return; }
		if (!mBegun) Begin();
		mElapsed += Time.deltaTime;
		float t = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
		Current = mFrom + (mTo - mFrom) * Ease(t);
		if (t >= 1f) Finish(true);
	}

	void Finish (bool complete)
	{
		if (!isRunning) return;
		isRunning = false;
		Destroy(this);
		if (!complete || !mArgs.ContainsKey("oncomplete")) return;
		GameObject target = mArgs.ContainsKey("oncompletetarget") ? (GameObject)mArgs["oncompletetarget"] : gameObject;
		target.SendMessage((string)mArgs["oncomplete"], mArgs["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}
}
