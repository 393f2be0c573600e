/*
 * The changes of the game's state that game states can react to (activate or inactivate on).
 * MakiCore.FireStateChange passes them to the game states: the game handler raises GamePause,
 * GameContinue, NewGame and GameOver, the control handler the player and camera control blocks,
 * the machine handler CompilerBlocked and CompilerUnBlocked (a blocking machine starts or ends),
 * the scene changer StartSceneChange and EndSceneChange.
 * The other names stand for the same changes, as the default game states and stored data name
 * them; such a name has the value of the change it stands for, so either name matches.
 */
namespace Makinom
{
	public enum GameStateChangeType
	{
		NewGame,
		GameOver,
		GamePause,
		GameContinue,
		GameRunning,
		OnRestart,
		SceneStarted,
		CompilerBlocked,
		CompilerUnBlocked,
		BlockPlayerControls,
		UnblockPlayerControls,
		BlockCameraControls,
		UnblockCameraControls,

		// other names of the changes above
		StartGame = NewGame,
		StopGame = GameOver,
		GamePaused = GamePause,
		Pause = GamePause,
		GameResumed = GameContinue,
		Unpause = GameContinue,
		StartSceneChange = OnRestart,
		EndSceneChange = SceneStarted,
		OnBlockMachine = CompilerBlocked,
		StartBlockingMachine = CompilerBlocked,
		OnUnblockMachine = CompilerUnBlocked,
		EndBlockingMachine = CompilerUnBlocked,
		OnNoLongerControlled = BlockPlayerControls,
		BlockPlayerControl = BlockPlayerControls,
		OnBeingInControl = UnblockPlayerControls,
		UnblockPlayerControl = UnblockPlayerControls,
		BlockCameraControl = BlockCameraControls,
		UnblockCameraControl = UnblockCameraControls
	}
}
