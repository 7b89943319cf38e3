// Stand-in for Unity's Object: names, destruction at the end of the frame, the null comparison of destroyed
// objects, Instantiate (deep copy of a GameObject tree) and FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		int instanceId = nextId++;
		string objName;
		internal bool destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return objName ?? "";
		}

		internal virtual void SetName(string value)
		{
			objName = value;
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		internal virtual bool IsAlive
		{
			get { return !destroyed; }
		}

		static bool Alive(Object o)
		{
			return !ReferenceEquals(o, null) && o.IsAlive;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aa = Alive(a), ba = Alive(b);
			if (!aa || !ba)
				return aa == ba;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return !IsAlive;
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (!Alive(obj))
				return;
			EngineLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyObject(Object obj, float t = 0f)
		{
			Destroy(obj, t);
		}

		/// <summary>
		/// The allowDestroyingAssets argument is ignored here, whereas Unity refuses to destroy an
		/// asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
		{
			if (!Alive(obj))
				return;
			EngineLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null)
				return;
			// Unity keeps root objects alone, so one that the editor wired under a holder and that keeps itself stood at
			// the scene's root.
			if (go.wired && !go.isAsset && go.transform.parent != null)
				go.transform.SetParentRaw(null);
			// A child object here marks its whole tree, from the root, to be kept, with no
			// warning; Unity warns that only root objects can be kept.
			go.transform.root.gameObject.keepOnLoad = true;
		}

		internal virtual void OnDestroyed()
		{
		}

		public static Object Instantiate(Object original)
		{
			return Copier.Copy(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Copier.Copy(original, null);
			Transform t = Copier.TransformOf(copy);
			if (t != null) {
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Copier.Copy(original, parent);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Copier.Copy(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Copier.Copy(original, parent);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineLoop.FindObjects(type))
				return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return new List<Object>(EngineLoop.FindObjects(type)).ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineLoop.FindObjects(typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = nextId++;
			copy.destroyed = false;
			return copy;
		}
	}

	// Instantiate: copies a GameObject tree (or a plain asset), then points the references inside the copies that
	// lead into the original tree at their copies.
	static class Copier
	{
		internal static Transform TransformOf(Object o)
		{
			if (o is GameObject)
				return ((GameObject)o).transform;
			if (o is Component)
				return ((Component)o).transform;
			return null;
		}

		internal static Object Copy(Object original, Transform parent)
		{
			if (ReferenceEquals(original, null))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null) {
				// Assets other than Material are cloned memberwise, so their reference fields,
				// such as a texture's pixel array, stay shared with the original; Unity's
				// Instantiate gives an independent copy.
				Object plain = original is Material ? new Material((Material)original) : original.ShallowCopy();
				plain.name = original.name + "(Clone)";
				return plain;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> copies = new List<Component>();
			GameObject root = CopyTree(go, map, copies);
			root.name = go.name + "(Clone)";
			root.isPrefab = false;
			foreach (Component c in copies)
				Remap(c, map);
			bool active = go.activeSelf || go.isPrefab;
			if (parent != null)
				root.transform.SetParentRaw(parent);
			EngineLoop.Register(root, true);
			root.activeSelfRaw = false;
			if (active)
				root.SetActive(true);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<Component> copies)
		{
			GameObject dst = new GameObject(src.name, false);
			map[src] = dst;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.isStatic = src.isStatic;
			dst.activeSelfRaw = src.activeSelf;
			dst.isPrefab = src.isPrefab;
			dst.wired = src.wired;
			dst.bare = src.bare;
			foreach (Component c in src.components) {
				if (!c.IsAlive)
					continue;
				Component cc;
				if (c is Transform) {
					cc = dst.transform;
					((Transform)c).CopyValuesTo((Transform)cc);
				} else {
					// The component is cloned memberwise, so fields Unity does not serialize keep
					// the original's values here, while in a Unity copy they hold what a new
					// instance starts with.
					cc = (Component)c.ShallowCopy();
					cc.ResetEngineState(dst);
					dst.components.Add(cc);
					copies.Add(cc);
				}
				map[c] = cc;
			}
			foreach (Transform child in src.transform.children) {
				GameObject childCopy = CopyTree(child.gameObject, map, copies);
				childCopy.transform.SetParentRaw(dst.transform);
			}
			return dst;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly)
						continue;
					object v = f.GetValue(c);
					if (v == null)
						continue;
					object nv = RemapValue(v, map, FieldFiller.Serialized(f));
					if (!ReferenceEquals(nv, v))
						f.SetValue(c, nv);
				}
			}
		}

		// A serialized value of a plain [Serializable] class is copied as Unity's serialization copies it: a new instance
		// holding the original's serialized fields.
		static object RemapValue(object v, Dictionary<Object, Object> map, bool serialized = false)
		{
			if (v == null)
				return null;
			if (serialized && FieldFiller.Plain(v.GetType())) {
				object copy = Activator.CreateInstance(v.GetType(), true);
				for (Type t = v.GetType(); t != typeof(object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (FieldFiller.Serialized(f))
							f.SetValue(copy, RemapValue(f.GetValue(v), map, true));
					}
				}
				return copy;
			}
			Object o = v as Object;
			if (o != null) {
				Object to;
				return map.TryGetValue(o, out to) ? to : v;
			}
			Array a = v as Array;
			if (a != null && a.Rank == 1) {
				Array na = (Array)a.Clone();
				for (int i = 0; i < na.Length; i++) {
					object e = na.GetValue(i);
					if (e is Object || serialized)
						na.SetValue(RemapValue(e, map, serialized), i);
				}
				return na;
			}
			Type vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)) {
				IList src = (IList)v;
				IList nl = (IList)Activator.CreateInstance(vt);
				foreach (object e in src)
					nl.Add(e is Object || serialized ? RemapValue(e, map, serialized) : e);
				return nl;
			}
			return v;
		}
	}
}
