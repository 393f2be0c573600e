/*
 * Network states to check; note that Ignore at 0 is a separate member from None at 1.
 */
namespace Makinom
{
	public enum NetworkActiveCheck
	{
		Ignore = 0,
		None,
		Client,
		ClientOnly,
		ClientConnected,
		ClientOnlyConnected,
		Server,
		ServerOnly,
		Both
	}
}
