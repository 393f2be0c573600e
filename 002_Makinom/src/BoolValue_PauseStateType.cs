namespace Makinom
{
	/// <summary>
	/// Value from the game's pause state.
	/// </summary>
	[EditorSettingInfo ("Pause State", "The game's current pause state (true if the game is paused).")]
	public class BoolValue_PauseStateType : BoolValue_BaseType
	{
		/// <summary>
		/// Negate the value?
		/// </summary>
		[EditorHelp ("Negate", "Negate the bool value, i.e. true becomes false, false becomes true.")]
		public bool negate = false;
		
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="call">Internal data.</param>
		public override bool GetValue (DataCall call)
		{
			return negate ? !Maki.Game.Paused : Maki.Game.Paused;
		}
		
		
		/// <summary>
		/// Gets a summary of this setting.
		/// </summary>
		/// <returns>The summary.</returns>
		public override string ToString ()
		{
			return negate ? "!Pause state" : "Pause state";
		}
	}
}
