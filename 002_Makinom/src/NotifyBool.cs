/*
 * Callback that carries a single success flag.
 */
namespace Makinom
{
	public delegate void NotifyBool(bool success);
}
