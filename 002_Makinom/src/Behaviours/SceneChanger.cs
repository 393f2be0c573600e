/*
 * Changes the scene: started by a collider or trigger (the player entering it), by a schematic
 * (Change Scene node, through SetStarter and StartSceneChange), by loading a save game
 * (LoadSaveGame) or over the network. The change blocks the player and camera controls as set,
 * plays an audio clip, fades the screen out, loads the target scene (one of several chosen at
 * random; its spawn point or position places the player, optionally keeping the player's offset
 * to the changer), hands the loaded save game to the save game handler, fades the screen in and
 * then continues the starting schematic and sets the change after variables. The control handler
 * is told about each step (SceneChangeInfo: in the old scene or not, before the fade or after
 * it), the game states about the change's start and end (StartSceneChange, EndSceneChange). The
 * change runs as a coroutine of the toolkit's handler, so it goes on when this component's scene
 * is unloaded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Makinom.Schematics;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Scene Changer")]
	public class SceneChanger : BaseConditionComponent
	{
		[EditorHelp("Block Player Control", "The player controls are blocked during the scene change.", "")]
		public bool blockPlayerControl = true;

		[EditorHelp("Block Camera Control", "The camera controls are blocked during the scene change.", "")]
		public bool blockCameraControl = true;

		[EditorHelp("Start By Collider", "The scene change starts when the player collides with this game object.", "")]
		public bool startByCollider = false;

		[EditorHelp("Start By Trigger", "The scene change starts when the player enters this game object's trigger.", "")]
		public bool startByTrigger = true;

		[EditorHelp("Start By Root", "The root of the colliding game object is checked for being the player.", "")]
		public bool startByRoot = false;

		[EditorHelp("Use Spawn Offset", "The player keeps the offset to this game object at the target position.", "")]
		public bool useSpawnOffset = false;

		[EditorHelp("Ignore Offset Axes", "The axes of the offset that will be ignored.", "")]
		public AxisBool ignoreOffsetAxes = new AxisBool();

		/// <summary>
		/// The target scenes; one of several is chosen at random, loaded and places the player.
		/// </summary>
		public SceneTarget[] target = new SceneTarget[] { new SceneTarget() };

		[EditorHelp("Audio Clip", "The audio clip played when the scene change starts.", "")]
		public AudioClip audioClip;

		[EditorHelp("Volume", "The volume the audio clip is played at (0-1).", "")]
		public float volume = 1;

		[EditorHelp("Wait For Audio", "Wait for the audio clip to finish before fading out.", "")]
		public bool waitForAudio = false;

		[EditorHelp("Use Fade Out", "The screen fades out before the scene is loaded.", "")]
		public bool useFadeOut = true;

		public FadeColorSettings fadeOut = new FadeColorSettings(0.5f, 0, 1);

		[EditorHelp("Wait For Fade In", "The starting schematic continues after the screen faded in.\nIf disabled, it continues when the fade in starts.", "")]
		public bool waitFaidIn = false;

		[EditorHelp("Use Fade In", "The screen fades in after the scene is loaded.", "")]
		public bool useFadeIn = true;

		public FadeColorSettings fadeIn = new FadeColorSettings(0.5f, 1, 0);

		public MachineChangeAfterSetting changeAfterSetting = new MachineChangeAfterSetting();

		// in-game
		private Schematic starter;

		private bool notifyNetworkMachines = false;

		private bool changing = false;

		// save game loading
		private bool loadSaveGame = false;

		private DataObject saveGameData;

		/// <summary>
		/// Tell the network machines that the scene changed (used by network scene changes).
		/// </summary>
		public bool NotifyNetworkMachines
		{
			get { return notifyNetworkMachines; }
			set { notifyNetworkMachines = value; }
		}

		/// <summary>
		/// True while a scene change started by this component is running.
		/// </summary>
		public bool IsChanging
		{
			get { return changing; }
		}

		/// <summary>
		/// The schematic that started the change; it continues when the change is done.
		/// </summary>
		public void SetStarter(Schematic schematic)
		{
			starter = schematic;
		}

		/// <summary>
		/// Loads a save game: changes to the scene (fading out and in with the default fades), hands
		/// the save game's data to the save game handler after loading and places the player at the
		/// spawn point (none below 0, i.e. when the player's saved position is used).
		/// </summary>
		public void LoadSaveGame(string sceneName, DataObject data, int spawnID)
		{
			loadSaveGame = true;
			saveGameData = data;
			target = new SceneTarget[] { new SceneTarget(sceneName, spawnID) };
			target[0].loadType = SceneLoadType.LoadLevel;
			StartSceneChange(null);
		}

		/*
		============================================================================
		Start functions
		============================================================================
		*/
		private void OnTriggerEnter(Collider other)
		{
			if (startByTrigger)
			{
				CheckStart(other.gameObject);
			}
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			if (startByTrigger)
			{
				CheckStart(other.gameObject);
			}
		}

		private void OnCollisionEnter(Collision collision)
		{
			if (startByCollider)
			{
				CheckStart(collision.gameObject);
			}
		}

		private void OnCollisionEnter2D(Collision2D collision)
		{
			if (startByCollider)
			{
				CheckStart(collision.gameObject);
			}
		}

		/// <summary>
		/// Starts the change if the object (or its root) is the player and the conditions are
		/// valid.
		/// </summary>
		private void CheckStart(GameObject other)
		{
			if (!changing && other != null && Maki.Game.Player.IsPlayer(startByRoot ? other.transform.root.gameObject : other) &&
				CheckConditions())
			{
				StartSceneChange(other);
			}
		}

		/// <summary>
		/// Starts the scene change; the starting object (e.g. the player) is used for the change
		/// after variables.
		/// </summary>
		public void StartSceneChange(GameObject startingObject)
		{
			if (!changing && target != null && target.Length > 0)
			{
				changing = true;
				Maki.StartCoroutine(ChangeScene(startingObject));
			}
		}

		/*
		============================================================================
		Scene change
		============================================================================
		*/
		private IEnumerator ChangeScene(GameObject startingObject)
		{
			// everything used after loading is kept here, since this component may be unloaded
			bool blockPlayer = blockPlayerControl;
			bool blockCamera = blockCameraControl;
			bool fadeInUsed = useFadeIn;
			bool waitFadeIn = waitFaidIn;
			FadeColorSettings tmpFadeIn = fadeIn;
			SceneTarget[] targets = target.Length > 1 ? new SceneTarget[] { target[Random.Range(0, target.Length)] } : target;
			Schematic tmpStarter = starter;
			bool notifyNetwork = notifyNetworkMachines;
			bool loadGame = loadSaveGame;
			DataObject gameData = saveGameData;
			MachineChangeAfterSetting changeAfter = changeAfterSetting;
			GameObject machineObject = gameObject;
			Vector3 offset = GetSpawnOffset();

			if (blockPlayer)
			{
				Maki.Control.SetBlockPlayer(1, true);
			}
			if (blockCamera)
			{
				Maki.Control.SetBlockCamera(1, true);
			}

			Maki.Control.FireSceneChangeInfo(true, true);
			Maki.Core.FireStateChange(GameStateChangeType.StartSceneChange);

			// audio
			if (audioClip != null)
			{
				AudioSource.PlayClipAtPoint(audioClip, transform.position, volume);
				if (waitForAudio)
				{
					yield return new WaitForSeconds(audioClip.length);
				}
			}

			// fade out
			if (useFadeOut && fadeOut != null)
			{
				Maki.ScreenFader.FadeScreen(fadeOut);
				if (fadeOut.time > 0)
				{
					yield return new WaitForSeconds(fadeOut.time);
				}
			}

			Maki.Control.FireSceneChangeInfo(true, false);

			// load the scenes
			for (int i = 0; i < targets.Length; i++)
			{
				if (targets[i] != null && targets[i].Exists)
				{
					targets[i].LoadScene();
				}
			}
			// wait for the scenes to be loaded (async loads may take several frames)
			yield return null;
			for (int frames = 0; frames < 600; frames++)
			{
				bool loaded = true;
				for (int i = 0; i < targets.Length; i++)
				{
					if (targets[i] != null && targets[i].Exists && !targets[i].IsLoaded)
					{
						loaded = false;
						break;
					}
				}
				if (loaded)
				{
					break;
				}
				yield return null;
			}

			// place the player
			if (targets[0] != null)
			{
				targets[0].SpawnPlayer(offset);
			}

			if (loadGame)
			{
				Maki.SaveGame.Loaded(gameData);
			}

			if (notifyNetwork)
			{
				if (NetworkServer.active)
				{
					Maki.Networking.Machines.OnServerSceneChanged();
				}
				else
				{
					Maki.Networking.Machines.OnClientSceneChanged();
				}
			}

			Maki.Control.FireSceneChangeInfo(false, true);

			// fade in
			if (fadeInUsed && tmpFadeIn != null)
			{
				Maki.ScreenFader.FadeScreen(tmpFadeIn);
				if (waitFadeIn && tmpFadeIn.time > 0)
				{
					yield return new WaitForSeconds(tmpFadeIn.time);
				}
			}

			Maki.Control.FireSceneChangeInfo(false, false);
			Maki.Core.FireStateChange(GameStateChangeType.EndSceneChange);

			if (blockPlayer)
			{
				Maki.Control.SetBlockPlayer(-1, true);
			}
			if (blockCamera)
			{
				Maki.Control.SetBlockCamera(-1, true);
			}

			if (changeAfter != null && changeAfter.setVariables)
			{
				changeAfter.SetVariables(new DataCall(machineObject, startingObject));
			}

			changing = false;
			loadSaveGame = false;
			saveGameData = null;
			starter = null;

			// the starting schematic continues with its next node
			if (tmpStarter != null)
			{
				tmpStarter.ExecuteNextNode();
			}
		}

		/// <summary>
		/// The player's offset to this game object (without the ignored axes), or zero if not used.
		/// </summary>
		private Vector3 GetSpawnOffset()
		{
			Vector3 offset = Vector3.zero;
			if (useSpawnOffset && Maki.Game.Player.GameObject != null)
			{
				offset = Maki.Game.Player.GameObject.transform.position - transform.position;
				if (ignoreOffsetAxes.x)
				{
					offset.x = 0;
				}
				if (ignoreOffsetAxes.y)
				{
					offset.y = 0;
				}
				if (ignoreOffsetAxes.z)
				{
					offset.z = 0;
				}
			}
			return offset;
		}
	}
}
