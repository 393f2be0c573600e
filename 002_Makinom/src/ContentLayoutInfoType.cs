/*
 * Extra info shown in a content layout: none, info, level-up cost or custom.
 */
namespace Makinom
{
	public enum ContentLayoutInfoType
	{
		None,
		Info,
		LevelUpCost,
		Custom
	}
}
