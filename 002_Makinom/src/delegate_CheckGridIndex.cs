/*
 * Callback that tests a three-dimensional grid index and returns a bool.
 */
namespace Makinom
{
	public delegate bool CheckGridIndex(int x,int y,int z);
}
