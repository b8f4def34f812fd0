// Stand-in for the iTween plug-in: each tween is a component on the tweened object that advances by
// Time.deltaTime each frame, ends exactly on its target and sends its onupdate and oncomplete messages.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string _kind;
	Hashtable _args;
	Vector3 _from, _to;
	float _time, _elapsed;
	Vector3 _amount;

	/// <summary>A table of name, value pairs whose names match without case.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void Init(GameObject target) { }

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 p = target.transform.position;
		Start(target, "MoveTo", args, p, new Vector3(Get(args, "x", p.x), Get(args, "y", p.y), Get(args, "z", p.z)));
	}

	/// <summary>"z" is an absolute angle; the turn takes the short way round.</summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		float from = target.transform.rotation.ZAngle(), to = Get(args, "z", from);
		float delta = (to - from) % 360;
		if (delta > 180) delta -= 360;
		if (delta < -180) delta += 360;
		Start(target, "RotateTo", args, new Vector3(0, 0, to - delta), new Vector3(0, 0, to));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 s = target.transform.localScale;
		Vector3 to = args.ContainsKey("scale") ? (Vector3)args["scale"] : new Vector3(Get(args, "x", s.x), Get(args, "y", s.y), Get(args, "z", s.z));
		Start(target, "ScaleTo", args, s, to);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Start(target, "ValueTo", args, new Vector3(Get(args, "from", 0), 0, 0), new Vector3(Get(args, "to", 0), 0, 0));
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Vector3 p = target.transform.position;
		Start(target, "ShakePosition", Hash("time", time), p, p)._amount = amount;
	}

	public static void ShakeScale(GameObject target, Hashtable args)
	{
		Vector3 s = target.transform.localScale;
		Start(target, "ShakeScale", args, s, s)._amount = new Vector3(Get(args, "x", 0), Get(args, "y", 0), Get(args, "z", 0));
	}

	public static void Stop(GameObject target) { Stop(target, null); }

	/// <summary>Stops the tweens of one kind (MoveTo, ValueTo …) on the object, or all of them.</summary>
	public static void Stop(GameObject target, string type)
	{
		iTween t;
		while ((t = Find(target, type)) != null) Player.Remove(t);
	}

	static iTween Find(GameObject target, string type)
	{
		foreach (Component c in target.comps)
		{
			iTween t = c as iTween;
			if (t != null && (type == null || string.Equals(t._kind, type, StringComparison.OrdinalIgnoreCase))) return t;
		}
		return null;
	}

	static float Get(Hashtable args, string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

	static iTween Start(GameObject target, string kind, Hashtable args, Vector3 from, Vector3 to)
	{
		iTween t = target.AddComponent<iTween>();
		t._kind = kind; t._args = args; t._from = from; t._to = to;
		t._time = args.ContainsKey("speed") && !args.ContainsKey("time") ? Vector3.Distance(from, to) / Get(args, "speed", 1) : Get(args, "time", 1);
		return t;
	}

	void Update()
	{
		_elapsed += Time.deltaTime;
		float k = _time <= 0 ? 1 : Mathf.Clamp01(_elapsed / _time);
		if (_time - _elapsed < 1e-4f) k = 1;
		Vector3 v = Vector3.Lerp(_from, _to, k);
		Vector3 shake = Vector3.Scale(_amount, new Vector3(Wobble(), Wobble(), Wobble())) * (1 - k);
		switch (_kind)
		{
			case "MoveTo": transform.position = v; break;
			case "RotateTo": transform.rotation = Quaternion.Euler(0, 0, v.z); break;
			case "ScaleTo": transform.localScale = v; break;
			case "ShakePosition": transform.position = v + shake; break;
			case "ShakeScale": transform.localScale = v + shake; break;
		}
		if (_kind == "ValueTo") Message("onupdate", v.x, true);
		else Message("onupdate", null, false);
		if (destroyed || k < 1) return;
		Player.Remove(this);
		Message("oncomplete", null, false);
	}

	float Wobble() { return UnityEngine.Random.Range(-100, 101) / 100f; }

	void OnDisable()
	{
		if (_kind == "ShakePosition") transform.position = _from;
		if (_kind == "ShakeScale") transform.localScale = _from;
		if (!destroyed) Player.Remove(this);
	}

	void Message(string key, object value, bool hasValue)
	{
		if (destroyed && key == "onupdate") return;
		string method = _args[key] as string;
		if (method == null) return;
		GameObject target = _args[key + "target"] as GameObject ?? gameObject;
		if (hasValue) target.SendMessage(method, value);
		else target.SendMessage(method);
	}
}
