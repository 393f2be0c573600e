/*
 * Option lists for when bounds grow and which bounds value is read.
 */
namespace Makinom
{
	public enum BoundsExpansionType
	{
		Once,
		Time,
		Start,
		Stop
	}
	
	public enum BoundsValueType
	{
		Center,
		Extents,
		Min,	
		Max,
		Size,
		RandomPosition
	}
}
