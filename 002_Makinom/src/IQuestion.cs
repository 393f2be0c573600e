/*
 * Declares a callback that reports whether a closed question was accepted.
 */
namespace Makinom
{
    public interface IQuestion
    {
        void QuestionClosed(bool accepted);
    }
}
