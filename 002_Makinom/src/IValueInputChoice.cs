/*
 * Callback contract that receives an index and the origin GUIBox when a value input changes.
 */
using Makinom.UI;

namespace Makinom
{
	public interface IValueInputChoice
	{
		void ValueInputChanged(int index, GUIBox origin);
	}
}
