// Stand-in for Unity's script attributes, not Unity: markers the game's classes carry. RequireComponent is
// honoured by GameObject.AddComponent and SerializeField by Instantiate's copy; the others change nothing here.
using System;

namespace UnityEngine
{
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) {}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;

		public RequireComponent(Type requiredComponent)
		{
			type = requiredComponent;
		}
	}

	public sealed class HideInInspector : Attribute {}

	public sealed class SerializeField : Attribute {}

	public sealed class ExecuteInEditMode : Attribute {}
}
