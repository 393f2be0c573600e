/*
 * The run state of a schematic: waiting for its first tick (priority machines start there),
 * running its nodes, stopped (only nodes that execute on stop still run), running its end or stop
 * slot, and ended (not executing).
 */
namespace Makinom
{
	public enum SchematicState
	{
		WaitForStart,
		Running,
		Stop,
		End,
		Ended
	}
}
