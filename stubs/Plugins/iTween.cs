// Stand-in for the iTween plug-in: a component that moves, rotates or scales its object frame by frame, then sends oncomplete.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// Only the names the scripts pass; every tween here runs linearly.
	public enum EaseType
	{
		linear,
		easeOutBounce
	}

	enum Kind
	{
		Move,
		Rotate,
		Scale,
		Shake
	}

	static readonly List<iTween> running = new List<iTween>();

	Kind kind;
	Hashtable args;
	float time = 1f;
	float delay;
	float elapsed;
	bool started;
	Vector3 from;
	Vector3 to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Rotate, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Scale, args);
	}

	// The object stays where it is: the shake only takes its time.
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Shake, args);
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		if (args.Contains("time")) {
			tween.time = Convert.ToSingle(args["time"]);
		}
		if (args.Contains("delay")) {
			tween.delay = Convert.ToSingle(args["delay"]);
		}
	}

	void Update()
	{
		if (!started) {
			delay -= Time.deltaTime;
			if (delay > 0f) {
				return;
			}
			Begin();
		}
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(Vector3.Lerp(from, to, t));
		if (t >= 1f) {
			Complete();
		}
	}

	// Takes the start values and stops an older tween of the same kind on this object, as iTween does.
	void Begin()
	{
		started = true;
		foreach (iTween other in running.ToArray()) {
			if (other == null) {
				running.Remove(other);
			} else if (other.gameObject == gameObject && other.kind == kind) {
				running.Remove(other);
				other.enabled = false;
				Destroy(other);
			}
		}
		running.Add(this);
		from = Current();
		to = from;
		if (args.Contains("x")) {
			to.x = Convert.ToSingle(args["x"]);
		}
		if (args.Contains("y")) {
			to.y = Convert.ToSingle(args["y"]);
		}
		if (args.Contains("z")) {
			to.z = Convert.ToSingle(args["z"]);
		}
	}

	bool IsLocal()
	{
		return args.Contains("islocal") && (bool)args["islocal"];
	}

	// Rotations are kept as local Euler angles (the engine stand-in composes no parent rotation).
	Vector3 Current()
	{
		switch (kind) {
		case Kind.Move:
			return IsLocal() ? transform.localPosition : transform.position;
		case Kind.Rotate:
			return transform.localRotation.eulerAngles;
		case Kind.Scale:
			return transform.localScale;
		}
		return Vector3.zero;
	}

	void Apply(Vector3 value)
	{
		switch (kind) {
		case Kind.Move:
			if (IsLocal()) {
				transform.localPosition = value;
			} else {
				transform.position = value;
			}
			break;
		case Kind.Rotate:
			transform.localRotation = Quaternion.Euler(value.x, value.y, value.z);
			break;
		case Kind.Scale:
			transform.localScale = value;
			break;
		}
	}

	void Complete()
	{
		running.Remove(this);
		Destroy(this);
		if (args.Contains("oncomplete")) {
			GameObject target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			target.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
		}
	}
}
