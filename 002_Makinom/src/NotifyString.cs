/*
 * Callback that receives a single string value.
 */
namespace Makinom
{
	public delegate void NotifyString(string value);
}
