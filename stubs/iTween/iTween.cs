// Stand-in for iTween, in the game's modified form: Hash takes PARAM_LIST keys or plain string keys,
// and each tween is an iTween component on its target that the frame loop runs from the start to the
// end values (delay, time, ease, local or world, loop types), then calls its end callback (a method
// name sent to a target object, or an Action). ValueTo reports the running value each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Hash keys; each one stands for the plain key of the same index in PARAM_KEY
	/// </summary>
	public enum PARAM_LIST
	{
		X,
		Y,
		Z,
		TIME,
		DELAY,
		EASE_TYPE,
		LOOP_TYPE,
		IS_LOCAL,
		COLOR,
		FROM,
		TO,
		CALL_END_METHOD,
		CALL_END_METHOD_TARGET,
		CALL_UPDATE_METHOD,
		IGNORE_TIME_SCLAE,
	}
	private static readonly string[] PARAM_KEY =
	{
		"x", "y", "z", "time", "delay", "easetype", "looptype", "islocal", "color", "from", "to",
		"oncomplete", "oncompletetarget", "onupdate", "ignoretimescale",
	};

	public enum EaseType
	{
		linear,
		easeOutQuad,
		easeInOutQuad,
		easeOutCubic,
		easeOutQuart,
		easeOutExpo,
		easeInOutSine,
		easeInBack,
		easeOutBack,
		easeOutBounce,
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong,
	}

	private Hashtable args;
	private string type;		// move, rotate, scale, color, value, shake (what Stop(go, type) matches)
	private string method;		// to, from, add; position, rotation for shakes
	private float time;
	private float delay;
	private float elapsed;
	private EaseType easeType;
	private LoopType loopType;
	private bool isLocal;
	private bool ignoreTimeScale;
	private bool begun;
	private bool reverse;
	private bool[] axes = new bool[3];
	private Vector3 from;
	private Vector3 to;			// end values; the amounts for a shake
	private Color colorTo;
	private List<(object obj, PropertyInfo prop, Color from)> colorHolders;

	//--------------------------------------------------------------
	// 呼び出し
	//--------------------------------------------------------------
	public static Hashtable Hash(params object[] _args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < _args.Length; i += 2)
			table[_args[i] is PARAM_LIST key ? PARAM_KEY[(int)key] : ((string)_args[i]).ToLowerInvariant()] = _args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject _target, Hashtable _args) { Launch(_target, _args, "move", "to"); }
	public static void MoveFrom(GameObject _target, Hashtable _args) { Launch(_target, _args, "move", "from"); }
	public static void MoveAdd(GameObject _target, Hashtable _args) { Launch(_target, _args, "move", "add"); }
	public static void RotateTo(GameObject _target, Hashtable _args) { Launch(_target, _args, "rotate", "to"); }
	public static void RotateAdd(GameObject _target, Hashtable _args) { Launch(_target, _args, "rotate", "add"); }
	public static void ScaleTo(GameObject _target, Hashtable _args) { Launch(_target, _args, "scale", "to"); }
	public static void ScaleFrom(GameObject _target, Hashtable _args) { Launch(_target, _args, "scale", "from"); }
	public static void ColorTo(GameObject _target, Hashtable _args) { Launch(_target, _args, "color", "to"); }
	public static void ValueTo(GameObject _target, Hashtable _args) { Launch(_target, _args, "value", "to"); }
	public static void ShakePosition(GameObject _target, Hashtable _args) { Launch(_target, _args, "shake", "position"); }
	public static void ShakeRotation(GameObject _target, Hashtable _args) { Launch(_target, _args, "shake", "rotation"); }

	/// <summary>
	/// Stops the tweens of that one object (all, or those of one type such as "move")
	/// </summary>
	public static void Stop(GameObject _target) { Stop(_target, null); }
	public static void Stop(GameObject _target, string _type)
	{
		foreach (iTween tween in _target.GetComponents<iTween>())
			if (_type == null || tween.type == _type) DestroyImmediate(tween);
	}

	/// <summary>
	/// The number of tweens running (or waiting for their delay) on that one object
	/// </summary>
	public static int Count(GameObject _target) { return _target.GetComponents<iTween>().Length; }

	/// <summary>
	/// Draws the path as gizmos in the editor: nothing to draw here
	/// </summary>
	public static void DrawPath(Transform[] _path) { }

	private static void Launch(GameObject _target, Hashtable _args, string _type, string _method)
	{
		iTween tween = _target.AddComponent<iTween>();
		tween.args = _args;
		tween.type = _type;
		tween.method = _method;
		tween.time = _args.ContainsKey("time") ? Convert.ToSingle(_args["time"]) : 1f;
		tween.delay = _args.ContainsKey("delay") ? Convert.ToSingle(_args["delay"]) : 0f;
		tween.easeType = _args["easetype"] is EaseType ease ? ease : EaseType.easeOutExpo;
		tween.loopType = _args["looptype"] is LoopType loop ? loop : LoopType.none;
		tween.isLocal = _args["islocal"] is bool local && local;
		tween.ignoreTimeScale = _args["ignoretimescale"] is bool ignore && ignore;
		// a From tween puts the object at its start values at once, delay or not
		if (_method == "from") tween.Begin();
	}

	//--------------------------------------------------------------
	// 毎フレーム
	//--------------------------------------------------------------
	private void Update()
	{
		// a copy made by Instantiate carries no tween
		if (args == null)
		{
			Destroy(this);
			return;
		}
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun) Begin();
		float t = time <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / time);
		Apply(reverse ? 1f - t : t);
		if (t < 1f) return;

		// one run is over: a loop starts again (after its delay), a pingPong turns back
		if (loopType == LoopType.none)
		{
			DestroyImmediate(this);
			Call("oncomplete", null);
			return;
		}
		elapsed = Mathf.Max(0f, elapsed - delay - time);
		if (loopType == LoopType.pingPong) reverse = !reverse;
		Call("oncomplete", null);
	}

	/// <summary>
	/// Takes the start values from the object and the end values from the arguments
	/// </summary>
	private void Begin()
	{
		begun = true;
		if (type == "color")
		{
			colorTo = (Color)args["color"];
			colorHolders = new List<(object, PropertyInfo, Color)>();
			foreach (Component c in GetComponentsInChildren<Component>(true))
			{
				// what the object shows: a color property (sprite, text…), else its material's color
				object obj = c;
				PropertyInfo prop = ColorProperty(c.GetType());
				if (prop == null)
				{
					obj = c.GetType().GetProperties().FirstOrDefault(p => p.Name == "material")?.GetValue(c);
					prop = obj == null ? null : ColorProperty(obj.GetType());
				}
				if (prop != null) colorHolders.Add((obj, prop, (Color)prop.GetValue(obj)));
			}
			return;
		}
		if (type == "value")
		{
			from.x = Convert.ToSingle(args["from"]);
			to.x = Convert.ToSingle(args["to"]);
			return;
		}

		Vector3 now = Get(), given = Vector3.zero;
		if ((args["position"] ?? args["rotation"]) is Vector3 all)
		{
			given = all;
			axes[0] = axes[1] = axes[2] = true;
		}
		for (int i = 0; i < 3; i++)
		{
			if (!args.ContainsKey(PARAM_KEY[i])) continue;
			given[i] = Convert.ToSingle(args[PARAM_KEY[i]]);
			axes[i] = true;
		}
		Vector3 mixed = now;
		for (int i = 0; i < 3; i++) if (axes[i]) mixed[i] = given[i];

		switch (method)
		{
			case "to": from = now; to = mixed; break;
			case "from": from = mixed; to = now; Set(from); break;
			case "add": from = now; to = now + given; break;
			default: from = now; to = given; break;	// shake: the amounts
		}
	}

	/// <summary>
	/// Puts the object at the point _p (0 to 1) of the run
	/// </summary>
	private void Apply(float _p)
	{
		float e = _p >= 1f ? 1f : _p <= 0f ? 0f : Ease(easeType, _p);
		switch (type)
		{
			case "color":
				foreach (var holder in colorHolders) holder.prop.SetValue(holder.obj, holder.from + (colorTo - holder.from) * e);
				break;
			case "value":
				Call("onupdate", from.x + (to.x - from.x) * e);
				break;
			case "shake":
				// random offsets that die out over the time, ending back at the start
				Vector3 offset = new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z));
				SetAxes(from + offset * (1f - Mathf.Clamp01(_p)));
				break;
			default:
				SetAxes(Vector3.LerpUnclamped(from, to, e));
				break;
		}
	}

	/// <summary>
	/// Positions and scales change only the axes this tween drives (two tweens may share an object);
	/// rotations are set whole, from the angles taken at the start
	/// </summary>
	private void SetAxes(Vector3 _v)
	{
		if (IsRotation())
		{
			Set(_v);
			return;
		}
		Vector3 now = Get();
		for (int i = 0; i < 3; i++) if (axes[i]) now[i] = _v[i];
		Set(now);
	}

	private bool IsRotation() { return type == "rotate" || method == "rotation"; }

	private Vector3 Get()
	{
		if (type == "scale") return transform.localScale;
		if (IsRotation()) return isLocal ? transform.localEulerAngles : transform.eulerAngles;
		return isLocal ? transform.localPosition : transform.position;
	}

	private void Set(Vector3 _v)
	{
		if (type == "scale") transform.localScale = _v;
		else if (IsRotation() && isLocal) transform.localEulerAngles = _v;
		else if (IsRotation()) transform.eulerAngles = _v;
		else if (isLocal) transform.localPosition = _v;
		else transform.position = _v;
	}

	/// <summary>
	/// Calls the callback of _key ("oncomplete", "onupdate"): a method name sent to its target
	/// ("...target", default this object), or an Action
	/// </summary>
	private void Call(string _key, object _value)
	{
		switch (args[_key])
		{
			case string name:
				GameObject target = args[_key + "target"] as GameObject ?? gameObject;
				target.SendMessage(name, _value, SendMessageOptions.DontRequireReceiver);
				break;
			case Action action:
				action();
				break;
			case Action<object> update:
				update(_value);
				break;
		}
	}

	private static PropertyInfo ColorProperty(Type _type)
	{
		return _type.GetProperties().FirstOrDefault(p => p.Name == "color" && p.PropertyType == typeof(Color) && p.CanWrite);
	}

	//--------------------------------------------------------------
	// イージング
	//--------------------------------------------------------------
	private static float Ease(EaseType _type, float _t)
	{
		const float BACK = 1.70158f;
		switch (_type)
		{
			case EaseType.easeOutQuad: return 1f - (1f - _t) * (1f - _t);
			case EaseType.easeInOutQuad: return _t < 0.5f ? 2f * _t * _t : 1f - 2f * (1f - _t) * (1f - _t);
			case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - _t, 3f);
			case EaseType.easeOutQuart: return 1f - Mathf.Pow(1f - _t, 4f);
			case EaseType.easeOutExpo: return easeOutExpo(0f, 1f, _t);
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(Mathf.PI * _t)) * 0.5f;
			case EaseType.easeInBack: return _t * _t * ((BACK + 1f) * _t - BACK);
			case EaseType.easeOutBack: { float u = _t - 1f; return u * u * ((BACK + 1f) * u + BACK) + 1f; }
			case EaseType.easeOutBounce:
				if (_t < 1f / 2.75f) return 7.5625f * _t * _t;
				if (_t < 2f / 2.75f) { _t -= 1.5f / 2.75f; return 7.5625f * _t * _t + 0.75f; }
				if (_t < 2.5f / 2.75f) { _t -= 2.25f / 2.75f; return 7.5625f * _t * _t + 0.9375f; }
				_t -= 2.625f / 2.75f;
				return 7.5625f * _t * _t + 0.984375f;
			default: return _t;
		}
	}

	public static float easeOutExpo(float _start, float _end, float _value)
	{
		return (_end - _start) * (1f - Mathf.Pow(2f, -10f * _value)) + _start;
	}
}
