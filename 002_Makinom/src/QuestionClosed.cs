/*
 * Callback that reports whether a question was accepted.
 */
namespace Makinom
{
	public delegate void QuestionClosed(bool accepted);
}
