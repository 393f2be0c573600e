/*
 * Lets an implementer rewrite custom text codes in place, because the string is passed by
 * reference.
 */
namespace Makinom
{
	public interface ICustomTextCodes
	{
		void ReplaceCustomTextCodes(ref string text);
	}
}
