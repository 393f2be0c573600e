/*
 * Marks a settings class that describes itself in one line (its ToString), so the editor shows
 * that text instead of the class's fields where the settings are folded in.
 */
namespace Makinom
{
	public interface ICustomVisualization
	{
	}
}
