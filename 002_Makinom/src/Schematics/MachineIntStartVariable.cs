/*
 * A local start variable of a machine component holding an int value.
 */
namespace Makinom
{
	public class MachineIntStartVariable : MachineBaseStartVariable
	{
		[EditorHelp("Value", "The value that will be set for this local start variable when the machine starts.", "")]
		public int value = 0;

		public MachineIntStartVariable()
		{
		}

		public MachineIntStartVariable(string key, int value) : base(key)
		{
			this.value = value;
		}

		public override bool IsType(VariableBaseType type)
		{
			// Matches only the int type, not float, even though both hold numbers.
			return VariableBaseType.Int == type;
		}

		public override void SetVariable(VariableHandler handler)
		{
			// A null handler is skipped, so nothing is set.
			if (handler != null)
			{
				handler.Set(key, value);
			}
		}

		public override string ToString()
		{
			// Key "count" holding 3 reads "count = 3"; ints print without decimals.
			return key + " = " + value;
		}
	}
}
