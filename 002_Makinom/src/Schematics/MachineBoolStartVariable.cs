/*
 * A local start variable of a machine component holding a bool value.
 */
namespace Makinom
{
	/// <summary>
	/// Holds only a bool value; the parameterless constructor leaves the key empty and the value
	/// false.
	/// </summary>
	public class MachineBoolStartVariable : MachineBaseStartVariable
	{
		[EditorHelp("Value", "The value that will be set for this local start variable when the machine starts.", "")]
		public bool value = false;

		public MachineBoolStartVariable()
		{
		}

		public MachineBoolStartVariable(string key, bool value) : base(key)
		{
			this.value = value;
		}

		public override bool IsType(VariableBaseType type)
		{
			// Matches only the bool type, so a start variable of any other type never takes over
			// this value.
			return VariableBaseType.Bool == type;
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
			// Key "open" holding true reads "open = True", since bool prints capitalized.
			return key + " = " + value;
		}
	}
}
