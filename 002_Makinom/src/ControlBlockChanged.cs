/*
 * Callback type that receives an int describing a control block change.
 */
namespace Makinom
{
	public delegate void ControlBlockChanged(int change);
}
