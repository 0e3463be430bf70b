// Stand-in for the iTween tweening library: a tween is a component on its target that moves the
// local position or scale in a straight line and reaches the target value when its time is up.
// iTweenEvent keeps named tween settings and, when played, sends its oncomplete message.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	bool scale;
	Vector3 from, to;
	float start, time;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Begin(target, true, scale, time);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Begin(target, false, (Vector3)args["position"], System.Convert.ToSingle(args["time"]));
	}

	static void Begin(GameObject target, bool scale, Vector3 to, float time)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.scale = scale;
		tween.from = scale ? target.transform.localScale : target.transform.localPosition;
		tween.to = to;
		tween.start = Time.time;
		tween.time = time;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in Object.FindObjectsOfType(typeof(iTween)))
			if (tween.gameObject == target) Destroy(tween);
	}

	void Update()
	{
		Vector3 value = Vector3.Lerp(from, to, time <= 0 ? 1 : (Time.time - start) / time);
		if (scale) transform.localScale = value;
		else transform.localPosition = value;
		if (Time.time - start >= time) Destroy(this);
	}
}

public class iTweenEvent : MonoBehaviour
{
	public string tweenName = "";
	public Dictionary<string, object> Values = new Dictionary<string, object>();

	public static iTweenEvent GetEvent(GameObject obj, string name)
	{
		foreach (Component c in obj.components)
		{
			iTweenEvent evt = c as iTweenEvent;
			if (evt != null && evt.tweenName == name) return evt;
		}
		return null;
	}

	/// <summary>When "time" is up, "oncomplete" goes to "oncompletetarget" with "oncompleteparams".</summary>
	public void Play()
	{
		object message, target, parameters, time;
		Values.TryGetValue("oncomplete", out message);
		Values.TryGetValue("oncompletetarget", out target);
		Values.TryGetValue("oncompleteparams", out parameters);
		Values.TryGetValue("time", out time);
		Engine.After(time == null ? 0f : System.Convert.ToSingle(time), () => {
			GameObject go = (target as GameObject) ?? gameObject;
			if (message != null && go != null) go.SendMessage((string)message, parameters);
		});
	}
}
