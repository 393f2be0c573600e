/*
 * Sizes of the text area a text field is edited in.
 */
namespace Makinom
{
	public enum EditorTextArea
	{
		LARGE
	}
}
