/*
 * Whether a check uses a game state, a set of conditions or a template.
 */
namespace Makinom
{
	public enum GameStateConditionType
	{
		GameState = 0,
		Conditions,
		Template
	}
}
