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
			Schematic schematic = new Schematic();
			schematic.node = new BaseSchematicNode[] { volume, spawn };
			volume.next = 1;
			SchematicPrefab prefab = new SchematicPrefab();
			((ReferenceAssetSource<GameObject>)prefab.prefab[0].prefab.settings).asset = drum;
			schematic.prefab = new SchematicPrefab[] { prefab };
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.SetData(schematic.GetData().GetDataFile("schematic", false));
			TestHost.Boot(TestHost.Project(), asset);

			Assert.True(TestHost.RunMachines(30));
			AudioSource source = GameObject.Find("Drum(Clone)").GetComponent<AudioSource>();
			Assert.Same(bang, source.clip);
			Assert.True(source.isPlaying);
			Assert.Equal(0.4f, source.volume, 3);
		}
	}
}
