/*
 * A part of the game state that is written to and read back from save games (game, variables,
 * player, timers, scene targets, ...). Custom data registered with the save game handler uses it
 * too.
 */
namespace Makinom
{
	public interface ISaveData
	{
		/// <summary>
		/// Gets the data to save.
		/// </summary>
		/// <returns>The saved data.</returns>
		DataObject SaveGame();

		/// <summary>
		/// Restores the state from loaded data.
		/// </summary>
		/// <param name="data">The data written by SaveGame.</param>
		void LoadGame(DataObject data);
	}
}
