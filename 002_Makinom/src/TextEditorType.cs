/*
 * Kinds of text editor a text field is edited with.
 */
namespace Makinom
{
	public enum TextEditorType
	{
		MultiLine
	}
}
