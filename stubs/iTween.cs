// Small working replacement for the iTween tween library: the MoveTo calls that the scripts make, moved
// over the frames of the player loop, with the oncomplete message at the end.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutBounce,
	}

	Hashtable args;
	Vector3 from;
	Vector3 to;
	float startTime;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		// An odd trailing argument is dropped here; iTween's Hash logs an error and returns null
		// instead.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.startTime = Time.time;
		tween.from = tween.to = tween.Position;
		tween.to = args["position"] is Vector3 position ? position : tween.to;
		tween.to.x = args["x"] is float x ? x : tween.to.x;
		tween.to.y = args["y"] is float y ? y : tween.to.y;
	}

	Vector3 Position
	{
		get { return Equals(args["islocal"], true) ? transform.localPosition : transform.position; }
		set { if (Equals(args["islocal"], true)) transform.localPosition = value; else transform.position = value; }
	}

	void Update()
	{
		float t = System.Math.Min(1f, (Time.time - startTime) / (args["time"] is float time ? time : 1f));
		// Without an easetype this stub moves linearly, unlike iTween, whose default ease is
		// easeOutExpo.
		Position = from + (to - from) * (Equals(args["easetype"], EaseType.easeOutBounce) ? Bounce(t) : t);
		if (t >= 1f)
		{
			Destroy(this);
			if (args["oncomplete"] is string message)
			{
				((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(message, args["oncompleteparams"]);
			}
		}
	}

	static float Bounce(float t)
	{
		float[] ends = { 1f / 2.75f, 2f / 2.75f, 2.5f / 2.75f, 1f };
		float[] mids = { 0f, 1.5f / 2.75f, 2.25f / 2.75f, 2.625f / 2.75f };
		float[] lifts = { 0f, 0.75f, 0.9375f, 0.984375f };
		int i = 0;
		while (t > ends[i] && i < 3)
		{
			i++;
		}
		return 7.5625f * (t - mids[i]) * (t - mids[i]) + lifts[i];
	}
}
