/*
 * Callback that receives the machine component that ended.
 */
using Makinom.Behaviours;

namespace Makinom
{
	public delegate void MachineEnded(BaseMachineComponent machineComponent);
}
