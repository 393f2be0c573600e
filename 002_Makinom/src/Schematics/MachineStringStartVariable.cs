/*
 * A local start variable of a machine component holding a string value.
 */
namespace Makinom
{
	public class MachineStringStartVariable : MachineBaseStartVariable
	{
		[EditorHelp("Value", "The value that will be set for this local start variable when the machine starts.", "")]
		public string value = "";

		public MachineStringStartVariable()
		{
		}

		public MachineStringStartVariable(string key, string value) : base(key)
		{
			this.value = value;
		}

		public override bool IsType(VariableBaseType type)
		{
			// Matches only the string type, so a start variable of another type never reuses this
			// text.
			return VariableBaseType.String == type;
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
			// A null value concatenates as empty text, so key "name" holding null reads "name = ".
			return key + " = " + value;
		}
	}
}
