// Stand-in for iTween: ScaleTo and MoveTo change the object frame by frame, eased in and out along a sine.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInOutSine
	}

	public bool scale;

	public Vector3 from;

	public Vector3 to;

	public float time;

	public float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, true, (Vector3)args["scale"]);

	// Only y is given, so x and z stay where they are.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		var to = target.transform.position;
		to.y = Convert.ToSingle(args["y"]);
		Launch(target, args, false, to);
	}

	static void Launch(GameObject target, Hashtable args, bool scale, Vector3 to)
	{
		var tween = target.AddComponent<iTween>();
		tween.scale = scale;
		tween.from = scale ? target.transform.localScale : target.transform.position;
		tween.to = to;
		tween.time = Convert.ToSingle(args["time"]);
	}

	public virtual void Update()
	{
		elapsed += Time.deltaTime;
		float t = Math.Min(elapsed / time, 1);
		var value = Vector3.Lerp(from, to, (float)(1 - Math.Cos(Math.PI * t)) / 2);
		if (scale)
			transform.localScale = value;
		else
			transform.position = value;
		enabled = t < 1;
	}
}
