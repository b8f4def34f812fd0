// Stand-in for Unity 4's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour
// and coroutines. The life cycle and the frames are driven by Player (Player.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		/// <summary>An object whose scene was unloaded equals null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Player.objects)
				if (go.Live)
					foreach (Component c in go.comps)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		/// <summary>Clones the object's tree: a new instance of each component, public fields copied,
		/// references inside the tree pointed at the clones.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(go, null, map);
			clone.name = go.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Player.Refresh(clone.transform);
			return map[original];
		}

		static GameObject CloneTree(GameObject go, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject(go.name);
			c.tag = go.tag; c.layer = go.layer; c.activeState = go.activeState;
			map[go] = c; map[go.transform] = c.transform;
			c.transform.SetParentRaw(parent);
			c.transform.localPosition = go.transform.localPosition;
			c.transform.localRotation = go.transform.localRotation;
			c.transform.localScale = go.transform.localScale;
			foreach (Component comp in go.comps)
				if (!(comp is Transform)) map[comp] = c.Add(comp.GetType(), false);
			foreach (Transform child in go.transform.children) CloneTree(child.gameObject, c.transform, map);
			return c;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					// References to objects outside the cloned tree, and any list or array, are
					// copied as they are, so a list field is shared by original and clone; Unity
					// copies serialized lists, and also copies private fields marked
					// SerializeField, which are skipped here.
					object v = f.GetValue(from);
					Object o = v as Object;
					if (!ReferenceEquals(o, null) && map.ContainsKey(o)) v = map[o];
					f.SetValue(to, v);
				}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeState = true;
		readonly Transform _transform;
		/// <summary>
		/// Any string is accepted as a tag, here and in FindGameObjectWithTag; Unity throws when a
		/// tag is not defined in its tag manager.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Player.objects.Add(this);
			_transform = (Transform)Add(typeof(Transform), false);
		}

		public Transform transform { get { return _transform; } }
		public bool activeSelf { get { return activeState; } }
		public bool active { get { return activeState; } set { SetActive(value); } }
		internal bool Live { get { return activeState && !destroyed && (_transform.parent == null || _transform.parent.gameObject.Live); } }

		public void SetActive(bool value)
		{
			if (activeState == value) return;
			activeState = value;
			Player.Refresh(_transform);
		}

		public T AddComponent<T>() where T : Component { return (T)Add(typeof(T), true); }

		internal Component Add(Type type, bool wake)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			comps.Add(c);
			if (c is MonoBehaviour) Player.behaviours.Add((MonoBehaviour)c);
			if (wake) Player.Refresh(_transform);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in comps)
				if (c is T && !c.destroyed) return (T)c;
			return null;
		}

		public void SendMessage(string methodName) { Send(methodName, null, false); }
		public void SendMessage(string methodName, object value) { Send(methodName, value, true); }

		internal void Send(string methodName, object value, bool hasValue)
		{
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Player.Send(c, methodName, value, hasValue);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Player.objects)
				if (go.Live && go.tag == tag) return go;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

		public T GetComponentInChildren<T>() where T : Component
		{
			if (!gameObject.Live) return null;
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
				if (found == null) found = child.GetComponentInChildren<T>();
			return found;
		}
	}

	public class Transform : Component
	{
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value.Normalized(); } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		internal Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = (_parent == null ? value : _parent.rotation.Inverse() * value).Normalized(); }
		}

		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 d = rotation.Inverse() * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
		}

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				SetParentRaw(value);
				position = p;
				rotation = r;
				Player.Refresh(this);
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = value;
			if (value != null) value.children.Add(this);
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour) Player.Sync((MonoBehaviour)this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			Player.coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Player.Send(this, methodName, null, false)); }

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Player.coroutines)
				if (c.owner == this) c.done = true;
		}

		public void Invoke(string methodName, float time) { Player.invokes.Add(new Player.Invocation { target = this, method = methodName, at = Player.time + time }); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine: yields null or a number (next frame), WaitForSeconds or another Coroutine.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator _routine;
		internal bool done;
		Coroutine _waitFor;
		double _resumeAt;
		int _frame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; _routine = routine; done = routine == null; }

		internal void Step()
		{
			if (done || _frame == Player.frame || Player.time < _resumeAt - 1e-6 || (_waitFor != null && !_waitFor.done)) return;
			_frame = Player.frame;
			try
			{
				if (!_routine.MoveNext()) { done = true; return; }
			}
			catch (Exception e) { done = true; Player.Error(e); return; }
			object y = _routine.Current;
			_waitFor = y as Coroutine;
			WaitForSeconds wait = y as WaitForSeconds;
			_resumeAt = wait != null ? Player.time + wait.seconds : 0;
		}
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenuAttribute : Attribute
	{
		public ContextMenuAttribute(string itemName) { }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// <summary>Game Center is not used by the scripts beyond their using directive.</summary>
	public class GameCenterPlatform { }
}
