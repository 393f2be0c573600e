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
		public InputTests()
		{
			EngineHost.Reset();
		}

		private static SchematicInputKeyCheck Key(int id, int next)
		{
			SchematicInputKeyCheck check = new SchematicInputKeyCheck();
			check.inputKeyID = id;
			check.next = next;
			return check;
		}

		[Fact]
		public void InputKeysReadTheHostsInputAndForkTheSchematic()
		{
			// the keys' names are language data, made with a running project as the editor does
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			InputKey fire = new InputKey("Fire", InputKeyType.UnityButton, "Fire1");
			fire.handling = InputHandling.Hold;
			keys.data = new InputKey[]
			{
				new InputKey("Jump", KeyCode.Space, KeyCode.None),
				fire,
				new InputKey("Move", InputKeyType.UnityAxis, "Horizontal")
			};
			WaitForInputForkNode waitFire = new WaitForInputForkNode();
			waitFire.inputKey = new SchematicInputKeyCheck[] { Key(1, 1) };
			WaitForInputForkNode waitMove = new WaitForInputForkNode();
			waitMove.inputKey = new SchematicInputKeyCheck[] { Key(0, 7), Key(2, 3) };
			SetInputKeyNode set = new SetInputKeyNode();
			set.inputKeyID = 1;
			set.value = new SchematicFloat(1);
			set.reset = true;
			set.timeValue = new SchematicFloat(0.5f);
			set.next = 5;
			WaitNode wait = new WaitNode();
			wait.time = new SchematicFloat(0.1f);
			wait.next = 6;
			InputKeyForkNode fork = new InputKeyForkNode();
			fork.keyCheck = new SchematicInputKeyCheck[] { Key(1, 8) };
			fork.next = 7;
			TestHost.Boot(TestHost.Project(keys), Linked(waitFire, Log("fire", 2), waitMove, Log("move", 4),
				set, wait, fork, Log("none", -1), Log("set", -1)));

			TestHost.Step(3);
			Assert.False(Logged("fire"));
			Input.SetButton("Fire1", true);
			TestHost.Step(1);
			Assert.True(Logged("fire"));
			Input.SetButton("Fire1", false);

			// a blocked key answers nothing, though its key is held
			Maki.InputKeys.Get(0).Blocked = true;
			Input.SetKey(KeyCode.Space, true);
			TestHost.Step(3);
			Assert.False(Logged("move") || Logged("none"));
			Input.SetAxis("Horizontal", 1);
			TestHost.Step(1);
			Assert.True(Logged("move"));

			// the axis set by the node holds the released button
			Assert.True(TestHost.RunMachines(60));
			Assert.True(Logged("set"));
			Assert.False(Logged("none"));
		}

		// with any key, a key press leads on the key's link and the timeout on 'Failed: No Input'
		[Fact]
		public void WaitingForAnyKeyTakesTheKeysLinkOnAPress()
		{
			WaitForInputForkNode any = new WaitForInputForkNode();
			any.any = true;
			any.wait = true;
			any.timeValue = new SchematicFloat(0.5f);
			any.inputKey[0].next = 2;
			any.next = 1;
			TestHost.Boot(TestHost.Project(), Linked(any, Log("none", -1), Log("key", -1)));

			TestHost.Step(2);
			Input.SetKey(KeyCode.A, true);
			Assert.True(TestHost.RunMachines(60));
			Assert.True(Logged("key"));
			Assert.False(Logged("none"));
		}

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
			GameControlsSettings controls = new GameControlsSettings(null);
			controls.controlSettings.controlMachine = new ControlMachineSetting[]
			{
				Control(ControlPlaceType.Player), Control(ControlPlaceType.Camera)
			};
			BlockPlayerControlNode blockPlayer = new BlockPlayerControlNode();
			blockPlayer.block = true;
			BlockCameraControlNode blockCamera = new BlockCameraControlNode();
			blockCamera.block = true;
			GameStarter starter = TestHost.Boot(TestHost.Project(controls), TestHost.Schematic(
				new SetPlayerNode(), Wait(0.1f), blockPlayer, blockCamera, Wait(0.5f),
				new BlockPlayerControlNode(), new BlockCameraControlNode()), true);

			Object.DontDestroyOnLoad(starter.gameObject);
			SceneManager.LoadScene("Level");
			TestHost.Step(10);
			GameObject camera = GameObject.Find("Camera");
			TickMachineComponent player = starter.GetComponent<TickMachineComponent>();
			TickMachineComponent view = camera.GetComponent<TickMachineComponent>();
			Assert.False(player.enabled);
			Assert.False(view.enabled);
			Assert.True(Maki.Control.Blocked && Maki.Control.CameraBlocked);

			Assert.True(TestHost.RunMachines(60));
			Assert.True(player.enabled);
			Assert.True(view.enabled);
		}

		// the music check branches on the playing clip; the sound plays at the point for its length
		[Fact]
		public void SoundPlaysAtThePointWhileTheMusicCheckBranches()
		{
			MusicClipsSettings music = new MusicClipsSettings(null);
			music.data = new MusicClipSetting[] { new MusicClipSetting("Theme"), new MusicClipSetting("Battle") };
			AudioClip theme = AudioClip.Create("Theme", 441000, 1, 44100, false);
			Resources.Register(theme.name, theme);
			((ReferenceAssetSource<AudioClip>)music.data[0].clip.settings).asset = theme;
			AudioClip bang = AudioClip.Create("Bang", 44100, 1, 44100, false);
			Resources.Register(bang.name, bang);

			ChangeMusicNode play = new ChangeMusicNode();
			play.music.type = MusicPlayType.Play;
			IsMusicPlayingNode battle = new IsMusicPlayingNode();
			battle.checkClip = true;
			battle.clipID = 1;
			battle.next = 2;
			battle.nextFail = 3;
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
			AudioClip bang = AudioClip.Create("Bang", 44100, 1, 44100, false);
			AudioClip hum = AudioClip.Create("Hum", 44100, 1, 44100, false);
			GameObject drum = new GameObject("Drum", typeof(AudioSource));
			SoundAssignmentComponent sounds = drum.AddComponent<SoundAssignmentComponent>();
			Sound first = new Sound();
			first.audioClip = hum;
			Sound second = new Sound();
			second.typeID = 1;
			second.audioClip = bang;
			sounds.sound = new Sound[] { first, second };
			Resources.Register(drum.name, drum);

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
			spawn.audio.volume = 0.8f;
			TestHost.Boot(TestHost.Project(), TestHost.WithPrefab(drum, volume, spawn));

			Assert.True(TestHost.RunMachines(30));
			AudioSource source = GameObject.Find("Drum(Clone)").GetComponent<AudioSource>();
			Assert.Same(bang, source.clip);
			Assert.True(source.isPlaying);
			Assert.Equal(0.4f, source.volume, 3);
		}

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
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			InputKey shift = new InputKey("Shift", KeyCode.LeftShift, KeyCode.None);
			shift.handling = InputHandling.Hold;
			keys.data = new InputKey[] { shift, Combined("Save", KeyCode.S, 0, false), Combined("Step", KeyCode.S, 0, true) };
			WaitForInputForkNode first = new WaitForInputForkNode();
			first.inputKey = new SchematicInputKeyCheck[] { Key(1, 2), Key(2, 1) };
			WaitForInputForkNode second = new WaitForInputForkNode();
			second.inputKey = new SchematicInputKeyCheck[] { Key(1, 2), Key(2, 4) };
			TestHost.Boot(TestHost.Project(keys), Linked(first, Log("step", 3), Log("save"), second, Log("step again")));

			TestHost.Step(2);
			Input.SetKey(KeyCode.S, true);
			TestHost.Step(1);
			Assert.True(Logged("step"));
			Assert.False(Logged("save"));
			Input.SetKey(KeyCode.S, false);
			Input.SetKey(KeyCode.LeftShift, true);
			TestHost.Step(2);
			Assert.False(Logged("save"));
			Input.SetKey(KeyCode.S, true);
			Assert.True(TestHost.RunMachines(10));
			Assert.True(Logged("save"));
			Assert.False(Logged("step again"));
		}

		private static SchematicFloat Axis(int keyID)
		{
			SchematicFloat axis = new SchematicFloat(typeof(SchematicFloat_InputKeyAxisType));
			((SchematicFloat_InputKeyAxisType)axis.settings).keyID = keyID;
			return axis;
		}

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
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			keys.data = new InputKey[]
			{
				new InputKey("Horizontal", KeyCode.D, KeyCode.A),
				new InputKey("Vertical", InputKeyType.UnityAxis, "Vertical")
			};
			GameStarter starter = TestHost.Boot(TestHost.Project(keys), TestHost.Schematic(
				Wait(0.1f), Joystick("move"), Wait(0.1f), Joystick("both")));
			starter.transform.rotation = Quaternion.Euler(0, 90, 0);
			Input.SetKey(KeyCode.D, true);
			Input.SetAxis("Vertical", 0.5f);

			TestHost.Step(9);
			Vector3 move = Maki.Game.Variables.GetVector3("move");
			Assert.Equal(0.5f, move.x, 3);
			Assert.Equal(-1, move.z, 3);
			Input.SetKey(KeyCode.A, true);
			Assert.True(TestHost.RunMachines(30));
			Vector3 both = Maki.Game.Variables.GetVector3("both");
			Assert.Equal(0.5f, both.x, 3);
			Assert.Equal(0, both.z, 3);
		}

		public class HeroSteering : MonoBehaviour
		{
		}

		public class CameraOrbit : MonoBehaviour
		{
		}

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
			HeroSteering steering = starter.gameObject.AddComponent<HeroSteering>();
			Object.DontDestroyOnLoad(starter.gameObject);
			SceneManager.LoadScene("Level");
			CameraOrbit orbit = Object.FindObjectOfType<CameraOrbit>();

			TestHost.Step(10);
			Assert.False(steering.enabled);
			Assert.False(orbit.enabled);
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
			ChangeCursorVisibleNode hide = new ChangeCursorVisibleNode();
			hide.next = 3;
			IsCursorVisibleNode visible = new IsCursorVisibleNode();
			visible.next = 6;
			visible.nextFail = 4;
			ChangeCursorTextureNode texture = new ChangeCursorTextureNode();
			((ReferenceAssetSource<Texture>)texture.texture.texture.settings).asset = crosshair;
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
			Assert.Equal(new Vector3(100, 880, 0), Maki.Game.Variables.GetVector3("mouse"));

			Touch first = new Touch();
			first.position = new Vector2(400, 300);
			first.deltaPosition = new Vector2(10, 0);
			first.phase = TouchPhase.Moved;
			Touch second = new Touch();
			second.position = new Vector2(600, 500);
			second.deltaPosition = new Vector2(20, 10);
			second.phase = TouchPhase.Moved;
			Input.SetTouches(first, second);
			for(int i = 0; i < 30 && Maki.MachineHandler.Count > 0; i++)
			{
				Input.SetMousePosition(Input.mousePosition + new Vector3(3, -2, 0));
				TestHost.Step(1);
			}
			Assert.Equal(0, Maki.MachineHandler.Count);
			Assert.Equal(new Vector3(3, 2, 0), Maki.Game.Variables.GetVector3("delta"));
			Vector3 touched = Maki.Game.Variables.GetVector3("touch");
			Assert.Equal(500 / 1920.0f, touched.x, 3);
			Assert.Equal(680 / 1080.0f, touched.y, 3);
			Assert.Equal(new Vector3(15, 5, 0), Maki.Game.Variables.GetVector3("touchDelta"));
		}

		// a key used only for input ID 1 answers once the schematic uses that input ID
		[Fact]
		public void AKeyOfAnInputIDAnswersWhenTheSchematicChangesToIt()
		{
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			InputKey fire = new InputKey("Fire", KeyCode.Space, KeyCode.None);
			fire.handling = InputHandling.Hold;
			fire.allInputIDs = false;
			fire.inputID = 1;
			keys.data = new InputKey[] { fire };
			InputKeyForkNode before = new InputKeyForkNode();
			before.keyCheck = new SchematicInputKeyCheck[] { Key(0, 6) };
			before.next = 2;
			ChangeInputIDNode change = new ChangeInputIDNode();
			change.changeSchematic = true;
			change.inputID.overrideID = true;
			change.inputID.inputID = new SchematicFloat(1);
			change.next = 3;
			CheckInputIDNode check = new CheckInputIDNode();
			check.checkSchematic = true;
			check.check = new SchematicValueCheck(1);
			check.next = 4;
			check.nextFail = 6;
			InputKeyForkNode after = new InputKeyForkNode();
			after.keyCheck = new SchematicInputKeyCheck[] { Key(0, 5) };
			after.next = 6;
			WaitNode wait = Wait(0.1f);
			wait.next = 1;
			TestHost.Boot(TestHost.Project(keys), Linked(wait, before, change, check, after, Log("fire"), Log("wrong")));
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
			DataObject saveSettings = new DataObject();
			saveSettings.Set<string>("saveSceneName", "Level");
			saveSettings.Set<bool>("savePlayerPosition", false);
			project.SetData("saveGameMenu", saveSettings.GetDataFile("saveGameMenu", false));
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
			Maki.InputKeys.Get(1).Blocked = true;
			TestHost.Step(12);
			Maki.InputKeys.Get(1).Blocked = false;

			Assert.True(TestHost.RunMachines(120));
			TestHost.Step(60);
			Assert.NotNull(GameObject.Find("Level Ground"));
			Assert.False(Logged("not blocked"));
			Assert.True(Maki.InputKeys.Get(1).Blocked);
			Assert.False(Maki.InputKeys.Get(0).Blocked);
		}
	}
}
