// Stand-in for Unity's message calls (SendMessage, Invoke, StartCoroutine by name and the magic methods): methods
// found by name through reflection, any access level, in the class or its bases; lookups cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Messages
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (!cache.TryGetValue(key, out found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo mi in t.GetMethods(Declared)) {
						if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1)
							list.Add(mi);
					}
				}
				found = list.ToArray();
				cache[key] = found;
			}
			return found;
		}

		internal static MethodInfo FindNoArgs(Type type, string name)
		{
			foreach (MethodInfo mi in Methods(type, name)) {
				if (mi.GetParameters().Length == 0)
					return mi;
			}
			return null;
		}

		static MethodInfo Pick(Type type, string name, object value, out bool withArg)
		{
			MethodInfo none = null, nullable = null;
			foreach (MethodInfo mi in Methods(type, name)) {
				ParameterInfo[] ps = mi.GetParameters();
				if (ps.Length == 0) {
					if (none == null)
						none = mi;
					continue;
				}
				Type pt = ps[0].ParameterType;
				if (value != null && pt.IsInstanceOfType(value)) {
					withArg = true;
					return mi;
				}
				if (value == null && nullable == null && (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null))
					nullable = mi;
			}
			withArg = none == null && nullable != null;
			return none ?? nullable;
		}

		// Calls the method on the behaviour; answers whether there was one.
		internal static object Call(MonoBehaviour target, string name, object value, bool returnResult)
		{
			bool withArg;
			MethodInfo mi = Pick(target.GetType(), name, value, out withArg);
			if (mi == null) {
				if (!returnResult)
					Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
				return null;
			}
			try {
				return mi.Invoke(target, withArg ? new object[] { value } : null);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			}
			return null;
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || !m.IsAlive)
					continue;
				bool withArg;
				MethodInfo mi = Pick(m.GetType(), name, value, out withArg);
				if (mi == null)
					continue;
				received = true;
				object r = null;
				try {
					r = mi.Invoke(m, withArg ? new object[] { value } : null);
				} catch (TargetInvocationException e) {
					Debug.LogException(e.InnerException ?? e);
				}
				if (r is IEnumerator)
					m.StartCoroutine((IEnumerator)r);
			}
			return received;
		}
	}
}
