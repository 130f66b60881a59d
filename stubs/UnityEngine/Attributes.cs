// Stand-in for the Unity engine (UnityEngine): the script attributes the game uses (RPC, ExecuteInEditMode,
// RequireComponent, SerializeField).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type[] types;
		public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
