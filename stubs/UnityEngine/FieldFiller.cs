// Stand-in for what the Unity editor would have wired into scenes and prefabs: the serialized fields of a new
// component get child objects, empty strings and empty collections (see DESIGN.md, "What the editor would have
// wired").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class FieldFiller
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The component types being filled further up the chain.
		static readonly List<Type> filling = new List<Type>();

		static readonly Assembly stubs = typeof(FieldFiller).Assembly;

		internal static void Fill(Component c)
		{
			Type type = c.GetType();
			// The other stand-ins' own fields are theirs to set: only the game's classes are wired.
			if (type.Assembly == stubs)
				return;
			filling.Add(type);
			try {
				for (Type t = type; t != null && t.Assembly != stubs; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(Declared)) {
						if (Serialized(f) && f.GetValue(c) == null)
							FillField(c, f);
					}
				}
			} finally {
				filling.RemoveAt(filling.Count - 1);
			}
			if (EngineLoop.Filled != null)
				EngineLoop.Filled(c);
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static void FillField(Component c, FieldInfo f)
		{
			Type ft = f.FieldType;
			if (ft == typeof(string)) {
				f.SetValue(c, "");
			} else if (ft.IsArray && ft.GetArrayRank() == 1) {
				f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
			} else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) {
				f.SetValue(c, Activator.CreateInstance(ft));
			} else if (ft == typeof(GameObject)) {
				string baseName = Capitalise(f.Name);
				foreach (string suffix in new[] { "Prefab", "Obj" }) {
					if (baseName.EndsWith(suffix) && baseName.Length > suffix.Length) {
						baseName = baseName.Substring(0, baseName.Length - suffix.Length);
						break;
					}
				}
				Type mb = FindBehaviour(baseName);
				if (mb != null && filling.Contains(mb))
					return;
				GameObject child = MakeChild(c, f.Name, mb);
				child.bare = mb == null;
				if (mb != null)
					child.AddComponent(mb);
				f.SetValue(c, child);
			} else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !filling.Contains(ft)
					&& ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour)) {
				GameObject child = MakeChild(c, f.Name, ft);
				f.SetValue(c, child.AddComponent(ft));
			}
		}

		static GameObject MakeChild(Component holder, string fieldName, Type component)
		{
			GameObject child = new GameObject(fieldName, holder.gameObject.registered);
			child.isAsset = holder.gameObject.isAsset;
			child.wired = true;
			bool prefab = fieldName.EndsWith("Prefab") || (component != null && EngineLoop.IsPrefab != null && EngineLoop.IsPrefab(component));
			if (prefab) {
				child.activeSelfRaw = false;
				child.isPrefab = true;
			}
			child.transform.SetParentRaw(holder.transform);
			return child;
		}

		// The component that the game's code asks a wired object for, added as the editor would have: only a concrete
		// one, and none of the same game-defined kind as a component already there (one controller an object).
		internal static Component Wire(GameObject go, Type type, Assembly caller)
		{
			if (caller == stubs || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)
					|| type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || filling.Contains(type))
				return null;
			for (Type b = type.BaseType; b != null && b.Assembly != stubs; b = b.BaseType) {
				foreach (Component c in go.components) {
					if (c.IsAlive && b.IsInstanceOfType(c))
						return null;
				}
			}
			return go.AddComponent(type);
		}

		static string Capitalise(string s)
		{
			s = s.TrimStart('_');
			if (s.StartsWith("m_"))
				s = s.Substring(2);
			return s.Length == 0 ? s : char.ToUpperInvariant(s[0]) + s.Substring(1);
		}

		// The MonoBehaviour class named like a field or a prefab: the name, or the name with or without "Controller".
		internal static Type FindBehaviour(string name)
		{
			Type t = FindType(name, typeof(MonoBehaviour));
			if (t == null)
				t = FindType(name + "Controller", typeof(MonoBehaviour));
			if (t == null && name.EndsWith("Controller"))
				t = FindType(name.Substring(0, name.Length - "Controller".Length), typeof(MonoBehaviour));
			return t;
		}

		static Dictionary<string, List<Type>> typesByName;
		static int assemblyCount;

		internal static Type FindType(string simpleName, Type baseType)
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			if (typesByName == null || assemblies.Length != assemblyCount) {
				typesByName = new Dictionary<string, List<Type>>();
				assemblyCount = assemblies.Length;
				foreach (Assembly a in assemblies) {
					Type[] types;
					try {
						types = a.GetTypes();
					} catch (ReflectionTypeLoadException e) {
						types = e.Types;
					}
					foreach (Type t in types) {
						if (t == null || !typeof(Component).IsAssignableFrom(t))
							continue;
						List<Type> list;
						if (!typesByName.TryGetValue(t.Name, out list))
							typesByName[t.Name] = list = new List<Type>();
						list.Add(t);
					}
				}
			}
			List<Type> found;
			if (!typesByName.TryGetValue(simpleName, out found))
				return null;
			foreach (Type t in found) {
				if (baseType.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
					return t;
			}
			return null;
		}
	}
}
