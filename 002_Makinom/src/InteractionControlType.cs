/*
 * Interaction source: the interaction controller, the selected object, BothController or
 * BothSelected.
 */
namespace Makinom
{
	public enum InteractionControlType
	{
		InteractionController = 0,
		SelectedObject,
		BothController,
		BothSelected
	}
}
