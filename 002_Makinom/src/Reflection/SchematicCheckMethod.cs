/*
 * A function called through reflection whose return value is checked (Check Function node): the
 * call settings of SchematicCallFunction and the check the return value has to pass.
 */
using UnityEngine;
using Makinom.Schematics;

namespace Makinom.Reflection
{
	public class SchematicCheckMethod : SchematicCallFunction
	{
		[EditorInfo(separator = true, titleLabel = "Return Value Check")]
		public SchematicReturnCheck check = new SchematicReturnCheck();

		public SchematicCheckMethod()
		{
		}

		/// <summary>
		/// Calls the function (statically or on the component on the game object) and checks its
		/// return value; false when it couldn't be called or returns nothing.
		/// </summary>
		public bool Check(GameObject gameObject, Schematic schematic, bool isStatic)
		{
			return check.Check(GetReturnValue(gameObject, schematic, isStatic), schematic);
		}

		public override string ToString()
		{
			return base.ToString() + " " + check.ToString();
		}
	}
}
