// Stand-in for what the editor's author read in the game's code when wiring a scene: the game's compiled methods,
// read instruction by instruction, tell which fields a method reads, which classes it casts to or asks for, and
// which type its caller casts a loaded asset to (see DESIGN.md, "What the editor's scenes hold").
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
	static class CodeReader
	{
		internal struct Op
		{
			public int Offset;
			public OpCode Code;
			// The field, type or method an instruction names, an int constant, or null.
			public object Operand;
		}

		// What one method of the source does, its iterators and lambdas included.
		internal sealed class Part
		{
			public readonly List<FieldInfo> Reads = new List<FieldInfo>();
			// The classes it casts to or asks for (GetComponent<T>, a method whose type argument must be a Component).
			public readonly List<Type> Shown = new List<Type>();
			public readonly List<Body> Bodies = new List<Body>();
		}

		internal sealed class Body
		{
			public MethodBase Method;
			public List<Op> Ops;

			// The enum type of the value an instruction loads (a field, a local, an argument, a call's result), or null.
			public Type EnumOf(Op op)
			{
				Type t = null;
				string name = op.Code.Name;
				try {
					if (op.Operand is FieldInfo)
						t = ((FieldInfo)op.Operand).FieldType;
					else if (op.Operand is MethodInfo)
						t = ((MethodInfo)op.Operand).ReturnType;
					else if (name.StartsWith("ldloc"))
						t = Method.GetMethodBody().LocalVariables[Index(op, name)].LocalType;
					else if (name.StartsWith("ldarg")) {
						int i = Index(op, name) - (Method.IsStatic ? 0 : 1);
						t = i < 0 ? null : Method.GetParameters()[i].ParameterType;
					}
				} catch (Exception) {
					t = null;
				}
				return t != null && t.IsEnum ? t : null;
			}

			static int Index(Op op, string name)
			{
				return op.Operand is int ? (int)op.Operand : name[name.Length - 1] - '0';
			}
		}

		// An array element's or a list item's access.
		internal static bool Indexes(Op op)
		{
			MethodInfo m = op.Operand as MethodInfo;
			return op.Code.Name.StartsWith("ldelem") || op.Code.Name.StartsWith("stelem")
				|| m != null && (m.Name == "get_Item" || m.Name == "set_Item");
		}

		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static Dictionary<short, OpCode> opCodes;
		static readonly Dictionary<Type, Dictionary<string, Part>> partsByType = new Dictionary<Type, Dictionary<string, Part>>();

		internal static List<Op> Read(MethodBase m)
		{
			List<Op> ops = new List<Op>();
			byte[] il;
			try {
				il = m.GetMethodBody()?.GetILAsByteArray();
			} catch (Exception) {
				il = null;
			}
			if (il == null)
				return ops;
			if (opCodes == null) {
				opCodes = new Dictionary<short, OpCode>();
				foreach (FieldInfo f in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static)) {
					OpCode o = (OpCode)f.GetValue(null);
					opCodes[o.Value] = o;
				}
			}
			Type[] typeArgs = m.DeclaringType != null && m.DeclaringType.IsGenericType ? m.DeclaringType.GetGenericArguments() : null;
			Type[] methodArgs = m.IsGenericMethod ? m.GetGenericArguments() : null;
			for (int i = 0; i < il.Length; ) {
				Op op = new Op { Offset = i };
				short value = il[i++];
				if (value == 0xFE && i < il.Length)
					value = (short)(0xFE00 | il[i++]);
				if (!opCodes.TryGetValue(value, out op.Code))
					break;
				int size;
				switch (op.Code.OperandType) {
				case OperandType.InlineNone: size = 0; break;
				case OperandType.ShortInlineBrTarget: case OperandType.ShortInlineI: case OperandType.ShortInlineVar: size = 1; break;
				case OperandType.InlineVar: size = 2; break;
				case OperandType.InlineI8: case OperandType.InlineR: size = 8; break;
				case OperandType.InlineSwitch: size = 4 + 4 * BitConverter.ToInt32(il, i); break;
				default: size = 4; break;
				}
				if (op.Code.OperandType == OperandType.ShortInlineI)
					op.Operand = (int)(sbyte)il[i];
				else if (op.Code.OperandType == OperandType.ShortInlineVar)
					op.Operand = (int)il[i];
				else if (op.Code.OperandType == OperandType.InlineVar)
					op.Operand = (int)BitConverter.ToUInt16(il, i);
				else if (op.Code.OperandType == OperandType.InlineI)
					op.Operand = BitConverter.ToInt32(il, i);
				else if (value >= OpCodes.Ldc_I4_M1.Value && value <= OpCodes.Ldc_I4_8.Value)
					op.Operand = value - OpCodes.Ldc_I4_0.Value;
				else if (size == 4 && op.Code.OperandType != OperandType.InlineSwitch && op.Code.OperandType != OperandType.InlineBrTarget) {
					try {
						op.Operand = m.Module.ResolveMember(BitConverter.ToInt32(il, i), typeArgs, methodArgs);
					} catch (Exception) {
						op.Operand = null;
					}
				}
				i += size;
				ops.Add(op);
			}
			return ops;
		}

		// The game class's code by source method: a method, its iterator and its lambdas make one part.
		internal static Dictionary<string, Part> Parts(Type type)
		{
			Dictionary<string, Part> parts;
			if (partsByType.TryGetValue(type, out parts))
				return parts;
			parts = new Dictionary<string, Part>();
			partsByType[type] = parts;
			List<Type> types = new List<Type> { type };
			for (int i = 0; i < types.Count; i++)
				types.AddRange(types[i].GetNestedTypes(Declared));
			foreach (Type t in types) {
				List<MethodBase> methods = new List<MethodBase>(t.GetMethods(Declared));
				methods.AddRange(t.GetConstructors(Declared));
				foreach (MethodBase m in methods) {
					string name = SourceName(m.Name) ?? SourceName(t.Name) ?? m.Name;
					Part part;
					if (!parts.TryGetValue(name, out part))
						parts[name] = part = new Part();
					List<Op> ops = Read(m);
					part.Bodies.Add(new Body { Method = m, Ops = ops });
					foreach (Op op in ops) {
						if (op.Operand is FieldInfo && (op.Code == OpCodes.Ldfld || op.Code == OpCodes.Ldflda))
							part.Reads.Add((FieldInfo)op.Operand);
						else if (op.Operand is Type && (op.Code == OpCodes.Castclass || op.Code == OpCodes.Isinst))
							part.Shown.Add((Type)op.Operand);
						else if (op.Operand is MethodInfo && ((MethodInfo)op.Operand).IsGenericMethod)
							AskedFor((MethodInfo)op.Operand, part.Shown);
					}
				}
			}
			return parts;
		}

		static void AskedFor(MethodInfo m, List<Type> shown)
		{
			Type[] args = m.GetGenericArguments();
			Type[] parameters = m.GetGenericMethodDefinition().GetGenericArguments();
			for (int i = 0; i < args.Length; i++) {
				bool component = m.Name.StartsWith("GetComponent");
				foreach (Type c in parameters[i].GetGenericParameterConstraints())
					component |= typeof(Component).IsAssignableFrom(c);
				if (component)
					shown.Add(args[i]);
			}
		}

		// "<Load>d__12" (an iterator), "<Load>b__12_0" (a lambda) and "<Load>g__Local|12_0" belong to Load.
		static string SourceName(string name)
		{
			int end = name.IndexOf('>');
			return name.StartsWith("<") && end > 1 ? name.Substring(1, end - 1) : null;
		}

		internal static bool Same(FieldInfo a, FieldInfo b)
		{
			return a.MetadataToken == b.MetadataToken && a.Module == b.Module;
		}

		// The type that the game's code calling the engine's method casts the returned object to (castclass or isinst
		// right after the call), or null.
		internal static Type CallerCast(Type engine, string method)
		{
			System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(1, false);
			for (int i = 0; i < trace.FrameCount; i++) {
				MethodBase m = trace.GetFrame(i).GetMethod();
				if (m != null && m.DeclaringType == engine)
					continue;
				if (m == null || m.DeclaringType == null || m.DeclaringType.Assembly == engine.Assembly)
					return null;
				int at = trace.GetFrame(i).GetILOffset();
				List<Op> ops = Read(m);
				for (int k = 0; at >= 0 && k + 1 < ops.Count; k++) {
					MethodBase called = ops[k].Operand as MethodBase;
					if (ops[k].Offset >= at && called != null && called.DeclaringType == engine && called.Name == method) {
						Op next = ops[k + 1];
						return next.Code == OpCodes.Castclass || next.Code == OpCodes.Isinst ? next.Operand as Type : null;
					}
				}
				return null;
			}
			return null;
		}
	}
}
