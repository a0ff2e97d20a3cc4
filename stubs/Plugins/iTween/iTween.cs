// Replaces iTween: MoveTo/ScaleTo/RotateTo set their end values at once and send "oncomplete" on the next frame (as
// iTween sends it when the tween ends, after the caller's code has run), unless stopped before.
using System;
using System.Collections;
using UnityEngine;

// A ping-pong loop stays on the object as an iTween component, swinging between start and end each "time"
// seconds, until Stop.
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeOutCubic,
		easeOutElastic,
		linear,
	}

	public enum LoopType
	{
		none,
		pingPong,
	}

	// What a looping tween changes: "move", "scale" or "rotate", between two values, in local or world space.
	public string type;
	public bool isLocal;
	public float time = 1f;
	public Vector3 from;
	public Vector3 to;

	float mFactor = 1f;
	float mDirection = -1f;

	// A tween that ended and has its "oncomplete" to send.
	string mOnComplete;
	GameObject mReceiver;
	object mParams;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable hashTable = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length - 1; i += 2) hashTable.Add(args[i], args[i + 1]);
		return hashTable;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move", "position");
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "scale", "scale");
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotate", "rotation");
	}

	// Stops and removes the tweens running on the object.
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) Destroy(tween);
	}

	static void Launch(GameObject target, Hashtable args, string type, string valueKey)
	{
		args = Clean(args);
		bool isLocal = args.Contains("islocal") && (bool)args["islocal"];
		if (type == "scale") isLocal = true;
		object value = args[valueKey];
		Vector3 end;
		if (value is Transform)
		{
			Transform t = (Transform)value;
			end = type == "move" ? (isLocal ? t.localPosition : t.position)
				: type == "scale" ? t.localScale
				: (isLocal ? t.localEulerAngles : t.eulerAngles);
		}
		else end = value is Vector3 ? (Vector3)value : Get(target.transform, type, isLocal);

		foreach (iTween running in target.GetComponents<iTween>())
			if (running.type == type) Destroy(running);

		Vector3 start = Get(target.transform, type, isLocal);
		// The end value is set at once, so delay, time and easetype go unused here. iTween waits
		// out the delay and then animates over time.
		Set(target.transform, type, isLocal, end);

		if (args.Contains("looptype") && (LoopType)args["looptype"] == LoopType.pingPong)
		{
			iTween loop = target.AddComponent<iTween>();
			loop.type = type;
			loop.isLocal = isLocal;
			loop.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
			loop.from = start;
			loop.to = end;
		}

		string method = args["oncomplete"] as string;
		if (!string.IsNullOrEmpty(method))
		{
			iTween done = target.AddComponent<iTween>();
			done.type = type;
			done.mOnComplete = method;
			done.mReceiver = args["oncompletetarget"] as GameObject;
			if (done.mReceiver == null) done.mReceiver = target;
			done.mParams = args["oncompleteparams"];
		}
	}

	// iTween takes its keys in any case.
	static Hashtable Clean(Hashtable args)
	{
		Hashtable clean = new Hashtable(args.Count);
		foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
		return clean;
	}

	static Vector3 Get(Transform t, string type, bool isLocal)
	{
		if (type == "move") return isLocal ? t.localPosition : t.position;
		if (type == "scale") return t.localScale;
		return isLocal ? t.localEulerAngles : t.eulerAngles;
	}

	static void Set(Transform t, string type, bool isLocal, Vector3 v)
	{
		if (type == "move") { if (isLocal) t.localPosition = v; else t.position = v; }
		else if (type == "scale") t.localScale = v;
		else if (isLocal) t.localEulerAngles = v;
		else t.eulerAngles = v;
	}

	// The loop starts at its end value and swings back to the start and out again.
	void Update()
	{
		if (mOnComplete != null)
		{
			Destroy(this);
			if (mReceiver != null) mReceiver.SendMessage(mOnComplete, mParams, SendMessageOptions.DontRequireReceiver);
			return;
		}
		mFactor += mDirection * (time > 0f ? Time.deltaTime / time : 1f);
		if (mFactor <= 0f) { mFactor = -mFactor; mDirection = 1f; }
		else if (mFactor >= 1f) { mFactor = 2f - mFactor; mDirection = -1f; }
		mFactor = Mathf.Clamp01(mFactor);
		// The swing is linear, and easetype is ignored here, whereas iTween eases each swing of a
		// loop.
		Set(transform, type, isLocal, from + (to - from) * mFactor);
	}
}
