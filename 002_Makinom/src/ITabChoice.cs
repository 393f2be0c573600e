/*
 * Callback contract that receives the new tab index together with its GUIBox.
 */
using Makinom.UI;

namespace Makinom
{
	public interface ITabChoice
	{
		void TabChanged(int index, GUIBox box);
	}
}
