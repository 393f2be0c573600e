/*
 * Chooses between the legacy GUI system at 0 and the new UI at 1.
 */
namespace Makinom
{
	public enum GUISystemType
	{
		LegacyGUI = 0,
		NewUI
	}
}
