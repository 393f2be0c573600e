/*
 * Time source: Unity at 0 or Makinom at 1.
 */
namespace Makinom
{
	public enum TimeOriginType
	{
		Unity = 0,
		Makinom
	}
}
