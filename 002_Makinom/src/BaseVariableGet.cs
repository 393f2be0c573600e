/*
 * Adds a variable key to the origin settings inherited from BaseVariableOriginGet; ToString shows
 * both together.
 */
namespace Makinom
{
	[System.Serializable]
	public class BaseVariableGet : BaseVariableOriginGet
	{
		[EditorHelpAttribute("Variable Key", "Define the key of the variable.")]
		public StringValue key = new StringValue();
		
		public override string ToString()
		{
			return key.ToString() + "(" + base.ToString() + ")";
		}
	}
}
