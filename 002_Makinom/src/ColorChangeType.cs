/*
 * Selects whether a color change targets a renderer, a light or a field.
 */
namespace Makinom
{
	public enum ColorChangeType
	{
		Renderer,
		Light,
		Field
	}
}
