/*
 * A local start variable of a machine component, made from a schematic's machine start variables
 * (see SchematicLocalStartVariable): its key, whether it is used, and a value of one type that is
 * set in the machine's start variables when the machine starts.
 */
namespace Makinom
{
	public abstract class MachineBaseStartVariable : BaseData
	{
		[EditorHelp("Enabled", "This local start variable will be set when starting the machine.\nIf disabled, the variable will not be set.", "")]
		[EditorInfo(isToggleLeft = true)]
		public bool enabled = true;

		[EditorInfo(hide = true)]
		public string key = "";

		public MachineBaseStartVariable()
		{
		}

		public MachineBaseStartVariable(string key)
		{
			this.key = key;
		}

		/// <summary>
		/// Whether the value is of the variable type (a variable of another type isn't reused when
		/// the schematic's start variables change).
		/// </summary>
		public abstract bool IsType(VariableBaseType type);

		/// <summary>
		/// Sets the value under the key in the handler.
		/// </summary>
		public abstract void SetVariable(VariableHandler handler);

		public override string ToString()
		{
			return key;
		}
	}
}
