// Stand-ins for the Unity attributes the game's scripts carry. Only RequireComponent and SerializeField change
// behaviour here (added components, copied fields); the others only mark editor hints.
using System;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// In this stub these constructors drop their arguments, while Unity's HeaderAttribute,
	/// TooltipAttribute and RangeAttribute keep them in public fields (header, tooltip, min and
	/// max).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public readonly Type[] types;
		public RequireComponent(Type type) { types = new[] { type }; }
		public RequireComponent(Type type, Type type2) { types = new[] { type, type2 }; }
		public RequireComponent(Type type, Type type2, Type type3) { types = new[] { type, type2, type3 }; }
	}
}
