/*
 * Timeline event target: a schematic, a tagged machine or a global machine.
 */
namespace Makinom
{
	public enum TimelineEventType
	{
		Schematic = 0,
		TaggedMachine,
		GlobalMachine
	}
}
