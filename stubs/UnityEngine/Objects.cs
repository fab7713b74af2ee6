// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, Transform and RectTransform, with Instantiate's copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Object
	{
		string objName;
		internal bool destroyed;

		public string name
		{
			get { return this is Component c ? c.gameObject.name : objName; }
			set { if (this is Component c) c.gameObject.name = value; else objName = value; }
		}

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && Dead(this);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

		// Takes effect at the end of the frame (or t seconds of game time later).
		public static void Destroy(Object obj, float t = 0f) { if (obj) EngineHost.destroys.Add((obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { EngineHost.Kill(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Called on a child, this stub keeps that child's whole root hierarchy; Unity acts
			// only on root objects and just warns when given a child.
			if (go) go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineHost.objects.ToArray())
				if (EngineHost.Running(go))
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in EngineHost.objects.ToArray())
				if (EngineHost.Running(go))
					foreach (Component c in go.components)
						if (c is T t && !c.destroyed) found.Add(t);
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Copy(original, null, false, Vector3.zero, Quaternion.identity);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Copy(original, parent, false, Vector3.zero, Quaternion.identity);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Copy(original, null, true, position, rotation);

		// Copies the hierarchy with every instance field of its components; references into the copy are re-pointed at
		// the copies, arrays, lists and [Serializable] plain classes are copied, other references shared.
		static Object Copy(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			Clone(src, map, made);
			foreach (KeyValuePair<object, object> kv in map) CopyFields(kv.Key, kv.Value, map);
			foreach (GameObject go in made)
			{
				go.keep = go.prefab = false;
				EngineHost.objects.Add(go);
				foreach (Component c in go.components)
					if (c is MonoBehaviour b)
					{
						b.awoken = b.started = b.isOn = false;
						EngineHost.behaviours.Add(b);
					}
			}
			GameObject root = made[0];
			root.name = src.name + "(Clone)";
			Transform t = root.transform;
			t.parentTr = null;
			if (parent) t.Attach(parent);
			else if (placed) { t.localPosition = position; t.localRotation = rotation; }
			else { t.localPosition = src.transform.position; t.localRotation = src.transform.rotation; }
			EngineHost.Sync(root);
			return (Object)map[original];
		}

		static void Clone(GameObject go, Dictionary<object, object> map, List<GameObject> made)
		{
			GameObject c = (GameObject)RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
			map[go] = c;
			made.Add(c);
			foreach (Component comp in go.components) map[comp] = RuntimeHelpers.GetUninitializedObject(comp.GetType());
			foreach (Transform child in go.transform.children) Clone(child.gameObject, map, made);
		}

		static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			Type type = from.GetType();
			if (!fields.TryGetValue(type, out List<FieldInfo> list))
			{
				list = new List<FieldInfo>();
				for (Type t = type; t != null; t = t.BaseType)
					list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
				fields[type] = list;
			}
			// Every instance field is copied, private and unserialized ones too, onto an object
			// whose constructor and field initializers never ran; Unity's Instantiate copies only
			// serialized fields, and the clone's other fields keep the values their initializers
			// give.
			foreach (FieldInfo f in list) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map));
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep, prefab;
		Transform tr;
		bool active = true;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tr = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			tr.gameObject = this;
			this.components.Add(tr);
			EngineHost.objects.Add(this);
			foreach (Type t in components)
				if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (tr.parentTr == null || tr.parentTr.gameObject.activeInHierarchy);
		public bool CompareTag(string tag) => this.tag == tag;

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			EngineHost.Sync(this);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) EngineHost.behaviours.Add(b);
			EngineHost.SyncComponent(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.parentTr)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		// Active objects only.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (c is T t) found.Add(t);
			foreach (Transform child in go.tr.children) Collect(child.gameObject, found);
		}

		// Active objects of the running scene only.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.objects)
				if (go.name == name && EngineHost.Running(go)) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// Any tag string is accepted here, and one that no object carries gives an empty
			// array; Unity throws when the tag is not defined in its tag list.
			return EngineHost.objects.FindAll(go => go.tag == tag && EngineHost.Running(go)).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag(string tag) => gameObject.tag == tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		bool on = true;

		// A script gets OnEnable or OnDisable when this changes while its object is active.
		public bool enabled
		{
			get { return on; }
			set { if (on != value) { on = value; EngineHost.SyncComponent(this); } }
		}
	}

	public class Transform : Component
	{
		internal Transform parentTr;
		internal List<Transform> children = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		/// <summary>
		/// Read-only in this stub; in Unity localEulerAngles can also be set.
		/// </summary>
		public Vector3 localEulerAngles => lr.eulerAngles;

		public Vector3 position
		{
			get { return parentTr != null ? parentTr.TransformPoint(lp) : lp; }
			set { lp = parentTr != null ? parentTr.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return parentTr != null ? parentTr.rotation * lr : lr; }
			set { lr = parentTr != null ? Quaternion.Inverse(parentTr.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale => parentTr != null ? Vector3.Scale(parentTr.lossyScale, ls) : ls;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Transform root => parentTr != null ? parentTr.root : this;
		public Transform parent { get { return parentTr; } set { SetParent(value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			p = lp + lr * Vector3.Scale(ls, p);
			return parentTr != null ? parentTr.TransformPoint(p) : p;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTr != null) p = parentTr.InverseTransformPoint(p);
			p = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(Div(p.x, ls.x), Div(p.y, ls.y), Div(p.z, ls.z));
		}

		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public void SetParent(Transform parent) { SetParent(parent, true); }

		// worldPositionStays keeps the world pose; otherwise the local values stay.
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			Attach(parent);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
				ls = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
			EngineHost.Sync(gameObject);
		}

		internal void Attach(Transform parent)
		{
			if (parentTr != null) parentTr.children.Remove(this);
			parentTr = parent;
			if (parent != null) parent.children.Add(this);
		}

		// About the local axes; Space.World is not used with Rotate.
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) { lr = lr * Quaternion.Euler(eulers); }

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}
	}

	public sealed class RectTransform : Transform
	{
		internal RectTransform() { }

		/// <summary>
		/// Here it is just the local x and y, with no anchors or pivot taken into account; in Unity
		/// it is measured from the anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta { get; set; }
	}
}
