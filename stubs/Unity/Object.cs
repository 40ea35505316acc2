// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
	public Type m_Type0;
	public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
}

// A destroyed object equals null, as in Unity.
public class Object
{
	internal bool m_Dead;
	private string m_Name;

	public virtual string name { get => m_Name; set => m_Name = value; }

	public override string ToString() => name + " (" + GetType().FullName + ")";
	public override bool Equals(object o) => o is Object x ? this == x : o == null && m_Dead;
	public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

	public static bool operator ==(Object a, Object b)
	{
		bool an = (object)a == null || a.m_Dead, bn = (object)b == null || b.m_Dead;
		return an || bn ? an && bn : ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) => !(a == b);
	public static implicit operator bool(Object o) => o != null;

	// Applied at the end of the frame.
	public static void Destroy(Object obj)
	{
		if (obj != null && !Engine.s_Pending.Contains(obj))
			Engine.s_Pending.Add(obj);
	}

	public static void DontDestroyOnLoad(Object target)
	{
		// A component or a GameObject below a root keeps its whole root here, while Unity applies
		// DontDestroyOnLoad only to root GameObjects or components on them and logs a warning
		// otherwise.
		GameObject go = target as GameObject ?? (target as Component)?.gameObject;
		if (go != null)
			go.transform.root.gameObject.m_Keep = true;
	}

	public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
	public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, null);

	/// <summary>
	/// FindObjectOfType&lt;GameObject&gt;() gives null in this stub, because the search matches
	/// components only, unlike Unity, which returns an active GameObject.
	/// </summary>
	public static T FindObjectOfType<T>() where T : Object
	{
		foreach (GameObject r in Engine.s_Roots.ToArray())
		{
			T c = r.GetComponentInChildren<T>();
			if (c != null)
				return c;
		}
		return null;
	}
}

public sealed class GameObject : Object
{
	internal readonly List<Component> m_Comps = new List<Component>();
	internal bool m_Self = true, m_Asset, m_Keep;

	public GameObject() : this("New Game Object") { }
	public GameObject(string name) : this(name, true) { }
	internal GameObject(string name, bool root)
	{
		this.name = name;
		Engine.NewComp(this, typeof(Transform));
		if (root)
			Engine.s_Roots.Add(this);
	}

	public Transform transform => (Transform)m_Comps[0];
	public GameObject gameObject => this;
	public bool activeSelf => m_Self;
	public bool activeInHierarchy => m_Self && !m_Asset && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy);

	public void SetActive(bool value)
	{
		if (m_Self == value)
			return;
		bool was = activeInHierarchy;
		m_Self = value;
		Engine.Changed(this, was);
	}

	// "A/B/C" from a root of the scene; a single name anywhere. Active objects only.
	public static GameObject Find(string name)
	{
		string[] segs = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
		foreach (GameObject r in Engine.s_Roots.ToArray())
		{
			GameObject g = Engine.Find(r.transform, segs, 0, segs.Length == 1);
			if (g != null)
				return g;
		}
		return null;
	}

	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public Component AddComponent(Type componentType)
	{
		foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
		{
			if (GetComponent(r.m_Type0) == null)
				AddComponent(r.m_Type0);
		}
		Component c = Engine.NewComp(this, componentType);
		if (activeInHierarchy)
			Engine.Wake(c);
		return c;
	}

	public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
	public Component GetComponent(Type type) => m_Comps.Find(type.IsInstanceOfType);

	public T GetComponentInParent<T>()
	{
		for (Transform t = transform; t != null; t = t.m_Parent)
		{
			if (t.gameObject.GetComponent(typeof(T)) is T c)
				return c;
		}
		return default;
	}

	public T GetComponentInChildren<T>(bool includeInactive = false)
	{
		T[] a = GetComponentsInChildren<T>(includeInactive);
		return a.Length > 0 ? a[0] : default;
	}
	public T[] GetComponentsInChildren<T>(bool includeInactive = false)
	{
		var list = new List<Component>();
		Engine.Collect(this, typeof(T), includeInactive, list);
		return list.ConvertAll(c => (T)(object)c).ToArray();
	}
}

public class Component : Object
{
	internal GameObject m_Go;

	public GameObject gameObject => m_Go;
	public Transform transform => m_Go.transform;
	public override string name { get => m_Go.name; set => m_Go.name = value; }

	public T GetComponent<T>() => m_Go.GetComponent<T>();
	public Component GetComponent(Type type) => m_Go.GetComponent(type);
	public T GetComponentInParent<T>() => m_Go.GetComponentInParent<T>();
	public T GetComponentInChildren<T>(bool includeInactive = false) => m_Go.GetComponentInChildren<T>(includeInactive);
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_Go.GetComponentsInChildren<T>(includeInactive);
}

public class Behaviour : Component
{
	[SerializeField] private bool m_Enabled = true;

	public bool enabled
	{
		get => m_Enabled;
		set
		{
			if (m_Enabled == value)
				return;
			m_Enabled = value;
			if (!(this is MonoBehaviour mb))
				return;
			if (value && gameObject.activeInHierarchy)
				Engine.Wake(mb);
			else if (!value && mb.m_OnEn)
				Engine.Disable(mb);
		}
	}

	public bool isActiveAndEnabled => m_Enabled && !m_Dead && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
	internal bool m_Awake, m_OnEn, m_Started;

	// Runs to the first yield at once; an inactive object cannot start one (warning, null).
	public Coroutine StartCoroutine(IEnumerator routine)
	{
		if (!gameObject.activeInHierarchy)
		{
			Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
			return null;
		}
		var c = new Coroutine { m_Owner = this, m_Root = routine };
		c.m_Stack.Push(routine);
		EngineLoop.s_Cos.Add(c);
		EngineLoop.Run(c);
		return c;
	}

	public void StopCoroutine(Coroutine routine)
	{
		if (routine != null)
			routine.m_Done = true;
	}
	public void StopCoroutine(IEnumerator routine) => EngineLoop.s_Cos.ForEach(c => c.m_Done |= ReferenceEquals(c.m_Owner, this) && c.m_Root == routine);
	public void StopAllCoroutines() => EngineLoop.s_Cos.ForEach(c => c.m_Done |= ReferenceEquals(c.m_Owner, this));
}

// The scene graph, the life cycle calls (Awake, OnEnable, OnDisable, OnDestroy), Instantiate and Destroy.
internal static class Engine
{
	internal static readonly List<GameObject> s_Roots = new List<GameObject>();
	internal static readonly List<MonoBehaviour> s_Live = new List<MonoBehaviour>();
	internal static readonly List<Object> s_Pending = new List<Object>();
	private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
	private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	// Calls a message method (any access, most derived); an exception is logged, as Unity does.
	internal static void Call(MonoBehaviour mb, string msg)
	{
		Type type = mb.GetType();
		if (!s_Methods.TryGetValue((type, msg), out MethodInfo m))
		{
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(msg, All, null, Type.EmptyTypes, null);
			s_Methods[(type, msg)] = m;
		}
		try
		{
			if (m?.Invoke(mb, null) is IEnumerator e)
				mb.StartCoroutine(e);
		}
		catch (TargetInvocationException ex)
		{
			Debug.LogException(ex.InnerException);
		}
	}

	// Adds the component without life cycle calls; a RectTransform replaces the Transform in place.
	internal static Component NewComp(GameObject go, Type t)
	{
		var old = go.m_Comps.Count > 0 ? (Transform)go.m_Comps[0] : null;
		if (old != null && typeof(Transform).IsAssignableFrom(t) && (t == typeof(Transform) || old.GetType() == t))
			return old;
		var c = (Component)Activator.CreateInstance(t, true);
		c.m_Go = go;
		if (old == null || !(c is Transform nt))
		{
			go.m_Comps.Add(c);
			return c;
		}
		nt.localPosition = old.localPosition;
		nt.localRotation = old.localRotation;
		nt.localScale = old.localScale;
		nt.m_Parent = old.m_Parent;
		if (old.m_Parent != null)
			old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = nt;
		nt.m_Children.AddRange(old.m_Children);
		nt.m_Children.ForEach(ch => ch.m_Parent = nt);
		go.m_Comps[0] = nt;
		return nt;
	}

	internal static void Wake(Component c)
	{
		if (!(c is MonoBehaviour mb) || mb.m_Dead)
			return;
		if (!mb.m_Awake)
		{
			mb.m_Awake = true;
			s_Live.Add(mb);
			Call(mb, "Awake");
		}
		if (mb.enabled && !mb.m_OnEn && !mb.m_Dead && mb.gameObject.activeInHierarchy)
		{
			mb.m_OnEn = true;
			Call(mb, "OnEnable");
		}
	}

	internal static void Disable(MonoBehaviour mb)
	{
		mb.m_OnEn = false;
		Call(mb, "OnDisable");
	}

	internal static void Changed(GameObject go, bool was)
	{
		bool now = go.activeInHierarchy;
		if (!was && now)
			Activate(go);
		else if (was && !now)
			Deactivate(go);
	}

	private static void Activate(GameObject go)
	{
		foreach (Component c in go.m_Comps.ToArray())
		{
			if (!go.activeInHierarchy)
				return;
			Wake(c);
		}
		foreach (Transform ch in go.transform.m_Children.ToArray())
		{
			if (ch.gameObject.m_Self && go.activeInHierarchy)
				Activate(ch.gameObject);
		}
	}

	// OnDisable and the end of coroutines for the subtree.
	private static void Deactivate(GameObject go)
	{
		foreach (Component c in go.m_Comps.ToArray())
		{
			if (!(c is MonoBehaviour mb))
				continue;
			mb.StopAllCoroutines();
			if (mb.m_OnEn)
				Disable(mb);
		}
		foreach (Transform ch in go.transform.m_Children.ToArray())
		{
			if (ch.gameObject.m_Self)
				Deactivate(ch.gameObject);
		}
	}

	internal static void Link(Transform t, Transform p)
	{
		if (t.m_Parent != null)
			t.m_Parent.m_Children.Remove(t);
		else
			s_Roots.Remove(t.gameObject);
		t.m_Parent = p;
		if (p != null)
			p.m_Children.Add(t);
		else if (!t.gameObject.m_Asset)
			s_Roots.Add(t.gameObject);
	}

	internal static void Kill(Object o)
	{
		if (o == null)
			return;
		if (o is GameObject go)
		{
			if (go.activeInHierarchy)
				Deactivate(go);
			KillTree(go);
			go.transform.m_Parent?.m_Children.Remove(go.transform);
			s_Roots.Remove(go);
		}
		else if (o is Transform)
			Debug.LogError("Destroying the transform component is not permitted.");
		else if (o is Component c)
		{
			KillComp(c, true);
			c.m_Go.m_Comps.Remove(c);
		}
		else
			o.m_Dead = true;
	}

	private static void KillTree(GameObject go)
	{
		foreach (Component c in go.m_Comps.ToArray())
			KillComp(c, false);
		go.m_Dead = true;
		foreach (Transform ch in go.transform.m_Children.ToArray())
			KillTree(ch.gameObject);
	}

	private static void KillComp(Component c, bool disable)
	{
		if (c is MonoBehaviour mb)
		{
			mb.StopAllCoroutines();
			if (disable && mb.m_OnEn)
				Disable(mb);
			if (mb.m_Awake)
				Call(mb, "OnDestroy");
			s_Live.Remove(mb);
		}
		c.m_Dead = true;
	}

	internal static void DestroyPending()
	{
		while (s_Pending.Count > 0)
		{
			Object[] a = s_Pending.ToArray();
			s_Pending.Clear();
			Array.ForEach(a, Kill);
		}
	}

	// Path segs[i..] from t (any match at each level), or a single name anywhere below t.
	internal static GameObject Find(Transform t, string[] segs, int i, bool any)
	{
		if (!t.gameObject.activeInHierarchy)
			return null;
		bool match = t.name == segs[i];
		if (match && i == segs.Length - 1)
			return t.gameObject;
		if (!match && !any)
			return null;
		foreach (Transform ch in t.m_Children)
		{
			GameObject g = Find(ch, segs, any ? 0 : i + 1, any);
			if (g != null)
				return g;
		}
		return null;
	}

	internal static void Collect(GameObject go, Type type, bool inactive, List<Component> list)
	{
		if (!inactive && !go.activeInHierarchy)
			return;
		list.AddRange(go.m_Comps.FindAll(type.IsInstanceOfType));
		foreach (Transform ch in go.transform.m_Children)
			Collect(ch.gameObject, type, inactive, list);
	}

	// Instantiate: copies the tree, then the serialized fields, with references into the tree re-pointed.
	internal static Object Clone(Object original, Transform parent, string name)
	{
		GameObject src = original as GameObject ?? (original as Component)?.gameObject;
		// Only a GameObject or a Component can be copied in this stub, and any other Object throws
		// ArgumentException, whereas Unity's Instantiate also copies other Object types such as a
		// Material or a ScriptableObject.
		if (src == null)
			throw new ArgumentException("Instantiate: cannot copy " + original);
		var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
		GameObject copy = CopyTree(src, map);
		copy.name = name ?? src.name + "(Clone)";
		foreach (KeyValuePair<Object, Object> kv in map)
		{
			if (kv.Key is Component)
				CopyFields(kv.Key, kv.Value, typeof(Object), map, 0);
		}
		Link(copy.transform, parent);
		if (copy.activeInHierarchy)
			Activate(copy);
		return map[original];
	}

	private static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map)
	{
		var d = new GameObject(s.name, false) { m_Self = s.m_Self };
		map[s] = d;
		foreach (Component c in s.m_Comps)
			map[c] = NewComp(d, c.GetType());
		foreach (Transform ch in s.transform.m_Children)
		{
			GameObject dc = CopyTree(ch.gameObject, map);
			dc.transform.m_Parent = d.transform;
			d.transform.m_Children.Add(dc.transform);
		}
		return d;
	}

	// Fields Unity serializes: public or [SerializeField], not readonly, [NonSerialized] or of an unserializable type.
	private static void CopyFields(object s, object d, Type stop, Dictionary<Object, Object> map, int depth)
	{
		for (Type t = s.GetType(); t != null && t != stop; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(All))
			{
				if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serialized(f.FieldType))
					f.SetValue(d, CopyValue(f.GetValue(s), map, depth));
			}
		}
	}

	private static bool Serialized(Type t)
	{
		if (t.IsArray)
			return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			return Serialized(t.GetGenericArguments()[0]);
		return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType
				&& !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System"));
	}

	// Arrays, lists and [Serializable] classes are copied (references remapped); objects outside the tree are kept.
	private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
	{
		switch (v)
		{
			case null:
				return null;
			case Object o:
				return map.TryGetValue(o, out Object m) ? m : o;
			case string _:
				return v;
			case Array a:
				Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return r;
			case IList l:
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l)
					nl.Add(CopyValue(e, map, depth + 1));
				return nl;
		}
		Type t = v.GetType();
		if (t.IsValueType || depth > 7)
			return v;
		object n = t.GetConstructor(All & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		CopyFields(v, n, typeof(object), map, depth + 1);
		return n;
	}

	internal static void Reset()
	{
		foreach (GameObject r in s_Roots.ToArray())
			Kill(r);
		s_Roots.Clear();
		s_Live.Clear();
		s_Pending.Clear();
		SceneManager.s_Name = "";
	}
}
