// Stand-in for Unity's script attributes (UnityEngine): AddComponentMenu, SerializeField, RequireComponent, DisallowMultipleComponent; RequireComponent and DisallowMultipleComponent act in AddComponent, SerializeField in Instantiate.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class AddComponentMenu : Attribute
	{
		private string m_AddComponentMenu;
		private int m_Ordering;

		public AddComponentMenu(string menuName)
		{
			this.m_AddComponentMenu = menuName;
		}

		public AddComponentMenu(string menuName, int order)
		{
			this.m_AddComponentMenu = menuName;
			this.m_Ordering = order;
		}

		public string componentMenu
		{
			get { return this.m_AddComponentMenu; }
		}

		public int componentOrder
		{
			get { return this.m_Ordering; }
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// These fields are internal here, while Unity's m_Type0 to m_Type2 are public fields.
		/// </summary>
		internal Type m_Type0;
		internal Type m_Type1;
		internal Type m_Type2;

		public RequireComponent(Type requiredComponent)
		{
			this.m_Type0 = requiredComponent;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2)
		{
			this.m_Type0 = requiredComponent;
			this.m_Type1 = requiredComponent2;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
		{
			this.m_Type0 = requiredComponent;
			this.m_Type1 = requiredComponent2;
			this.m_Type2 = requiredComponent3;
		}
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class DisallowMultipleComponent : Attribute
	{
	}
}
