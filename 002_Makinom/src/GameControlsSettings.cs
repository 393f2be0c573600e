/*
 * The project's control settings: the pause key and how pausing works, how the player interacts
 * (interaction settings) and selects objects (object selection), the control machines and
 * collision camera added to the player, camera and Makinom's game object, and the cursor timeout
 * of GUI buttons.
 */
using UnityEngine;

namespace Makinom
{
	public class GameControlsSettings : BaseSettings
	{
		[EditorHelp("Pause Key", "Select the input key used to pause and unpause the game.", "")]
		[EditorInfo("Pause Settings", "Define how the game is paused.", "", isPopup = true, popupType = DataType.InputKey)]
		public int pauseKey = 0;

		[EditorHelp("Pause Time", "The game time is paused while the game is paused.", "")]
		public bool pauseTime = true;

		[EditorHelp("Freeze Pause", "The game freezes while the game is paused (i.e. Unity's time scale is set to 0).", "")]
		[EditorInfo(endFoldout = true)]
		public bool freezePause = false;

		[EditorHelp("Cursor Timeout (s)", "The time in seconds a GUI button stays blocked after it was clicked.", "")]
		[EditorInfo("GUI Settings", "Settings for the controls of GUI boxes.", "", endFoldout = true)]
		public float cursorTimeout = 0.1f;

		[EditorInfo("Interaction Settings", "Define how the player interacts with interaction machines.", "", endFoldout = true)]
		public InteractionSetting interaction = new InteractionSetting();

		[EditorInfo("Object Selection Settings", "Define how objects are selected with input keys and marked with a cursor.", "", endFoldout = true)]
		public ObjectSelectionSetting objectSelection = new ObjectSelectionSetting();

		[EditorInfo("Control Settings", "Define the collision camera and the control machines.", "", endFoldout = true)]
		public ControlSettings controlSettings = new ControlSettings();

		public GameControlsSettings(ProjectAsset project)
		{
			LoadProject(project);
		}

		public override string Filename
		{
			get { return "gameControls"; }
		}

		/// <summary>
		/// Adds the player's control machines (and other player controls) to a new player.
		/// </summary>
		public void AddPlayerComponents(GameObject player)
		{
			if(player != null)
			{
				this.controlSettings.Add(player, ControlPlaceType.Player);
			}
		}

		/// <summary>
		/// Removes the player's control machines from a game object that is no longer the player.
		/// </summary>
		public void RemovePlayerComponents(GameObject player)
		{
			if(player != null)
			{
				this.controlSettings.Remove(player, ControlPlaceType.Player);
			}
		}
	}
}
