/*
 * Keeps counters that block player and camera controls, turns registered Behaviour components on
 * or off to match them, and polls the pause, interaction and object selection keys each frame.
 * Behaviours registered with AddPlayerControl or AddCameraControl are enabled only while their
 * counter is zero. SetBlockPlayer and SetBlockCamera change the counters and refresh those
 * behaviours; when the blocked state flips, they fire a game state change and an optional event.
 * RestoreControl zeroes both counters and the machine handler's block in one step. The class also
 * tracks the mouse position in GUI coordinates and its change since the previous update.
 */
using System.Collections.Generic;
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom {
	public class ControlHandler {
		/// <summary>
		/// Singleton instance.
		/// </summary>
		private static ControlHandler instance;

		/// <summary>
		/// Multicast delegates behind the events below; each stays null until a subscriber is
		/// added, so every call site checks for null first.
		/// </summary>
		private ControlBlockChanged blockPlayerChangedHandler;
		private ControlBlockChanged blockCameraChangedHandler;
		private SceneChangeInfoNotify sceneChangeInfoHandler;

		public event ControlBlockChanged BlockPlayerChanged {
			add {
				blockPlayerChangedHandler += value;
			}
			remove {
				blockPlayerChangedHandler -= value;
			}
		}

		public event ControlBlockChanged BlockCameraChanged {
			add {
				blockCameraChangedHandler += value;
			}
			remove {
				blockCameraChangedHandler -= value;
			}
		}

		public event SceneChangeInfoNotify SceneChangeInfo {
			add {
				sceneChangeInfoHandler += value;
			}
			remove {
				sceneChangeInfoHandler -= value;
			}
		}

		public void FireSceneChangeInfo(bool inOldScene,bool beforeFade) {
			if(sceneChangeInfoHandler != null) {
				sceneChangeInfoHandler(inOldScene,beforeFade);
			}
		}

		/// <summary>
		/// Instance of this singleton.
		/// </summary>
		public static ControlHandler Instance {
			// The constructor stores itself in the static field, so constructing the object is
			// enough for the getter to return it.
			get {
				if(instance == null) {
					new ControlHandler();
				}

				return instance;
			}
		}

		/// <summary>
		/// A second construction only logs an error and leaves the first instance in place.
		/// </summary>
		private ControlHandler() {
			if(instance != null) {
				Debug.LogError("You can't create two instances of ControlHandler!");
			} else {
				instance = this;
			}
		}

		/// <summary>
		/// Both registration lists are emptied first, so the enable pass inside RestoreControl has
		/// no behaviours to touch.
		/// </summary>
		public void Clear() {
			playerControls.Clear();
			cameraControls.Clear();
			RestoreControl();
		}

		/// <summary>
		/// Input ID used for the pause and interaction key checks in Tick.
		/// </summary>
		private int inputID = 0;

		public int InputID {
			get {
				return inputID;
			}
			set {
				inputID = value;
			}
		}

		private List<Behaviour> playerControls = new List<Behaviour>();
		private List<Behaviour> cameraControls = new List<Behaviour>();

		/// <summary>
		/// Each block adds to a counter and each release subtracts from it, so controls stay
		/// disabled until every blocker has released; the setters clamp the counters at zero.
		/// </summary>
		private int blockPlayer = 0;
		private int blockCamera = 0;

		/// <summary>
		/// Registering an already known behaviour does not duplicate it, but its enabled state is
		/// still set from the current player block.
		/// </summary>
		public void AddPlayerControl(Behaviour behaviour) {
			if(!playerControls.Contains(behaviour)) {
				playerControls.Add(behaviour);
			}

			behaviour.enabled = blockPlayer == 0;
		}

		public void RemovePlayerControl(Behaviour behaviour) {
			if(playerControls.Contains(behaviour)) {
				playerControls.Remove(behaviour);
			}
		}

		public void EnablePlayerControls(bool enable) {
			// A request to enable becomes a disable while the player counter is above zero.
			if(enable && blockPlayer > 0) {
				enable = false;
			}

			for(int i=0;i<playerControls.Count;i++) {
				if(playerControls[i] == null) {
					// Destroyed behaviours are dropped; i-- keeps the index on the element that
					// slid into the freed slot.
					playerControls.RemoveAt(i--);
				} else {
					if(!enable) {
						// When disabling, Move is called with a zero vector on any
						// CharacterController on the same GameObject before the behaviour is
						// switched off.
						CharacterController cc = playerControls[i].gameObject.GetComponent<CharacterController>();

						if(cc != null) {
							cc.Move(Vector3.zero);
						}
					}

					playerControls[i].enabled = enable;
				}
			}
		}

		public void AddCameraControl(Behaviour behaviour) {
			if(!cameraControls.Contains(behaviour)) {
				cameraControls.Add(behaviour);
			}

			behaviour.enabled = blockCamera == 0;
		}

		public void RemoveCameraControl(Behaviour behaviour) {
			if(cameraControls.Contains(behaviour)) {
				cameraControls.Remove(behaviour);
			}
		}

		/// <summary>
		/// Camera counterpart of EnablePlayerControls: the camera counter can veto enabling, and
		/// the same cleanup and zero Move on a CharacterController apply.
		/// </summary>
		public void EnableCameraControls(bool enable) {
			if(enable && blockCamera > 0) {
				enable = false;
			}

			for(int i=0;i<cameraControls.Count;i++) {
				if(cameraControls[i] == null) {
					cameraControls.RemoveAt(i--);
				} else {
					if(!enable) {
						CharacterController cc = cameraControls[i].gameObject.GetComponent<CharacterController>();

						if(cc != null) {
							cc.Move(Vector3.zero);
						}
					}

					cameraControls[i].enabled = enable;
				}
			}
		}

		/// <summary>
		/// Unblock state changes fire only for the categories that are currently blocked; then both
		/// counters are zeroed, the machine block is reset and all registered behaviours are
		/// re-enabled.
		/// </summary>
		public void RestoreControl() {
			if(Blocked) {
				Maki.Core.FireStateChange(GameStateChangeType.UnblockPlayerControls);
			}

			if(CameraBlocked) {
				Maki.Core.FireStateChange(GameStateChangeType.UnblockCameraControls);
			}

			// The old counts are kept so the events can report them negated; a player count of 3
			// is sent as -3, and only while the application is playing.
			int l1 = blockPlayer;
			int l2 = blockCamera;

			blockPlayer = 0;
			blockCamera = 0;

			Maki.MachineHandler.ResetBlock();

			EnablePlayerControls(true);
			EnableCameraControls(true);

			if(Application.isPlaying) {
				if(blockPlayerChangedHandler != null) {
					blockPlayerChangedHandler(-l1);
				}

				if(blockCameraChangedHandler != null) {
					blockCameraChangedHandler(-l2);
				}
			}
		}

		/// <summary>
		/// Interaction needs both a zero player counter and no block in the machine handler.
		/// </summary>
		public bool CanInteract {
			get {
				return blockPlayer == 0 && !Maki.MachineHandler.IsBlocked;
			}
		}

		public bool Blocked {
			get {
				return blockPlayer > 0;
			}
		}

		public bool CameraBlocked {
			get {
				return blockCamera > 0;
			}
		}

		/// <summary>
		/// Applies the same change to both counters; each one fires its own state change and event.
		/// </summary>
		public void SetBlockControl(int add,bool notify) {
			SetBlockPlayer(add,notify);
			SetBlockCamera(add,notify);
		}

		/// <summary>
		/// A negative add releases a block, and the counter is clamped at zero. Controls are
		/// refreshed on every call, but the state change and event fire only when the blocked flag
		/// flips. The event receives the change after clamping: a count of 1 with add -3 clamps to
		/// 0, so subscribers get -1. A count of 0 with add 2 flips to blocked and sends +2; a count
		/// of 2 with add 1 gives 3, does not flip and sends nothing.
		/// </summary>
		public void SetBlockPlayer(int add,bool notify) {
			bool old = Blocked;
			int lastAdd = blockPlayer;

			blockPlayer += add;
			if(blockPlayer < 0) {
				blockPlayer = 0;
			}

			EnablePlayerControls(!Blocked);

			if(old != Blocked) {
				Maki.Core.FireStateChange(Blocked ? GameStateChangeType.BlockPlayerControls : GameStateChangeType.UnblockPlayerControls);

				if(notify) {
					if(blockPlayerChangedHandler != null) {
						blockPlayerChangedHandler(blockPlayer - lastAdd);
					}
				}
			}
		}

		/// <summary>
		/// Camera counterpart of SetBlockPlayer, with the same clamping and the same rule of
		/// notifying only on a flip.
		/// </summary>
		public void SetBlockCamera(int add,bool notify) {
			bool old = CameraBlocked;
			int lastAdd = blockCamera;

			blockCamera += add;
			if(blockCamera < 0) {
				blockCamera = 0;
			}

			EnableCameraControls(!CameraBlocked);

			if(old != CameraBlocked) {
				Maki.Core.FireStateChange(CameraBlocked ? GameStateChangeType.BlockCameraControls : GameStateChangeType.UnblockCameraControls);

				if(notify) {
					if(blockCameraChangedHandler != null) {
						blockCameraChangedHandler(blockCamera - lastAdd);
					}
				}
			}
		}

		private TouchControl touchControl = new TouchControl();

		public TouchControl Touch {
			get {
				return touchControl;
			}
		}

		/// <summary>
		/// The last values computed by UpdateMousePosition; the properties below return them
		/// unchanged until the next call.
		/// </summary>
		private Vector2 mousePosition = Vector2.zero;
		private Vector2 mouseDelta = Vector2.zero;
		private bool mouseMoved = false;

		/// <summary>
		/// The delta is measured from the previous call's GUI position, so the first call measures
		/// from zero. The touch control is ticked, the mouse counts as moved when the delta's
		/// length is not approximately zero, and then the GUI updates its cursor-over state.
		/// </summary>
		public void UpdateMousePosition() {
			Vector2 old = mousePosition;
			mousePosition = VectorHelper.ScreenToGUI(Input.mousePosition);
			mouseDelta = mousePosition - old;
			touchControl.Tick();

			mouseMoved = !Mathf.Approximately(0f,mouseDelta.magnitude);

			Maki.GUI.UpdateCursorOver();
		}

		public Vector2 MousePosition {
			get {
				return mousePosition;
			}
		}

		public Vector2 MouseDelta {
			get {
				return mouseDelta;
			}
		}

		public bool MouseMoved {
			get {
				return mouseMoved;
			}
		}

		/// <summary>
		/// Nothing happens unless the game is running. The pause key toggles pause and resets the
		/// input axes, and it takes priority over interaction in the same frame. While the game is
		/// paused, when there is no player object, or while the player is blocked, no other keys
		/// are read. The interaction key makes the player interact; otherwise the object selection
		/// keys are checked.
		/// </summary>
		public void Tick() {
			if(Maki.Game.Running) {
				if(Maki.InputKeys.Get(Maki.GameControls.pauseKey).GetButton(InputID)) {
					Maki.Game.PauseGame(!Maki.Game.Paused,Maki.GameControls.pauseTime,Maki.GameControls.freezePause);
					Maki.InputKeys.ResetInputAxes(true);
				} else if(!Maki.Game.Paused) {
					if(Maki.Game.Player.GameObject != null) {
						if(!Blocked) {
							if(Maki.InputKeys.Get(Maki.GameControls.interaction.interactKey).GetButton(InputID)) {
								Maki.Game.Interactions.Interact(Maki.Game.Player.GameObject);
							} else {
								Maki.GameControls.objectSelection.CheckKeys();
							}
						}
					}
				}
			}
		}
	}
}
