/*
 * Option lists for laying out choice buttons and placing choice info.
 */
namespace Makinom
{
	public enum ChoiceButtonMode
	{
		List,
		Circle,
		Position
	}
	
	public enum ChoiceInfoPosition
	{
		Left,
		Right
	}
}
