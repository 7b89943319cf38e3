// Stand-in for what the Unity editor would have wired into scenes and prefabs: the serialized fields of a new
// component get child objects, prefab assets, the controllers above, empty strings and collections, by rules that
// follow what the code does with each field (see DESIGN.md, "What the editor would have wired").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	static class FieldFiller
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The component types being filled further up the chain, and where each prefab being filled starts in it.
		static readonly List<Type> filling = new List<Type>();
		static readonly List<int> prefabStarts = new List<int>();

		static readonly Assembly stubs = typeof(FieldFiller).Assembly;

		internal static void Fill(Component c)
		{
			Type type = c.GetType();
			// The other stand-ins' own fields are theirs to set: only the game's classes are wired, and in the other
			// stand-ins the objects that the host's table gives (a panel's scroll bar).
			if (type.Assembly == stubs) {
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
					Type given = f.GetValue(c) == null ? Edited(c, f) as Type : null;
					if (given != null)
						f.SetValue(c, MakeChild(c.gameObject, f.Name, given).Find(given));
				}
				return;
			}
			bool prefab = c.gameObject.isPrefab;
			if (prefab)
				prefabStarts.Add(filling.Count);
			filling.Add(type);
			try {
				for (Type t = type; t != null && t.Assembly != stubs; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(Declared)) {
						if (Serialized(f) && f.GetValue(c) == null && !SetsItself(type, f))
							FillField(c, f);
					}
				}
			} finally {
				filling.RemoveAt(filling.Count - 1);
				if (prefab)
					prefabStarts.RemoveAt(prefabStarts.Count - 1);
			}
			if (EngineLoop.Filled != null)
				EngineLoop.Filled(c);
		}

		// A value of a [Serializable] class of the game's (an element of a list in the inspector): its serialized fields
		// are filled as a component's are, their objects made under the holder.
		internal static void FillPlain(object o, GameObject holder)
		{
			for (Type t = o.GetType(); t != null && t.Assembly != stubs && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(Declared)) {
					Type ft = f.FieldType;
					if (!Serialized(f) || f.GetValue(o) != null)
						continue;
					if (ft == typeof(string))
						f.SetValue(o, "");
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(o, Activator.CreateInstance(ft));
					else if (Wirable(ft) && !ft.IsAbstract)
						f.SetValue(o, MakeChild(holder, f.Name, ft).Find(ft));
				}
			}
		}

		internal static bool Plain(Type t)
		{
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
				&& t.Assembly != stubs && t.Assembly != typeof(object).Assembly;
		}

		// A field that the component's own Awake or Start sets before it looks at it is the code's to fill, as it finds
		// it in place (TableAnimation.cs:98).
		static bool SetsItself(Type type, FieldInfo f)
		{
			CodeReader.Part part;
			for (Type t = type; t != null && t.Assembly != stubs; t = t.BaseType) {
				foreach (string name in new[] { "Awake", "Start" }) {
					if (CodeReader.Parts(t).TryGetValue(name, out part) && part.Bodies.Exists(b => b.Ops.Find(o =>
							o.Operand is FieldInfo && CodeReader.Same((FieldInfo)o.Operand, f)).Code == System.Reflection.Emit.OpCodes.Stfld))
						return true;
				}
			}
			return false;
		}

		internal static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		// A field of a [Serializable] class of the game's, held by the component (or by such a class: into), gets an
		// instance whose own fields are filled the same way, as Unity serializes it inline.
		static void FillField(Component c, FieldInfo f, object into = null)
		{
			into = into ?? c;
			Type ft = f.FieldType;
			if (ft == typeof(string)) {
				f.SetValue(into, "");
			} else if (ft == typeof(AnimationCurve)) {
				f.SetValue(into, new AnimationCurve());
			} else if (ft == typeof(AnimationClip)) {
				// Missing art: a blank clip, named after its field.
				f.SetValue(into, new AnimationClip { name = f.Name });
			} else if (ft.IsArray && ft.GetArrayRank() == 1) {
				Array array = Array.CreateInstance(ft.GetElementType(), Count(c, f, ft.GetElementType()));
				for (int i = 0; i < array.Length; i++)
					array.SetValue(Element(c, f, i, ft.GetElementType()), i);
				f.SetValue(into, array);
			} else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(ft);
				int count = Count(c, f, ft.GetGenericArguments()[0]);
				for (int i = 0; i < count; i++)
					list.Add(Element(c, f, i, ft.GetGenericArguments()[0]));
				f.SetValue(into, list);
			} else if (ft == typeof(GameObject) && !FilledByCode(c, f)) {
				string baseName = BaseName(f.Name);
				Type mb = Edited(c, f) as Type ?? FindBehaviour(baseName) ?? Shown(c, f);
				Component above = Above(c, mb);
				if (above != null)
					f.SetValue(into, above.gameObject);
				else if (mb == null || !Filling(mb))
					f.SetValue(into, MakeChild(c.gameObject, f.Name, mb));
			} else if (ft.IsClass && ft.IsSerializable && ft.Assembly == c.GetType().Assembly
					&& !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) {
				object inner = Activator.CreateInstance(ft);
				foreach (FieldInfo g in ft.GetFields(Declared)) {
					if (Serialized(g) && g.GetValue(inner) == null && g.FieldType != ft)
						FillField(c, g, inner);
				}
				f.SetValue(into, inner);
			} else if (Wirable(ft) && !FilledByCode(c, f)) {
				bool sought = SoughtAbove(c, ft);
				// The class that the host names for the field: one of it above is the one it refers to.
				Type edited = Edited(c, f) as Type;
				Component above = Above(c, edited ?? ft, sought);
				Type concrete = above != null ? null : edited != null && ft.IsAssignableFrom(edited) ? edited : Concrete(c, f);
				if (above != null)
					f.SetValue(into, above);
				else if (concrete != null && !Filling(concrete))
					f.SetValue(into, MakeChild(sought && c.transform.parent != null ? c.transform.parent.gameObject : c.gameObject, f.Name, concrete).Find(concrete));
			}
		}

		// A field that the holder's code fills itself with what it looks up, the editor left empty: where it stores the
		// lookup's result before any read of the field (`kitchenController = GetController<KitchenController>();`), or,
		// for a GameObject, after finding it empty (`if (target == null) target = gameObject;`).
		static bool FilledByCode(Component c, FieldInfo f)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != stubs; t = t.BaseType) {
				foreach (CodeReader.Part part in CodeReader.Parts(t).Values) {
					foreach (CodeReader.Body body in part.Bodies) {
						bool read = false, tested = false;
						for (int i = 1; i + 2 < body.Ops.Count; i++) {
							FieldInfo op = body.Ops[i].Operand as FieldInfo;
							if (op == null || !CodeReader.Same(op, f))
								continue;
							MethodInfo before = body.Ops[i - 1].Operand as MethodInfo, after = body.Ops[i + 2].Operand as MethodInfo;
							if (body.Ops[i].Code == System.Reflection.Emit.OpCodes.Ldfld) {
								read = true;
								tested |= body.Ops[i + 1].Code == System.Reflection.Emit.OpCodes.Ldnull && after != null && after.Name == "op_Equality";
							} else if (body.Ops[i].Code == System.Reflection.Emit.OpCodes.Stfld && before != null
									&& f.FieldType.IsAssignableFrom(before.ReturnType) && (!read || tested && f.FieldType == typeof(GameObject))) {
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		// Whether the holder's code also looks for the class in its parents (a close button's dialog, a list's scroll
		// panel): the field refers to one of that class above, else its object stands beside the holder, where the
		// holder's own resets of its children leave it be.
		static bool SoughtAbove(Component c, Type type)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != stubs; t = t.BaseType) {
				foreach (CodeReader.Part part in CodeReader.Parts(t).Values) {
					foreach (CodeReader.Body body in part.Bodies) {
						if (body.Ops.Exists(o => o.Operand is MethodInfo && ((MethodInfo)o.Operand).IsGenericMethod
								&& (((MethodInfo)o.Operand).Name == "FindInParents" || ((MethodInfo)o.Operand).Name == "GetComponentInParent")
								&& ((MethodInfo)o.Operand).GetGenericArguments()[0] == type))
							return true;
					}
				}
			}
			return false;
		}

		// Whether the type is being filled further up the chain; a prefab is an asset of its own, which may hold a
		// component of the class that holds the prefab (a thread dialog's own feed).
		static bool Filling(Type t)
		{
			int start = prefabStarts.Count == 0 ? 0 : prefabStarts[prefabStarts.Count - 1];
			bool holder = start > 0 && filling[start - 1] == t && filling.IndexOf(t, start) < 0;
			return filling.Contains(t) && !(holder && !IsPrefab(t) && !prefabStarts.Exists(i => filling[i] == t));
		}

		static bool Wirable(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
		}

		// An element of the list at its index: a child object carrying the element's class, or the class that the host
		// gives for that index; an element of a plain serializable class is an instance filled as FillPlain fills one.
		static object Element(Component c, FieldInfo f, int i, Type element)
		{
			string name = f.Name + "[" + i + "]";
			Type[] kinds = Edited(c, f) as Type[];
			Type kind = kinds != null ? kinds[i] : element == typeof(GameObject) ? null : element;
			if (!typeof(Component).IsAssignableFrom(element) && element != typeof(GameObject)) {
				object plain = Activator.CreateInstance(element, true);
				FillPlain(plain, c.gameObject);
				return plain;
			}
			if (element == typeof(GameObject))
				return MakeChild(c.gameObject, name, kind);
			return kind.IsAbstract ? null : MakeChild(c.gameObject, name, kind).Find(kind);
		}

		// The field's name without a leading m_ or _ and a trailing Prefab or Obj, capitalised.
		static string BaseName(string field)
		{
			string name = Capitalise(field);
			foreach (string suffix in new[] { "Prefab", "Obj" }) {
				if (name.EndsWith(suffix) && name.Length > suffix.Length)
					return name.Substring(0, name.Length - suffix.Length);
			}
			return name;
		}

		static bool IsPrefab(Type t)
		{
			return t != null && EngineLoop.IsPrefab != null && EngineLoop.IsPrefab(t);
		}

		// A prefab field's object is an asset outside the hierarchy (the code instantiates it, and its own resets of the
		// holder's children leave it be); a dialog's stays an inactive child, as the code also loads it in place.
		internal static GameObject MakeChild(GameObject holder, string name, Type component)
		{
			bool asset = name.EndsWith("Prefab") || component != null && EngineLoop.IsAsset != null && EngineLoop.IsAsset(component);
			GameObject child = new GameObject(name, holder.registered && !asset);
			child.isAsset = asset || holder.isAsset;
			child.wired = true;
			child.bare = component == null;
			if (asset || IsPrefab(component)) {
				child.activeSelfRaw = false;
				child.isPrefab = true;
			}
			if (!asset)
				child.transform.SetParentRaw(holder.transform);
			if (component != null)
				child.AddComponent(component);
			return child;
		}

		// A controller that already stands above the holder (on its object or a parent) is the one that a field of its
		// class, or of an abstract class it derives from (of any class, where the holder's code looks for it in its
		// parents), refers to; within a prefab, one of the prefab's own, but for the dialog that holds it.
		static Component Above(Component c, Type type, bool any = false)
		{
			if (type == null || type.Assembly == stubs && !any)
				return null;
			for (Transform t = c.transform; t != null; t = t.parent) {
				foreach (Component o in t.gameObject.components) {
					if (!ReferenceEquals(o, c) && o.IsAlive && (o.GetType() == type || (type.IsAbstract || any) && type.IsInstanceOfType(o)))
						return o;
				}
				if (t.gameObject.isPrefab && !IsPrefab(type))
					break;
			}
			return null;
		}

		// The class a field typed with an abstract class or a dialog class gets: the one named like the field or whose
		// name holds the field's name as a word ("empty": TableStatusEmptyView), else the dialog that the code shows for
		// it, else the only concrete one.
		static Type Concrete(Component c, FieldInfo f)
		{
			Type ft = f.FieldType;
			if (ft.Assembly == stubs || !ft.IsAbstract && !IsPrefab(ft))
				return ft.IsAbstract ? null : ft;
			string name = BaseName(f.Name);
			List<Type> kinds = Concretes(ft);
			Type named = FindBehaviour(name);
			if (named != null && ft.IsAssignableFrom(named))
				return named;
			List<Type> worded = kinds.FindAll(k => Regex.IsMatch(k.Name, Regex.Escape(name) + "(?![a-z])"));
			if (worded.Count == 1)
				return worded[0];
			Type shown = Shown(c, f);
			if (IsPrefab(shown))
				return shown;
			if (kinds.Count == 1)
				return kinds[0];
			return ft.IsAbstract ? null : ft;
		}

		// Whether a field read by the code may hold the class that the code casts to or asks for: a component field of a
		// class it derives from; a GameObject field of the class named like it, of the dialog class its name ends with
		// ("InheritDialogController"), or, named as a prefab, of any dialog class.
		static bool Admits(FieldInfo f, Type shown)
		{
			if (typeof(Component).IsAssignableFrom(f.FieldType))
				return f.FieldType.IsAssignableFrom(shown);
			if (f.FieldType != typeof(GameObject) || !IsPrefab(shown))
				return false;
			string name = BaseName(f.Name);
			Type kind = FindBehaviour(name);
			for (int i = 1; kind == null && i < name.Length; i++) {
				if (char.IsUpper(name[i]))
					kind = FindType(name.Substring(i), typeof(MonoBehaviour));
			}
			return kind != null ? kind.IsAssignableFrom(shown) : f.Name.EndsWith("Prefab");
		}

		// The one class that the holder's code casts to or asks for in the methods that read the field, where no other
		// field of the holder that they read may hold it.
		static Type Shown(Component c, FieldInfo f)
		{
			List<Type> found = new List<Type>();
			for (Type t = c.GetType(); t != null && t.Assembly != stubs; t = t.BaseType) {
				foreach (CodeReader.Part part in CodeReader.Parts(t).Values) {
					if (!part.Reads.Exists(r => CodeReader.Same(r, f)))
						continue;
					foreach (Type s in part.Shown) {
						if (!s.IsAbstract && s != f.FieldType && Admits(f, s) && !found.Contains(s)
								&& !part.Reads.Exists(r => !CodeReader.Same(r, f) && r.DeclaringType.IsInstanceOfType(c) && Admits(r, s)))
							found.Add(s);
					}
				}
			}
			found.RemoveAll(a => found.Exists(b => b != a && a.IsAssignableFrom(b)));
			return found.Count == 1 ? found[0] : null;
		}

		static int Count(Component c, FieldInfo f, Type element)
		{
			object edited = Edited(c, f);
			return Math.Max(IndexedBy(c, f, element), edited is int ? (int)edited : edited is Type[] ? ((Type[])edited).Length : 0);
		}

		static object Edited(Component c, FieldInfo f)
		{
			return EngineLoop.Edited != null ? EngineLoop.Edited(c, f) : null;
		}

		// The count of a list or array of objects that the holder's code indexes with an enum's value (less the number
		// it subtracts): one element for each value.
		static int IndexedBy(Component c, FieldInfo f, Type element)
		{
			if (element != typeof(GameObject) && !Wirable(element))
				return 0;
			int count = 0;
			for (Type t = c.GetType(); t != null && t.Assembly != stubs; t = t.BaseType) {
				foreach (CodeReader.Part part in CodeReader.Parts(t).Values) {
					foreach (CodeReader.Body body in part.Bodies) {
						for (int i = 0; i < body.Ops.Count; i++) {
							if (!(body.Ops[i].Operand is FieldInfo) || !CodeReader.Same((FieldInfo)body.Ops[i].Operand, f))
								continue;
							Type index = null;
							int j = i + 1;
							for (; j < body.Ops.Count && j < i + 8 && !CodeReader.Indexes(body.Ops[j]); j++)
								index = body.EnumOf(body.Ops[j]) ?? index;
							if (index == null || j == body.Ops.Count || !CodeReader.Indexes(body.Ops[j]))
								continue;
							int less = body.Ops[j - 1].Code == System.Reflection.Emit.OpCodes.Sub && body.Ops[j - 2].Operand is int ? (int)body.Ops[j - 2].Operand : 0;
							foreach (object v in Enum.GetValues(index))
								count = Math.Max(count, Convert.ToInt32(v) + 1 - less);
						}
					}
				}
			}
			return count;
		}

		// The component that the game's code asks a wired object for, added as the editor would have: only a concrete
		// one, and none of the same game-defined abstract kind as a component already there (one controller an object;
		// a view may stand beside another view).
		internal static Component Wire(GameObject go, Type type, Assembly caller)
		{
			if (caller == stubs || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)
					|| type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || filling.Contains(type))
				return null;
			for (Type b = type.BaseType; b != null && b.Assembly != stubs; b = b.BaseType) {
				foreach (Component c in go.components) {
					if (c.IsAlive && b.IsAbstract && b.IsInstanceOfType(c))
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

		// The concrete classes of that class or derived from it.
		static List<Type> Concretes(Type type)
		{
			FindType(type.Name, type);
			return components.FindAll(t => type.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition);
		}

		static Dictionary<string, List<Type>> typesByName;
		static readonly List<Type> components = new List<Type>();
		static int assemblyCount;

		internal static Type FindType(string simpleName, Type baseType)
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			if (typesByName == null || assemblies.Length != assemblyCount) {
				typesByName = new Dictionary<string, List<Type>>();
				components.Clear();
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
						components.Add(t);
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
