/*
 * A local start variable of a machine component holding a float value.
 */
namespace Makinom
{
	public class MachineFloatStartVariable : MachineBaseStartVariable
	{
		[EditorHelp("Value", "The value that will be set for this local start variable when the machine starts.", "")]
		public float value = 0f;

		public MachineFloatStartVariable()
		{
		}

		public MachineFloatStartVariable(string key, float value) : base(key)
		{
			this.value = value;
		}

		public override bool IsType(VariableBaseType type)
		{
			// Matches only the float type, so an int start variable under the same key does not
			// reuse this value.
			return VariableBaseType.Float == type;
		}

		public override void SetVariable(VariableHandler handler)
		{
			// Without a handler the call sets nothing.
			if (handler != null)
			{
				handler.Set(key, value);
			}
		}

		public override string ToString()
		{
			// The float prints in the current culture, so key "speed" holding 0.5 may read "speed
			// = 0.5" or "speed = 0,5".
			return key + " = " + value;
		}
	}
}
