/*
 * Save option: None, Game or Save.
 */
namespace Makinom
{
	public enum SaveOption
	{
		None = 0,
		Game,
		Save
	}
}
