/*
 * A local start variable of a machine component holding a Vector3 value.
 */
using UnityEngine;

namespace Makinom
{
	public class MachineVector3StartVariable : MachineBaseStartVariable
	{
		[EditorHelp("Value", "The value that will be set for this local start variable when the machine starts.", "")]
		public Vector3 value = Vector3.zero;

		public MachineVector3StartVariable()
		{
		}

		public MachineVector3StartVariable(string key, Vector3 value) : base(key)
		{
			this.value = value;
		}

		public override bool IsType(VariableBaseType type)
		{
			// Matches only the Vector3 type; other types never take over this value.
			return VariableBaseType.Vector3 == type;
		}

		public override void SetVariable(VariableHandler handler)
		{
			// A null handler is skipped, and nothing is set.
			if (handler != null)
			{
				handler.Set(key, value);
			}
		}

		public override string ToString()
		{
			// The text comes from Vector3's own formatting, which rounds each component, so it may
			// not show the exact stored numbers.
			return key + " = " + value;
		}
	}
}
