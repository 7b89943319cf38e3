// Stand-in for Unity's attributes that the game's classes carry; SerializeField marks a field the editor wires.
using System;

namespace UnityEngine
{
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type[] Types;

		public RequireComponent(Type requiredComponent)
		{
			Types = new[] { requiredComponent };
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2)
		{
			Types = new[] { requiredComponent, requiredComponent2 };
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// The min and max are dropped here, while Unity's RangeAttribute keeps them as its min and
		/// max fields.
		/// </summary>
		public RangeAttribute(float min, float max)
		{
		}
	}
}
