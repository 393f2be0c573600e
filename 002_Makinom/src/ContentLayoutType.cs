/*
 * Whether content is laid out as text, icon, both or custom.
 */
namespace Makinom
{
	public enum ContentLayoutType
	{
		Text,
		Icon,
		Both,
		Custom
	}
}
