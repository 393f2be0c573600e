/*
 * Callback type that receives the index of the clicked button.
 */
namespace Makinom
{
	public delegate void ButtonClick(int index);
}
