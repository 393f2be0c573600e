/*
 * Delegate that returns a string name for an integer index.
 */
namespace Makinom
{
	public delegate string GetNameDelegate(int index);
}
