/*
 * Contract for a choice that is shown through a single parameterless call.
 */
using Makinom.UI;

namespace Makinom
{
	public interface IChoiceSimple
	{
		void Show();
	}
}
