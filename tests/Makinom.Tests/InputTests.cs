/*
 * Exercises the input layer and a few related nodes (control blocking, music, sound, cursor, save
 * games) through the engine's test host. Each test builds project settings such as input keys,
 * global machines, controls or music, and builds a schematic whose node links are indices into the
 * node list given to Linked, Chain or Schematic. It then boots them with TestHost.Boot and drives
 * frames and simulated Input by hand. Assertions read logged texts, game variables or component
 * state. Engine state is shared across tests, so it is reset per test and the tests share one
 * xUnit collection, which keeps them from running in parallel.
 */
using Makinom;
using Makinom.Schematics;
using Makinom.Behaviours;
using Makinom.Schematics.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Makinom.Tests.TestHost;

namespace Makinom.Tests
{
	// Input keys read the host's input once a frame; the input nodes branch on them.
	[Collection("Engine")]
	public class InputTests
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so the host reset runs before each one and
		/// no key, machine or variable carries over between tests.
		/// </summary>
		public InputTests()
		{
			EngineHost.Reset();
		}

		/// <summary>
		/// Builds one entry of a fork's key list: the check answers for the key at index id of the
		/// input key settings, and a match leads on to node index next.
		/// </summary>
		private static SchematicInputKeyCheck Key(int id, int next)
		{
			SchematicInputKeyCheck check = new SchematicInputKeyCheck();
			check.inputKeyID = id;
			check.next = next;
			return check;
		}

		/// <summary>
		/// Node indices: 0 waits for Fire, 1 logs "fire", 2 waits for Jump or Move, 3 logs "move",
		/// 4 sets Fire, 5 waits, 6 forks on Fire, 7 logs "none", 8 logs "set".
		/// </summary>
		[Fact]
		public void InputKeysReadTheHostsInputAndForkTheSchematic()
		{
			// the keys' names are language data, made with a running project as the editor does
			TestHost.Boot(null);
			// The key settings are built only after the first Boot(null), because the key names
			// need a running project, as the comment above says.
			InputKeysSettings keys = new InputKeysSettings(null);
			InputKey fire = new InputKey("Fire", InputKeyType.UnityButton, "Fire1");
			fire.handling = InputHandling.Hold;
			// Key indices used by the checks below: 0 is Jump (Space), 1 is Fire (Unity button
			// Fire1, answering while held), 2 is Move (Unity axis Horizontal).
			keys.data = new InputKey[]
			{
				new InputKey("Jump", KeyCode.Space, KeyCode.None),
				fire,
				new InputKey("Move", InputKeyType.UnityAxis, "Horizontal")
			};
			WaitForInputForkNode waitFire = new WaitForInputForkNode();
			waitFire.inputKey = new SchematicInputKeyCheck[] { Key(1, 1) };
			WaitForInputForkNode waitMove = new WaitForInputForkNode();
			// Jump's link goes to "none" and Move's to "move", so Jump answering here would show
			// up in the log.
			waitMove.inputKey = new SchematicInputKeyCheck[] { Key(0, 7), Key(2, 3) };
			// Sets Fire's value to 1 and resets it after 0.5 seconds. The fork reached 0.1 seconds
			// later must see Fire answer even though the button was released earlier.
			SetInputKeyNode set = new SetInputKeyNode();
			set.inputKeyID = 1;
			set.value = new SchematicFloat(1);
			set.reset = true;
			set.timeValue = new SchematicFloat(0.5f);
			set.next = 5;
			WaitNode wait = new WaitNode();
			wait.time = new SchematicFloat(0.1f);
			wait.next = 6;
			// If Fire answers, the fork leads to node 8 ("set"); otherwise it falls through to
			// node 7 ("none").
			InputKeyForkNode fork = new InputKeyForkNode();
			fork.keyCheck = new SchematicInputKeyCheck[] { Key(1, 8) };
			fork.next = 7;
			TestHost.Boot(TestHost.Project(keys), Linked(waitFire, Log("fire", 2), waitMove, Log("move", 4),
				set, wait, fork, Log("none", -1), Log("set", -1)));

			// Three frames with no input must leave the wait node parked.
			TestHost.Step(3);
			Assert.False(Logged("fire"));
			Input.SetButton("Fire1", true);
			TestHost.Step(1);
			Assert.True(Logged("fire"));
			Input.SetButton("Fire1", false);

			// a blocked key answers nothing, though its key is held
			Maki.InputKeys.Get(0).Blocked = true;
			// Space is held, but key 0 was blocked just above, so waitMove must not take Jump's
			// link to "none".
			Input.SetKey(KeyCode.Space, true);
			TestHost.Step(3);
			Assert.False(Logged("move") || Logged("none"));
			// A nonzero Horizontal axis makes the Move key answer, which takes waitMove's link to
			// "move".
			Input.SetAxis("Horizontal", 1);
			TestHost.Step(1);
			Assert.True(Logged("move"));

			// the axis set by the node holds the released button
			Assert.True(TestHost.RunMachines(60));
			// "set" proves the fork saw the value written by the node and not the released button.
			// The missing "none" proves the fork did not fall through.
			Assert.True(Logged("set"));
			Assert.False(Logged("none"));
		}

		// with any key, a key press leads on the key's link and the timeout on 'Failed: No Input'
		[Fact]
		public void WaitingForAnyKeyTakesTheKeysLinkOnAPress()
		{
			// With any set, a press of any key takes the first key entry's link; the timeout of
			// 0.5 seconds takes next. The entry at index 0 is already present on a new node.
			WaitForInputForkNode any = new WaitForInputForkNode();
			any.any = true;
			any.wait = true;
			any.timeValue = new SchematicFloat(0.5f);
			any.inputKey[0].next = 2;
			any.next = 1;
			TestHost.Boot(TestHost.Project(), Linked(any, Log("none", -1), Log("key", -1)));

			// Pressing A, a key no input key setting names, after two frames is expected to lead
			// to "key" and not to the timeout's "none".
			TestHost.Step(2);
			Input.SetKey(KeyCode.A, true);
			Assert.True(TestHost.RunMachines(60));
			Assert.True(Logged("key"));
			Assert.False(Logged("none"));
		}

		/// <summary>
		/// Builds a control machine for the given place that runs as a tick machine, so a
		/// TickMachineComponent is expected on the player or camera object.
		/// </summary>
		private static ControlMachineSetting Control(ControlPlaceType place)
		{
			ControlMachineSetting control = new ControlMachineSetting();
			control.placeType = place;
			control.machine.type = MachineComponentType.Tick;
			control.machine.tick = new TickMachineStartSetting();
			return control;
		}

		// the control machines added to the player and camera are off while their control is blocked
		[Fact]
		public void BlockingControlDisablesTheControlMachinesUntilUnblocked()
		{
			// the camera comes with the level, which Unity loads after the starter has woken
			SceneManager.RegisterScene("Level", () => new GameObject("Camera", typeof(Camera)).tag = "MainCamera");
			// Two control machines: one for the player, one for the camera.
			GameControlsSettings controls = new GameControlsSettings(null);
			controls.controlSettings.controlMachine = new ControlMachineSetting[]
			{
				Control(ControlPlaceType.Player), Control(ControlPlaceType.Camera)
			};
			// The blocking nodes set block to true. The parameterless ones at the end of the
			// schematic are expected to unblock, since the test asserts the machines are enabled
			// again afterwards.
			BlockPlayerControlNode blockPlayer = new BlockPlayerControlNode();
			blockPlayer.block = true;
			BlockCameraControlNode blockCamera = new BlockCameraControlNode();
			blockCamera.block = true;
			// Sequence: make the player, wait 0.1 s, block player and camera, wait 0.5 s, unblock
			// both.
			GameStarter starter = TestHost.Boot(TestHost.Project(controls), TestHost.Schematic(
				new SetPlayerNode(), Wait(0.1f), blockPlayer, blockCamera, Wait(0.5f),
				new BlockPlayerControlNode(), new BlockCameraControlNode()), true);

			// Keeps the starter, which holds the player machine, alive across the scene load that
			// creates the camera.
			Object.DontDestroyOnLoad(starter.gameObject);
			SceneManager.LoadScene("Level");
			TestHost.Step(10);
			GameObject camera = GameObject.Find("Camera");
			// The player's tick machine is looked up on the starter's own object, so the set
			// player node is expected to make that object the player.
			TickMachineComponent player = starter.GetComponent<TickMachineComponent>();
			TickMachineComponent view = camera.GetComponent<TickMachineComponent>();
			Assert.False(player.enabled);
			Assert.False(view.enabled);
			Assert.True(Maki.Control.Blocked && Maki.Control.CameraBlocked);

			// Once the schematic has run out, both components must be enabled again.
			Assert.True(TestHost.RunMachines(60));
			Assert.True(player.enabled);
			Assert.True(view.enabled);
		}

		// the music check branches on the playing clip; the sound plays at the point for its length
		[Fact]
		public void SoundPlaysAtThePointWhileTheMusicCheckBranches()
		{
			// Music clip 0 is Theme and clip 1 is Battle; only Theme gets an AudioClip assigned.
			MusicClipsSettings music = new MusicClipsSettings(null);
			music.data = new MusicClipSetting[] { new MusicClipSetting("Theme"), new MusicClipSetting("Battle") };
			// 441000 samples at 44100 Hz in mono make a 10-second clip, long enough to still be
			// playing when the checks run.
			AudioClip theme = AudioClip.Create("Theme", 441000, 1, 44100, false);
			Resources.Register(theme.name, theme);
			((ReferenceAssetSource<AudioClip>)music.data[0].clip.settings).asset = theme;
			// A one-second clip. With wait set, the sound node holds the schematic for that
			// second, which is why "done" is not logged after 30 frames.
			AudioClip bang = AudioClip.Create("Bang", 44100, 1, 44100, false);
			Resources.Register(bang.name, bang);

			// Node indices: 0 plays music, 1 checks for Battle, 2 logs "battle", 3 checks for any
			// music, 4 plays the sound, 5 logs "done".
			ChangeMusicNode play = new ChangeMusicNode();
			play.music.type = MusicPlayType.Play;
			// Theme is playing, not clip 1, so this check fails to node 3. Reaching "battle" would
			// mean the clip check ignored which clip plays.
			IsMusicPlayingNode battle = new IsMusicPlayingNode();
			battle.checkClip = true;
			battle.clipID = 1;
			battle.next = 2;
			battle.nextFail = 3;
			// Some music is playing, so this check leads to the sound at node 4. If it failed, it
			// would go to node 2 and log "battle".
			IsMusicPlayingNode any = new IsMusicPlayingNode();
			any.any = true;
			any.next = 4;
			any.nextFail = 2;
			PlaySoundAtPointNode sound = new PlaySoundAtPointNode();
			((ReferenceAssetSource<AudioClip>)sound.audioClip.clip.settings).asset = bang;
			sound.position = new SchematicVector3(new Vector3(1, 2, 3));
			sound.volume = new SchematicFloat(0.5f);
			sound.wait = true;
			sound.next = 5;
			play.next = 1;
			TestHost.Boot(TestHost.Project(music), Linked(play, battle, Log("battle", -1), any, sound, Log("done", -1)));

			// The sound object is found by the name "One shot audio", and its position and volume
			// must match the node's settings.
			TestHost.Step(30);
			GameObject shot = GameObject.Find("One shot audio");
			Assert.Equal(new Vector3(1, 2, 3), shot.transform.position);
			Assert.Equal(0.5f, shot.GetComponent<AudioSource>().volume, 3);
			Assert.False(Logged("done"));
			Assert.True(TestHost.RunMachines(60));
			Assert.True(Logged("done"));
			Assert.False(Logged("battle"));
		}

		// a spawned prefab plays the sound type's clip of its sound assignment, at the sound volume
		[Fact]
		public void SpawnedPrefabPlaysItsSoundTypesClipAtTheSoundVolume()
		{
			// Both clips are one second long; which one ends up on the source shows which sound
			// entry was picked.
			AudioClip bang = AudioClip.Create("Bang", 44100, 1, 44100, false);
			AudioClip hum = AudioClip.Create("Hum", 44100, 1, 44100, false);
			GameObject drum = new GameObject("Drum", typeof(AudioSource));
			SoundAssignmentComponent sounds = drum.AddComponent<SoundAssignmentComponent>();
			// The first sound keeps the default type ID and plays Hum. The second has type ID 1
			// and plays Bang, which the spawn node asks for.
			Sound first = new Sound();
			first.audioClip = hum;
			Sound second = new Sound();
			second.typeID = 1;
			second.audioClip = bang;
			sounds.sound = new Sound[] { first, second };
			Resources.Register(drum.name, drum);

			// The sound volume is set to 0.5 before the spawn.
			ChangeSoundVolumeNode volume = new ChangeSoundVolumeNode();
			volume.volume = new SchematicFloat(0.5f);
			SpawnPrefabNode spawn = new SpawnPrefabNode();
			spawn.targetType = SpawnTarget.Position;
			spawn.position = new SchematicVector3(Vector3.zero);
			spawn.name = new SchematicString("");
			spawn.audioClip = new SchematicAudioClipSelection();
			spawn.useAudio = true;
			spawn.useSoundType = true;
			spawn.soundTypeID = 1;
			spawn.audio = new PlayAudioSettings();
			spawn.audio.setVolume = true;
			// The source's volume is expected to be this 0.8 scaled by the sound volume 0.5: 0.8 ×
			// 0.5 = 0.4, as asserted below.
			spawn.audio.volume = 0.8f;
			TestHost.Boot(TestHost.Project(), TestHost.WithPrefab(drum, volume, spawn));

			Assert.True(TestHost.RunMachines(30));
			AudioSource source = GameObject.Find("Drum(Clone)").GetComponent<AudioSource>();
			Assert.Same(bang, source.clip);
			Assert.True(source.isPlaying);
			Assert.Equal(0.4f, source.volume, 3);
		}

		/// <summary>
		/// Makes a key on a single KeyCode with one combined key at index combinedID. With negate
		/// true, the combined key must not be held for this key to answer.
		/// </summary>
		private static InputKey Combined(string name, KeyCode key, int combinedID, bool negate)
		{
			InputKey input = new InputKey(name, key, KeyCode.None);
			NegateInputKey combined = new NegateInputKey();
			combined.inputKeyID = combinedID;
			combined.negate = negate;
			input.combinedKey = new NegateInputKey[] { combined };
			return input;
		}

		// a key combined with 'Shift' answers only with it held, one combined with 'not Shift' only without
		[Fact]
		public void KeyCombinationsAnswerWithTheirCombinedKeys()
		{
			// Key indices: 0 is Shift (answers while held), 1 is Save (S with Shift), 2 is Step (S
			// without Shift).
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			InputKey shift = new InputKey("Shift", KeyCode.LeftShift, KeyCode.None);
			shift.handling = InputHandling.Hold;
			keys.data = new InputKey[] { shift, Combined("Save", KeyCode.S, 0, false), Combined("Step", KeyCode.S, 0, true) };
			WaitForInputForkNode first = new WaitForInputForkNode();
			// Node indices: 0 is first, 1 logs "step" and goes to 3, 2 logs "save", 3 is second, 4
			// logs "step again". Here Save leads to "save" and Step to "step".
			first.inputKey = new SchematicInputKeyCheck[] { Key(1, 2), Key(2, 1) };
			WaitForInputForkNode second = new WaitForInputForkNode();
			// After the first Step, second waits again; this time Step's link goes to "step
			// again", so a wrong answer is caught separately.
			second.inputKey = new SchematicInputKeyCheck[] { Key(1, 2), Key(2, 4) };
			TestHost.Boot(TestHost.Project(keys), Linked(first, Log("step", 3), Log("save"), second, Log("step again")));

			// S alone must answer as Step, not as Save.
			TestHost.Step(2);
			Input.SetKey(KeyCode.S, true);
			TestHost.Step(1);
			Assert.True(Logged("step"));
			Assert.False(Logged("save"));
			Input.SetKey(KeyCode.S, false);
			// S is released before Shift goes down, so the next S is a new press, now with Shift
			// held.
			Input.SetKey(KeyCode.LeftShift, true);
			TestHost.Step(2);
			Assert.False(Logged("save"));
			// With Shift held, S must answer as Save and not as Step.
			Input.SetKey(KeyCode.S, true);
			Assert.True(TestHost.RunMachines(10));
			Assert.True(Logged("save"));
			Assert.False(Logged("step again"));
		}

		/// <summary>
		/// Returns a float whose value is read from the axis of the input key at index keyID.
		/// </summary>
		private static SchematicFloat Axis(int keyID)
		{
			SchematicFloat axis = new SchematicFloat(typeof(SchematicFloat_InputKeyAxisType));
			((SchematicFloat_InputKeyAxisType)axis.settings).keyID = keyID;
			return axis;
		}

		/// <summary>
		/// Joystick input from key 0 (horizontal) and key 1 (vertical), taken relative to the
		/// machine's object and stored as a Vector3 under the given variable key.
		/// </summary>
		private static DirectionalJoystickInputNode Joystick(string key)
		{
			DirectionalJoystickInputNode joystick = new DirectionalJoystickInputNode();
			joystick.horizontalValue = Axis(0);
			joystick.verticalValue = Axis(1);
			joystick.usedObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			joystick.variable.key = new SchematicString(key);
			return joystick;
		}

		// a key pair gives the axis (both keys held cancel out), turned by the object's direction
		[Fact]
		public void AxisKeysFromTheHostsInputTurnWithTheObject()
		{
			// Key 0 pairs D as positive and A as negative; key 1 is the Unity Vertical axis.
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			keys.data = new InputKey[]
			{
				new InputKey("Horizontal", KeyCode.D, KeyCode.A),
				new InputKey("Vertical", InputKeyType.UnityAxis, "Vertical")
			};
			GameStarter starter = TestHost.Boot(TestHost.Project(keys), TestHost.Schematic(
				Wait(0.1f), Joystick("move"), Wait(0.1f), Joystick("both")));
			// Rotating the object 90° about y maps input x to world -z and input z to world x. So
			// (1, 0, 0.5), from D held and Vertical 0.5, becomes (0.5, 0, -1).
			starter.transform.rotation = Quaternion.Euler(0, 90, 0);
			Input.SetKey(KeyCode.D, true);
			Input.SetAxis("Vertical", 0.5f);

			// Nine frames are enough to pass the first wait and the first joystick node, but the
			// test expects the second one not to have run yet.
			TestHost.Step(9);
			Vector3 move = Maki.Game.Variables.GetVector3("move");
			Assert.Equal(0.5f, move.x, 3);
			Assert.Equal(-1, move.z, 3);
			// With A held as well, the pair gives 0. (0, 0, 0.5) turned by the same rotation gives
			// (0.5, 0, 0).
			Input.SetKey(KeyCode.A, true);
			Assert.True(TestHost.RunMachines(30));
			Vector3 both = Maki.Game.Variables.GetVector3("both");
			Assert.Equal(0.5f, both.x, 3);
			Assert.Equal(0, both.z, 3);
		}

		/// <summary>
		/// Empty component that stands as the player's control component; it is named by its class
		/// name in the schematic below.
		/// </summary>
		public class HeroSteering : MonoBehaviour
		{
		}

		/// <summary>
		/// Empty component that the level's camera carries and that stands as the camera's control
		/// component.
		/// </summary>
		public class CameraOrbit : MonoBehaviour
		{
		}

		/// <summary>
		/// Makes a node that registers the component named name on the selected object as a control
		/// of blockType.
		/// </summary>
		private static AddControlComponentNode Control(string name, ControlBlockType blockType, SchematicObjectType on)
		{
			AddControlComponentNode control = new AddControlComponentNode();
			control.name = name;
			control.blockType = blockType;
			control.usedObject = new SchematicObjectSelection(on);
			return control;
		}

		// components added as player and camera controls are off while their control is blocked
		[Fact]
		public void BlockingControlDisablesTheAddedControlComponents()
		{
			// Timeline: block both controls at about 0.1 s, unblock the player 0.5 s later, and
			// unblock the camera 0.5 s after that.
			SceneManager.RegisterScene("Level", () => new GameObject("Camera", typeof(Camera), typeof(CameraOrbit)).tag = "MainCamera");
			BlockPlayerControlNode blockPlayer = new BlockPlayerControlNode();
			blockPlayer.block = true;
			BlockCameraControlNode blockCamera = new BlockCameraControlNode();
			blockCamera.block = true;
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Schematic(
				new SetPlayerNode(), Wait(0.1f),
				Control("HeroSteering", ControlBlockType.Player, SchematicObjectType.Player),
				Control("CameraOrbit", ControlBlockType.Camera, SchematicObjectType.Camera),
				blockPlayer, blockCamera, Wait(0.5f), new BlockPlayerControlNode(), Wait(0.5f), new BlockCameraControlNode()), true);
			// The player's component is added after boot, but before the schematic registers it as
			// a control.
			HeroSteering steering = starter.gameObject.AddComponent<HeroSteering>();
			Object.DontDestroyOnLoad(starter.gameObject);
			SceneManager.LoadScene("Level");
			// The registered scene builder runs during LoadScene, so the camera's component can be
			// found at once.
			CameraOrbit orbit = Object.FindObjectOfType<CameraOrbit>();

			TestHost.Step(10);
			Assert.False(steering.enabled);
			Assert.False(orbit.enabled);
			// Thirty-six more frames reach the player's unblock but not the camera's. Only the
			// steering component is re-enabled at this point.
			TestHost.Step(36);
			Assert.True(steering.enabled);
			Assert.False(orbit.enabled);
			Assert.True(TestHost.RunMachines(60));
			Assert.True(orbit.enabled);
		}

		// the cursor nodes lock and hide the cursor, the checks fork on it, the texture is set
		[Fact]
		public void CursorNodesChangeTheCursorAndTheChecksFork()
		{
			// Cursor flow: 0 locks, 1 checks the lock (fail to 6), 2 hides, 3 checks visibility
			// (visible to 6), 4 sets the texture, 5 logs "hidden", 6 logs "wrong".
			Texture2D crosshair = new Texture2D(16, 16);
			crosshair.name = "Crosshair";
			Resources.Register(crosshair.name, crosshair);
			ChangeCursorStateNode locked = new ChangeCursorStateNode();
			locked.state = CursorLockMode.Locked;
			locked.next = 1;
			CheckCursorStateNode isLocked = new CheckCursorStateNode();
			isLocked.state = CursorLockMode.Locked;
			isLocked.next = 2;
			isLocked.nextFail = 6;
			// No visibility is set on this node. The test expects it to hide the cursor, since
			// Cursor.visible must be false at the end.
			ChangeCursorVisibleNode hide = new ChangeCursorVisibleNode();
			hide.next = 3;
			IsCursorVisibleNode visible = new IsCursorVisibleNode();
			visible.next = 6;
			visible.nextFail = 4;
			ChangeCursorTextureNode texture = new ChangeCursorTextureNode();
			((ReferenceAssetSource<Texture>)texture.texture.texture.settings).asset = crosshair;
			// The hot spot is given as a Vector3; only its x and y are expected in Cursor.Hotspot.
			texture.hotSpot = new SchematicVector3(new Vector3(8, 8, 0));
			texture.next = 5;
			TestHost.Boot(TestHost.Project(), Linked(locked, isLocked, hide, visible, texture, Log("hidden"), Log("wrong")));

			Assert.True(TestHost.RunMachines(30));
			Assert.True(Logged("hidden"));
			Assert.False(Logged("wrong"));
			Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
			Assert.False(Cursor.visible);
			Assert.Same(crosshair, Cursor.Texture);
			Assert.Equal(new Vector2(8, 8), Cursor.Hotspot);
		}

		/// <summary>
		/// Builds a variable target that stores under key.
		/// </summary>
		private static SchematicVariableSet Variable(string key)
		{
			SchematicVariableSet variable = new SchematicVariableSet();
			variable.key = new SchematicString(key);
			return variable;
		}

		// mouse positions are in GUI space (y down); touches average their fingers
		[Fact]
		public void MouseAndTouchPositionAndDeltaAreStored()
		{
			// The screen height of 1080 is what the GUI-space flip uses: a mouse y of 200 becomes
			// 1080 - 200 = 880.
			Screen.SetResolution(1920, 1080, false);
			MouseTouchPositionNode mouse = new MouseTouchPositionNode();
			mouse.variable = Variable("mouse");
			MouseTouchDeltaNode delta = new MouseTouchDeltaNode();
			delta.variable = Variable("delta");
			MouseTouchPositionNode touch = new MouseTouchPositionNode();
			touch.useTouch = true;
			touch.touchCount = 2;
			touch.normalizePosition = true;
			touch.variable = Variable("touch");
			MouseTouchDeltaNode touchDelta = new MouseTouchDeltaNode();
			touchDelta.useTouch = true;
			touchDelta.touchCount = 2;
			touchDelta.variable = Variable("touchDelta");
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(Wait(0.1f), mouse, Wait(0.1f), delta, touch, touchDelta));
			Input.SetMousePosition(new Vector3(100, 200, 0));
			TestHost.Step(9);
			// Mouse x stays at 100; y is flipped into GUI space.
			Assert.Equal(new Vector3(100, 880, 0), Maki.Game.Variables.GetVector3("mouse"));

			// The two touches average to (500, 400). In GUI space the y becomes 1080 - 400 = 680,
			// and normalizing divides by the screen size.
			Touch first = new Touch();
			first.position = new Vector2(400, 300);
			first.deltaPosition = new Vector2(10, 0);
			first.phase = TouchPhase.Moved;
			Touch second = new Touch();
			second.position = new Vector2(600, 500);
			second.deltaPosition = new Vector2(20, 10);
			second.phase = TouchPhase.Moved;
			Input.SetTouches(first, second);
			// Each frame moves the mouse by (3, -2) until every machine has ended, capped at 30
			// frames, so the delta node sees movement in whatever frame it runs.
			for(int i = 0; i < 30 && Maki.MachineHandler.Count > 0; i++)
			{
				Input.SetMousePosition(Input.mousePosition + new Vector3(3, -2, 0));
				TestHost.Step(1);
			}
			// Zero running machines proves the loop ended because the schematic finished, not
			// because of the frame cap.
			Assert.Equal(0, Maki.MachineHandler.Count);
			// The mouse delta is flipped into GUI space as well: a y of -2 is stored as 2.
			Assert.Equal(new Vector3(3, 2, 0), Maki.Game.Variables.GetVector3("delta"));
			Vector3 touched = Maki.Game.Variables.GetVector3("touch");
			Assert.Equal(500 / 1920.0f, touched.x, 3);
			Assert.Equal(680 / 1080.0f, touched.y, 3);
			// Touch deltas average without flipping: ((10 + 20) / 2, (0 + 10) / 2) = (15, 5).
			Assert.Equal(new Vector3(15, 5, 0), Maki.Game.Variables.GetVector3("touchDelta"));
		}

		// a key used only for input ID 1 answers once the schematic uses that input ID
		[Fact]
		public void AKeyOfAnInputIDAnswersWhenTheSchematicChangesToIt()
		{
			// The Fire key answers only for input ID 1, while held.
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			InputKey fire = new InputKey("Fire", KeyCode.Space, KeyCode.None);
			fire.handling = InputHandling.Hold;
			fire.allInputIDs = false;
			fire.inputID = 1;
			keys.data = new InputKey[] { fire };
			// Node indices: 0 waits, 1 forks on Fire before the change (Fire leads to 6, "wrong"),
			// 2 sets the schematic's input ID to 1, 3 checks it is 1, 4 forks on Fire again (leads
			// to 5, "fire"), 5 logs "fire", 6 logs "wrong".
			InputKeyForkNode before = new InputKeyForkNode();
			before.keyCheck = new SchematicInputKeyCheck[] { Key(0, 6) };
			before.next = 2;
			ChangeInputIDNode change = new ChangeInputIDNode();
			change.changeSchematic = true;
			change.inputID.overrideID = true;
			change.inputID.inputID = new SchematicFloat(1);
			change.next = 3;
			// The check proves the change reached the schematic's own input ID; if it failed, the
			// flow would end at "wrong".
			CheckInputIDNode check = new CheckInputIDNode();
			check.checkSchematic = true;
			check.check = new SchematicValueCheck(1);
			check.next = 4;
			check.nextFail = 6;
			// With the input ID now 1, held Space must answer here. Falling through leads to
			// "wrong" as well.
			InputKeyForkNode after = new InputKeyForkNode();
			after.keyCheck = new SchematicInputKeyCheck[] { Key(0, 5) };
			after.next = 6;
			WaitNode wait = Wait(0.1f);
			wait.next = 1;
			TestHost.Boot(TestHost.Project(keys), Linked(wait, before, change, check, after, Log("fire"), Log("wrong")));
			// Space goes down after one frame, so it is already held when the first fork runs,
			// after the 0.1-second wait.
			TestHost.Step(1);
			Input.SetKey(KeyCode.Space, true);

			Assert.True(TestHost.RunMachines(30));
			Assert.True(Logged("fire"));
			Assert.False(Logged("wrong"));
		}

		// a blocked key is kept in save games: after a load it is blocked again
		[Fact]
		public void BlockedInputKeysComeBackWithALoadedGame()
		{
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			keys.data = new InputKey[] { new InputKey("Jump", KeyCode.Space, KeyCode.None), new InputKey("Fire", KeyCode.F, KeyCode.None) };
			SceneManager.RegisterScene("Level", () => new GameObject("Level Ground"));
			ProjectAsset project = TestHost.Project(keys);
			// Save settings: the save records scene "Level" and leaves out the player position.
			DataObject saveSettings = new DataObject();
			saveSettings.Set<string>("saveSceneName", "Level");
			saveSettings.Set<bool>("savePlayerPosition", false);
			project.SetData("saveGameMenu", saveSettings.GetDataFile("saveGameMenu", false));
			// Node indices: 0 waits, 1 checks Fire's block (not blocked leads to 5), 2 auto-saves,
			// 3 waits 0.5 s, 4 auto-loads, 5 logs "not blocked".
			IsInputKeyBlockedNode blocked = new IsInputKeyBlockedNode();
			blocked.inputKeyID = 1;
			blocked.next = 2;
			blocked.nextFail = 5;
			AutoSaveNode save = new AutoSaveNode();
			save.retry = true;
			save.showMessage = false;
			save.next = 3;
			WaitNode wait = Wait(0.5f);
			wait.next = 4;
			WaitNode first = Wait(0.1f);
			first.next = 1;
			AutoLoadNode load = new AutoLoadNode();
			load.retry = true;
			TestHost.Boot(project, Linked(first, blocked, save, wait, load, Log("not blocked")));
			// Fire is blocked before the first frame, so the check and the save both see it
			// blocked.
			Maki.InputKeys.Get(1).Blocked = true;
			TestHost.Step(12);
			// Unblocked after 12 frames. This happens after the save and before the load, so only
			// the loaded game can block it again.
			Maki.InputKeys.Get(1).Blocked = false;

			// The extra 60 steps give the scene load time to finish before the level object is
			// looked up.
			Assert.True(TestHost.RunMachines(120));
			TestHost.Step(60);
			Assert.NotNull(GameObject.Find("Level Ground"));
			Assert.False(Logged("not blocked"));
			// The load restores Fire's blocked state, while Jump, never blocked, stays unblocked.
			Assert.True(Maki.InputKeys.Get(1).Blocked);
			Assert.False(Maki.InputKeys.Get(0).Blocked);
		}
			// the steps run in turn (the last ends the schematic), the branches after them end it
		private static BaseSchematicNode[] Chain(BaseSchematicNode[] steps, params BaseSchematicNode[] branches)
		{
			// Steps take indices 0 to steps.Length - 1, and branch i takes index steps.Length + i.
			// Callers point links at branches by these indices; for example, with 8 steps, the
			// first branch is node 8.
			BaseSchematicNode[] nodes = new BaseSchematicNode[steps.Length + branches.Length];
			for(int i = 0; i < steps.Length; i++)
			{
				nodes[i] = steps[i];
				// Each step falls through to the next one, and the last one ends the schematic. A
				// caller that wants a different fall-through must overwrite next after Chain
				// returns.
				nodes[i].next = i + 1 < steps.Length ? i + 1 : -1;
			}
			for(int i = 0; i < branches.Length; i++)
			{
				nodes[steps.Length + i] = branches[i];
				// Branches only end the schematic; any link a branch had before is overwritten.
				branches[i].next = -1;
			}
			return nodes;
		}

		/// <summary>
		/// A fork over the given checks. Its fall-through next is left for Chain or the caller to
		/// set.
		/// </summary>
		private static InputKeyForkNode Fork(params SchematicInputKeyCheck[] checks)
		{
			InputKeyForkNode fork = new InputKeyForkNode();
			fork.keyCheck = checks;
			return fork;
		}

		/// <summary>
		/// A single-KeyCode key with an explicit handling type.
		/// </summary>
		private static InputKey Handled(string name, KeyCode key, InputHandling handling)
		{
			InputKey input = new InputKey(name, key, KeyCode.None);
			input.handling = handling;
			return input;
		}

		/// <summary>
		/// Counts exact matches among all logged messages, so a text logged in several frames is
		/// counted each time.
		/// </summary>
		private static int Count(string text)
		{
			int count = 0;
			foreach(Debug.Message message in Debug.Messages)
			{
				if(message.text == text)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Tallies in the order down, hold, up, any, which is the order of the expected arrays
		/// below.
		/// </summary>
		private static int[] Answers()
		{
			return new int[] { Count("down"), Count("hold"), Count("up"), Count("any") };
		}

		// checked once a frame: down answers in the press frame only, hold while held, up in the release frame, any in all
		[Fact]
		public void HandlingTypesAnswerInTheirFramesOnly()
		{
			// Keys 0 to 3 all read Space with different handling types. Key 4 (Escape, while held)
			// is used only to end the loop.
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			keys.data = new InputKey[]
			{
				Handled("Down", KeyCode.Space, InputHandling.Down), Handled("Hold", KeyCode.Space, InputHandling.Hold),
				Handled("Up", KeyCode.Space, InputHandling.Up), Handled("Any", KeyCode.Space, InputHandling.Any),
				Handled("Stop", KeyCode.Escape, InputHandling.Hold)
			};
			// For i from 0 to 3, node 2i forks on key i to the log at 2i+1, and both lead to 2i+2,
			// so every key is checked in every pass.
			BaseSchematicNode[] nodes = new BaseSchematicNode[10];
			string[] texts = { "down", "hold", "up", "any" };
			for(int i = 0; i < 4; i++)
			{
				nodes[i * 2] = Fork(Key(i, i * 2 + 1));
				nodes[i * 2].next = i * 2 + 2;
				nodes[i * 2 + 1] = Log(texts[i], i * 2 + 2);
			}
			// Wait(0) lets a frame pass, so each loop pass checks the four keys once a frame.
			nodes[8] = Wait(0);
			nodes[8].next = 9;
			// Escape ends the schematic; otherwise node 9 loops back to node 0.
			nodes[9] = Fork(Key(4, -1));
			nodes[9].next = 0;
			TestHost.Boot(TestHost.Project(keys), Linked(nodes));

			// Idle frames give no answers from any of the four keys.
			TestHost.Step(2);
			Input.SetKey(KeyCode.Space, true);
			TestHost.Step(1);
			// In the press frame, Down, Hold and Any answer; Up does not.
			Assert.Equal(new int[] { 1, 1, 0, 1 }, Answers());
			TestHost.Step(1);
			// In a held frame, only Hold and Any answer again.
			Assert.Equal(new int[] { 1, 2, 0, 2 }, Answers());
			Input.SetKey(KeyCode.Space, false);
			TestHost.Step(1);
			// In the release frame, only Up and Any answer.
			Assert.Equal(new int[] { 1, 2, 1, 3 }, Answers());
			TestHost.Step(1);
			// With Space up again, no tally changes.
			Assert.Equal(new int[] { 1, 2, 1, 3 }, Answers());
			Input.SetKey(KeyCode.Escape, true);
			Assert.True(TestHost.RunMachines(5));
		}

		// a machine running in fixed updates gets the key's down of a frame that had no fixed step
		[Fact]
		public void FixedUpdateMachinesGetTheDownsSinceTheLastFixedStep()
		{
			// Key 0 is Go (G) and key 1 is Jump (Space). The global machine runs its schematic in
			// fixed updates.
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			keys.data = new InputKey[] { new InputKey("Go", KeyCode.G, KeyCode.None), new InputKey("Jump", KeyCode.Space, KeyCode.None) };
			WaitForInputForkNode jump = new WaitForInputForkNode();
			jump.inputKey = new SchematicInputKeyCheck[] { Key(1, 1) };
			MakinomSchematicAsset asset = Linked(jump, Log("jumped"));
			asset.name = "Fixed Jump";
			Resources.Register(asset.name, asset);
			// A Key machine with no key set explicitly. After G goes down, the test expects
			// exactly one machine to be running.
			GlobalMachine machine = new GlobalMachine();
			machine.type = GlobalMachineType.Key;
			machine.updateType = MachineUpdateType.Fixed;
			((ReferenceAssetSource<MakinomSchematicAsset>)machine.schematicAsset.settings).asset = asset;
			GlobalMachinesSettings machines = new GlobalMachinesSettings(null);
			machines.data = new GlobalMachine[] { machine };
			TestHost.Boot(TestHost.Project(keys, machines));

			// The machine's schematic waits for Jump (key 1) and then logs "jumped".
			TestHost.Step(2);
			Input.SetKey(KeyCode.G, true);
			TestHost.Step(2);
			Assert.Equal(1, Maki.MachineHandler.Count);
			Input.SetKey(KeyCode.Space, true);
			// Each step lasts half of the time left before the next fixed step, so together they
			// stay short of it. For example, if 0.02 s remain, the steps last 0.01 s and 0.005 s.
			// Space's down therefore happens in frames that had no fixed step.
			for(int i = 0; i < 2; i++)
			{
				// frames short of the next fixed step
				EngineHost.Step((Time.fixedTime + Time.fixedDeltaTime - Time.time) / 2);
			}
			// No fixed step has run yet, so the fixed-update machine has not checked Jump.
			Assert.False(Logged("jumped"));
			// A full fixed interval forces a fixed step, and that step must still see Space's down
			// from the earlier frame.
			EngineHost.Step(Time.fixedDeltaTime);
			Assert.True(Logged("jumped"));
			Assert.True(TestHost.RunMachines(5));
		}

		/// <summary>
		/// Same joystick, but with explicit key indices for the two axes.
		/// </summary>
		private static DirectionalJoystickInputNode Joystick(string key, int horizontalKey, int verticalKey)
		{
			DirectionalJoystickInputNode joystick = Joystick(key);
			joystick.horizontalValue = Axis(horizontalKey);
			joystick.verticalValue = Axis(verticalKey);
			return joystick;
		}

		// a key pair's negative key alone gives -1; a Unity axis gives its value (a fork checks it), a button only from the threshold on;
		// an axis set by a schematic is used instead of Unity's for its time, then Unity's axis is back
		[Fact]
		public void AxisKeysGiveTheirAxesAndASetAxisLastsItsTime()
		{
			// Key 0 pairs D with A, where A is the negative key. Key 1 reads the Unity axis
			// Vertical while held.
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			InputKey move = new InputKey("Move", InputKeyType.UnityAxis, "Vertical");
			move.handling = InputHandling.Hold;
			keys.data = new InputKey[] { new InputKey("Turn", KeyCode.D, KeyCode.A), move };
			// Sets key 1's axis to -1 for 0.2 s, shorter than the 0.3 s wait before the final
			// joystick read.
			SetInputKeyNode set = new SetInputKeyNode();
			set.inputKeyID = 1;
			set.value = new SchematicFloat(-1);
			set.reset = true;
			set.timeValue = new SchematicFloat(0.2f);
			// With Vertical at 0.3, the plain check of key 1 listed first must not answer, or the
			// flow would lead to "wrong". The axis check 0.3 > 0.2 answers and leads to node 3,
			// the set node.
			SchematicInputKeyCheck above = Key(1, 3);
			above.checkAxis = true;
			above.check = new SchematicValueCheck(0.2f);
			above.check.type = ValueCheckType.IsGreater;
			InputKeyForkNode fork = Fork(Key(1, 8), above);
			// the set axis is the schematic's input ID's: input ID 1 still gets Unity's axis
			SchematicInputKeyCheck otherID = Key(1, 8);
			otherID.inputID.overrideID = true;
			otherID.inputID.inputID = new SchematicFloat(1);
			otherID.checkAxis = true;
			otherID.check = new SchematicValueCheck(0);
			otherID.check.type = ValueCheckType.IsLess;
			// Indices: 0 waits, 1 reads "unity", 2 is the fork, 3 sets the axis, 4 reads "set", 5
			// forks on input ID 1, 6 waits 0.3 s, 7 reads "back"; 8 is the "wrong" branch.
			BaseSchematicNode[] nodes = Chain(
				new BaseSchematicNode[] { Wait(0.05f), Joystick("unity", 0, 1), fork, set, Joystick("set", 0, 1), Fork(otherID), Wait(0.3f), Joystick("back", 0, 1) },
				Log("wrong"));
			// Overwrites the fall-through Chain gave the fork (node 3), so a fork with no answer
			// ends at "wrong" instead of setting the axis.
			fork.next = 8;
			TestHost.Boot(TestHost.Project(keys), Linked(nodes));
			// With only A held, the pair gives -1, so every stored vector has x = -1.
			Input.SetKey(KeyCode.A, true);
			Input.SetAxis("Vertical", 0.3f);

			Assert.True(TestHost.RunMachines(60));
			Assert.Equal(new Vector3(-1, 0, 0.3f), Maki.Game.Variables.GetVector3("unity"));
			// While the set value lasts, the vertical reads -1 instead of Unity's 0.3.
			Assert.Equal(new Vector3(-1, 0, -1), Maki.Game.Variables.GetVector3("set"));
			Assert.Equal(new Vector3(-1, 0, 0.3f), Maki.Game.Variables.GetVector3("back"));
			Assert.False(Logged("wrong"));
		}

		/// <summary>
		/// Changes the global input ID, not the schematic's own, since changeSchematic is left
		/// unset.
		/// </summary>
		private static ChangeInputIDNode GlobalInputID(int id)
		{
			ChangeInputIDNode change = new ChangeInputIDNode();
			change.inputID.overrideID = true;
			change.inputID.inputID = new SchematicFloat(id);
			return change;
		}

		// a key of input ID 1 starts the key machine (global input ID) only once the global input ID is 1;
		// a key of all input IDs answers the start schematic all along
		[Fact]
		public void AKeyOfOneInputIDAnswersTheGlobalInputIDItIsSetTo()
		{
			// Fire (Space) answers only for input ID 1; Jump (Space) answers for every input ID.
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			InputKey fire = new InputKey("Fire", KeyCode.Space, KeyCode.None);
			fire.allInputIDs = false;
			fire.inputID = 1;
			keys.data = new InputKey[] { fire, new InputKey("Jump", KeyCode.Space, KeyCode.None) };
			// The Key machine's schematic logs "fired" and then puts the global input ID back to
			// 0.
			MakinomSchematicAsset asset = TestHost.Schematic(Log("fired"), GlobalInputID(0));
			asset.name = "Fire Machine";
			Resources.Register(asset.name, asset);
			GlobalMachine machine = new GlobalMachine();
			machine.type = GlobalMachineType.Key;
			((ReferenceAssetSource<MakinomSchematicAsset>)machine.schematicAsset.settings).asset = asset;
			GlobalMachinesSettings machines = new GlobalMachinesSettings(null);
			machines.data = new GlobalMachine[] { machine };
			WaitForInputForkNode jump = new WaitForInputForkNode();
			jump.inputKey = new SchematicInputKeyCheck[] { Key(1, 1) };
			// The global input ID starts at 0, so the first Space press must not start the Fire
			// machine.
			Maki.Control.InputID = 0;
			TestHost.Boot(TestHost.Project(keys, machines), TestHost.Schematic(jump, GlobalInputID(1), Log("changed")));

			// The start schematic waits for Jump, sets the global input ID to 1 and logs
			// "changed".
			TestHost.Step(2);
			Input.SetKey(KeyCode.Space, true);
			TestHost.Step(1);
			Assert.True(Logged("changed"));
			Assert.Equal(1, Maki.Control.InputID);
			// Releasing Space and stepping a frame gives a fresh press next. "fired" must still be
			// missing, since the first press came while the global input ID was 0.
			Input.SetKey(KeyCode.Space, false);
			TestHost.Step(1);
			Assert.False(Logged("fired"));
			Input.SetKey(KeyCode.Space, true);
			Assert.True(TestHost.RunMachines(5));
			Assert.True(Logged("fired"));
			// The machine's schematic ran to its end, resetting the global input ID to 0.
			Assert.Equal(0, Maki.Control.InputID);
		}

		/// <summary>
		/// Makes a reset node for one key's input, or for every key when all is true.
		/// </summary>
		private static ResetInputAxesNode Reset(bool all, int key)
		{
			ResetInputAxesNode reset = new ResetInputAxesNode();
			reset.all = all;
			reset.inputKeyID = key;
			return reset;
		}

		// a reset key answers nothing for the rest of the frame, other keys still do; in the next frame it answers again
		[Fact]
		public void AResetKeyAnswersNothingForTheRestOfTheFrame()
		{
			// Both keys answer while held, and both are held from the start.
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			keys.data = new InputKey[] { Handled("Jump", KeyCode.Space, InputHandling.Hold), Handled("Fire", KeyCode.F, InputHandling.Hold) };
			InputKeyForkNode jump = Fork(Key(0, 9));
			InputKeyForkNode fire = Fork(Key(1, 4));
			InputKeyForkNode again = Fork(Key(0, 6));
			InputKeyForkNode all = Fork(Key(1, 9));
			// Indices: 0 waits, 1 resets Jump, 2 forks on Jump, 3 forks on Fire (to 4), 4 waits a
			// frame, 5 forks on Jump again (to 6), 6 resets every key, 7 forks on Fire, 8 logs
			// "done"; 9 is "wrong". Jump at 2 and Fire at 7 must stay silent and fall through.
			BaseSchematicNode[] nodes = Chain(
				new BaseSchematicNode[] { Wait(0.05f), Reset(false, 0), jump, fire, Wait(0), again, Reset(true, 0), all, Log("done") },
				Log("wrong"));
			// Without an answer, these two forks must end at "wrong" rather than at the next step
			// Chain set. They are overwritten after Chain for that reason.
			fire.next = 9;
			again.next = 9;
			TestHost.Boot(TestHost.Project(keys), Linked(nodes));
			// Both keys are held before the first frame, so only the resets can keep a fork from
			// answering.
			Input.SetKey(KeyCode.Space, true);
			Input.SetKey(KeyCode.F, true);

			Assert.True(TestHost.RunMachines(30));
			Assert.True(Logged("done"));
			Assert.False(Logged("wrong"));
		}

		// a key with several combined keys answers only while all of them hold ('Shift' held, 'Ctrl' not)
		[Fact]
		public void AKeyAnswersOnlyWhileAllItsCombinedKeysHold()
		{
			// Save is S combined with Shift (key 0) and with Ctrl (key 1) negated, so Shift must
			// be held and Ctrl must not be.
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			InputKey save = Combined("Save", KeyCode.S, 0, false);
			NegateInputKey noCtrl = new NegateInputKey();
			noCtrl.inputKeyID = 1;
			noCtrl.negate = true;
			// Keeps the Shift entry made by Combined and adds the negated Ctrl entry.
			save.combinedKey = new NegateInputKey[] { save.combinedKey[0], noCtrl };
			keys.data = new InputKey[] { Handled("Shift", KeyCode.LeftShift, InputHandling.Hold), Handled("Ctrl", KeyCode.LeftControl, InputHandling.Hold), save };
			WaitForInputForkNode wait = new WaitForInputForkNode();
			wait.inputKey = new SchematicInputKeyCheck[] { Key(2, 1) };
			TestHost.Boot(TestHost.Project(keys), TestHost.Schematic(wait, Log("save")));

			// With Ctrl held, the negated entry fails, so S must not answer as Save.
			Input.SetKey(KeyCode.LeftShift, true);
			Input.SetKey(KeyCode.LeftControl, true);
			TestHost.Step(2);
			Input.SetKey(KeyCode.S, true);
			TestHost.Step(2);
			Assert.False(Logged("save"));
			// S is released with Ctrl, so the next S is a fresh press with only Shift held.
			Input.SetKey(KeyCode.S, false);
			Input.SetKey(KeyCode.LeftControl, false);
			TestHost.Step(1);
			Input.SetKey(KeyCode.S, true);
			Assert.True(TestHost.RunMachines(5));
			Assert.True(Logged("save"));
		}

		// the waiting fork times out to 'Failed: No Input', without a time it waits on; of several pressed keys
		// the first in the fork's list leads, 'Any Key' takes its link on a press, no key the failed link
		[Fact]
		public void InputForksTakeTheFirstPressedKeysLinkOrTheFailedOne()
		{
			// Jump is Space with its default handling; Fire is F while held.
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			keys.data = new InputKey[] { new InputKey("Jump", KeyCode.Space, KeyCode.None), Handled("Fire", KeyCode.F, InputHandling.Hold) };
			// Waits up to 0.2 s for Jump. Jump would lead to "wrong"; the timeout falls through to
			// the next step.
			WaitForInputForkNode timed = new WaitForInputForkNode();
			timed.wait = true;
			timed.timeValue = new SchematicFloat(0.2f);
			timed.inputKey = new SchematicInputKeyCheck[] { Key(0, 7) };
			// No time is set, so it waits on for as long as Jump is not pressed.
			WaitForInputForkNode waiting = new WaitForInputForkNode();
			waiting.inputKey = new SchematicInputKeyCheck[] { Key(0, 2) };
			// Both keys are pressed in the same frame. Jump is listed first and leads on to node
			// 3; Fire's link would lead to "fire".
			InputKeyForkNode both = Fork(Key(0, 3), Key(1, 8));
			// Any key takes the first entry's link, to node 4; with no key answering it falls
			// through to "wrong".
			InputKeyForkNode any = new InputKeyForkNode();
			any.any = true;
			any.keyCheck[0].next = 4;
			InputKeyForkNode none = Fork(Key(0, 7));
			// Indices: 0 timed, 1 waiting, 2 both, 3 any, 4 waits a frame, 5 none, 6 logs "done";
			// 7 is "wrong" and 8 is "fire". Node 5 expects Jump no longer to answer a frame later,
			// so it falls through to "done".
			BaseSchematicNode[] nodes = Chain(new BaseSchematicNode[] { timed, waiting, both, any, Wait(0), none, Log("done") }, Log("wrong"), Log("fire"));
			// Overwritten after Chain so that a fork with no answer ends at "wrong".
			both.next = 7;
			any.next = 7;
			TestHost.Boot(TestHost.Project(keys), Linked(nodes));

			// Ninety idle frames pass the 0.2 s timeout, and the untimed wait keeps the one
			// machine running.
			TestHost.Step(90);
			Assert.Equal(1, Maki.MachineHandler.Count);
			// F and Space go down in the same frame; Jump comes first in the fork's list, so its
			// link is expected to be taken and not Fire's.
			Input.SetKey(KeyCode.F, true);
			Input.SetKey(KeyCode.Space, true);
			Assert.True(TestHost.RunMachines(5));
			Assert.True(Logged("done"));
			Assert.False(Logged("wrong") || Logged("fire"));
		}
	}
}
