// Stand-in for iTween (Bob Berkebile's tweening library): MoveTo and RotateTo tween the object over "time"
// seconds, linearly, then send "onComplete" to "onCompleteTarget".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear
	}

	Hashtable args;
	bool rotate;
	bool local;
	Vector3 from;
	Vector3 to;
	float duration;
	float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	static void Launch(GameObject target, Hashtable args, bool rotate)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.rotate = rotate;
		tween.local = args["islocal"] is bool && (bool)args["islocal"];
		tween.duration = Convert.ToSingle(args["time"]);
		tween.to = new Vector3(Convert.ToSingle(args["x"]), Convert.ToSingle(args["y"]), Convert.ToSingle(args["z"]));
		tween.from = tween.Value;
		if (rotate)
			tween.from = new Vector3(Near(tween.from.x, tween.to.x), Near(tween.from.y, tween.to.y), Near(tween.from.z, tween.to.z));
	}

	static float Near(float angle, float target)
	{
		while (angle - target > 180) angle -= 360;
		while (target - angle > 180) angle += 360;
		return angle;
	}

	Vector3 Value
	{
		get
		{
			if (rotate)
				return local ? transform.localEulerAngles : transform.eulerAngles;
			return local ? transform.localPosition : transform.position;
		}
		set
		{
			if (rotate && local) transform.localEulerAngles = value;
			else if (rotate) transform.eulerAngles = value;
			else if (local) transform.localPosition = value;
			else transform.position = value;
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		// The value always moves linearly, unlike iTween, which reads an "easetype" argument and
		// eases with easeOutExpo by default.
		float k = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
		Value = Vector3.Lerp(from, to, k);
		if (k < 1)
			return;
		Destroy(this);
		GameObject target = args["onCompleteTarget"] as GameObject;
		if (args["onComplete"] is string)
			(target == null ? gameObject : target).SendMessage((string)args["onComplete"]);
	}
}
