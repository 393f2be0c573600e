/*
 * Parameterless callback that signals a change.
 */
namespace Makinom
{
	public delegate void NotifyChanged();
}
