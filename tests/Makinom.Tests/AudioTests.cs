/*
 * Exercises the engine's music, sound and audio nodes from start to finish. Each test boots a
 * project with TestHost.Boot, often built by MusicProject with two 10-second clips, and runs a
 * schematic of nodes. It then moves simulated time on with Seconds or RunMachines and checks the
 * music channels, their AudioSources, the listener and Maki.Audio. The constructor resets the
 * engine host, so no test sees state left by another. The Engine collection keeps xUnit from
 * running these tests alongside others in that collection. The timings in the asserts follow from
 * the Wait nodes and fade lengths, and their ranges allow for whole frames.
 */
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;
using static Makinom.Tests.TestHost;

namespace Makinom.Tests
{
	[Collection("Engine")]
	public class AudioTests
	{
		public AudioTests()
		{
			EngineHost.Reset();
		}

		// A project whose music clips are the named clips (10 s each), registered for the data to
		// find them by name.
		private static ProjectAsset MusicProject()
		{
			MusicClipsSettings clips = new MusicClipsSettings(null);
			clips.data = new MusicClipSetting[] { new MusicClipSetting("Theme"), new MusicClipSetting("Battle") };
			for(int i = 0; i < clips.data.Length; i++)
			{
				// 441000 samples at 44100 Hz on one channel make 10 seconds, the length the loop
				// test counts on.
				AudioClip clip = AudioClip.Create(clips.data[i].name, 441000, 1, 44100, false);
				Resources.Register(clip.name, clip);
				((ReferenceAssetSource<AudioClip>)clips.data[i].clip.settings).asset = clip;
			}
			return TestHost.Project(clips);
		}

		/// <summary>
		/// clip indexes the project's music clips (0 is Theme, 1 is Battle) and fade is in seconds.
		/// </summary>
		private static ChangeMusicNode Music(MusicPlayType type, int clip, float fade)
		{
			ChangeMusicNode node = new ChangeMusicNode();
			node.music.type = type;
			node.music.musicID = clip;
			node.music.fade = fade;
			return node;
		}

		private static ChangeMusicVolumeNode MusicVolume(float volume, bool useChannel)
		{
			ChangeMusicVolumeNode node = new ChangeMusicVolumeNode();
			node.volume = new SchematicFloat(volume);
			node.useChannel = useChannel;
			return node;
		}

		private static ChangeSoundVolumeNode SoundVolume(float volume)
		{
			ChangeSoundVolumeNode node = new ChangeSoundVolumeNode();
			node.volume = new SchematicFloat(volume);
			return node;
		}

		/// <summary>
		/// Steps whole frames: the time is divided by TestHost.FRAME and rounded, so the simulated
		/// time can differ from the argument by up to half a frame; it returns the argument, not
		/// the time actually stepped.
		/// </summary>
		private static float Seconds(float time)
		{
			TestHost.Step(Mathf.RoundToInt(time / TestHost.FRAME));
			return time;
		}

		[Fact]
		public void MusicFadesOutOverTheTimeAndStops()
		{
			TestHost.Boot(MusicProject(), TestHost.Schematic(
				Music(MusicPlayType.Play, 0, 0), Wait(0.5f), Music(MusicPlayType.FadeOut, 0, 1)));

			// Timeline: play at 0, fade-out from 0.5 s lasting 1 s, so the volume is still full at
			// 0.25 s.
			Seconds(0.25f);
			AudioSource source = GameObject.Find("Music Channel 0").GetComponent<AudioSource>();
			Assert.True(Maki.Audio[0].IsPlaying(0));
			Assert.Equal(1, source.volume, 3);

			// At 1.0 s the fade has run 0.5 of its 1 s, so the volume is about half.
			Seconds(0.75f);
			Assert.True(Maki.Audio[0].IsPlaying(0));
			Assert.InRange(source.volume, 0.4f, 0.6f);

			// The fade ended at 1.5 s, so by 1.85 s the channel and its source have stopped.
			Seconds(0.85f);
			Assert.False(Maki.Audio[0].IsPlaying());
			Assert.False(source.isPlaying);
		}

		[Fact]
		public void FadingToAClipCrossFadesFromTheCurrentTime()
		{
			ChangeMusicNode fadeTo = Music(MusicPlayType.FadeTo, 1, 1);
			fadeTo.music.fromCurrentTime = true;
			TestHost.Boot(MusicProject(), TestHost.Schematic(Music(MusicPlayType.Play, 0, 0), Wait(1), fadeTo));

			Seconds(1.5f);
			Assert.True(Maki.Audio[0].IsPlaying(0));
			Assert.True(Maki.Audio[0].IsPlaying(1));

			Seconds(0.6f);
			Assert.False(Maki.Audio[0].IsPlaying(0));
			Assert.Equal(1, Maki.Audio[0].ClipID);
			// The new clip started at the old clip's time of 1.0 s and has played about 1.1 s
			// since, so it reads about 2.1.
			Assert.InRange(Maki.Audio[0].GetTime(), 2.0f, 2.2f);
		}

		[Fact]
		public void MusicVolumeFadesWhileTheNodeWaitsAndTheMusicPlaysOn()
		{
			ChangeMusicVolumeNode fade = MusicVolume(0, false);
			fade.type = VolumeChangeType.Fade;
			fade.time = new SchematicFloat(1);
			fade.wait = true;
			TestHost.Boot(MusicProject(), TestHost.Schematic(Music(MusicPlayType.Play, 0, 0), fade));

			Seconds(0.5f);
			AudioSource source = GameObject.Find("Music Channel 0").GetComponent<AudioSource>();
			Assert.InRange(Maki.Audio.MusicVolume, 0.4f, 0.6f);
			Assert.Equal(Maki.Audio.MusicVolume, source.volume, 3);
			// The node waits for its fade, so halfway through the one machine is still running.
			Assert.Equal(1, Maki.MachineHandler.Count);

			Seconds(0.6f);
			// The fade is over and the machine has ended; the music plays on at volume 0 rather
			// than stopping.
			Assert.Equal(0, Maki.MachineHandler.Count);
			Assert.Equal(0, source.volume);
			Assert.True(Maki.Audio[0].IsPlaying(0));
		}

		// No node of this version plays stored music; PlayMusicStored is the program's way to.
		[Fact]
		public void AStoredClipPlaysAgainFromItsStoredTime()
		{
			StoreMusicNode store = new StoreMusicNode();
			store.storedID = 2;
			TestHost.Boot(MusicProject(), TestHost.Schematic(
				Music(MusicPlayType.Play, 0, 0), Wait(1.5f), store, Music(MusicPlayType.Play, 1, 0)));
			Assert.True(TestHost.RunMachines(200));
			Seconds(0.5f);
			Assert.Equal(1, Maki.Audio[0].ClipID);

			PlayMusicStored stored = new PlayMusicStored();
			stored.storedID = 2;
			stored.Play();

			Assert.Equal(0, Maki.Audio[0].ClipID);
			// The stored time is the 1.5 s held when the store node ran, not moved on by the half
			// second stepped since.
			Assert.InRange(Maki.Audio[0].GetTime(), 1.4f, 1.6f);
			Assert.False(Maki.Audio[0].IsPlaying(1));
		}

		// The music project saving in the scene 'Level', with nodes saving and loading the retry save.
		private static ProjectAsset SavingMusicProject(out AutoSaveNode save, out AutoLoadNode load)
		{
			// Loading the scene 'Level' creates the object 'Level Ground', which the tests look
			// for to see that a load took place.
			SceneManager.RegisterScene("Level", () => new GameObject("Level Ground"));
			ProjectAsset project = MusicProject();
			DataObject saveSettings = new DataObject();
			saveSettings.Set<string>("saveSceneName", "Level");
			saveSettings.Set<bool>("savePlayerPosition", false);
			project.SetData("saveGameMenu", saveSettings.GetDataFile("saveGameMenu", false));
			save = new AutoSaveNode();
			save.retry = true;
			save.showMessage = false;
			load = new AutoLoadNode();
			load.retry = true;
			return project;
		}

		[Fact]
		public void VolumesSurviveASaveAndLoad()
		{
			AutoSaveNode save;
			AutoLoadNode load;
			ProjectAsset project = SavingMusicProject(out save, out load);
			TestHost.Boot(project, TestHost.Schematic(
				Music(MusicPlayType.Play, 1, 0), MusicVolume(0.25f, false), MusicVolume(0.4f, true), SoundVolume(0.5f), save,
				MusicVolume(1, false), MusicVolume(1, true), SoundVolume(1), Music(MusicPlayType.Stop, 0, 0), load));

			Assert.True(TestHost.RunMachines(200));
			// The steps give the load that the machine started time to bring up the scene.
			TestHost.Step(60);

			Assert.NotNull(GameObject.Find("Level Ground"));
			Assert.Equal(0.25f, Maki.Audio.MusicVolume, 3);
			Assert.Equal(0.5f, Maki.Audio.SoundVolume, 3);
			Assert.Equal(0.4f, Maki.Audio[0].Volume, 3);
			Assert.Equal(1, Maki.Audio[0].ClipID);
			// 0.1 is the channel volume 0.4 times the music volume 0.25, with a clip volume of 1.
			Assert.Equal(0.1f, GameObject.Find("Music Channel 0").GetComponent<AudioSource>().volume, 3);
		}

		[Fact]
		public void MusicFadesInAndStopsAndTheCheckSeesItStopped()
		{
			IsMusicPlayingNode playing = new IsMusicPlayingNode();
			playing.any = true;
			// next and nextFail are indices into the node list given to Linked, counted from 0:
			// the check goes on to Log("playing") at 4 while music plays and to Log("stopped") at
			// 5 when it doesn't.
			playing.next = 4;
			playing.nextFail = 5;
			ChangeMusicNode fadeIn = Music(MusicPlayType.FadeIn, 1, 1);
			fadeIn.next = 1;
			WaitNode wait = Wait(1.5f);
			wait.next = 2;
			ChangeMusicNode stop = Music(MusicPlayType.Stop, 0, 0);
			stop.next = 3;
			TestHost.Boot(MusicProject(), TestHost.Linked(fadeIn, wait, stop, playing, Log("playing"), Log("stopped")));

			Seconds(0.5f);
			AudioSource source = GameObject.Find("Music Channel 0").GetComponent<AudioSource>();
			Assert.True(Maki.Audio[0].IsPlaying(1));
			// Halfway through the 1 s fade-in the volume is about half, and at 1.1 s it is full.
			Assert.InRange(source.volume, 0.4f, 0.6f);
			Seconds(0.6f);
			Assert.Equal(1, source.volume, 3);

			Assert.True(TestHost.RunMachines(60));
			// The stop after the 1.5 s wait ends the music, so the any-channel check fails and
			// takes the "stopped" branch.
			Assert.True(Logged("stopped"));
			Assert.False(Logged("playing"));
			Assert.False(source.isPlaying);
		}

		// the global volume is the listener's; a muted sound volume reads 0 and keeps its value
		[Fact]
		public void GlobalVolumeFadesTheListenerAndMutedSoundsAreSilent()
		{
			ChangeGlobalVolumeNode fade = new ChangeGlobalVolumeNode();
			fade.type = VolumeChangeType.Fade;
			fade.volume = new SchematicFloat(0.2f);
			fade.time = new SchematicFloat(1);
			fade.wait = true;
			ChangeSoundVolumeNode mute = new ChangeSoundVolumeNode();
			mute.type = VolumeChangeType.Mute;
			ChangeGlobalVolumeNode muteGlobal = new ChangeGlobalVolumeNode();
			muteGlobal.type = VolumeChangeType.Mute;
			TestHost.Boot(MusicProject(), TestHost.Schematic(SoundVolume(0.7f), fade, mute, Wait(0.5f), muteGlobal));

			Seconds(0.5f);
			// Halfway through the 1 s fade from full volume to 0.2 the listener is near 0.6; the
			// mute node after the waiting fade has not run yet, so the sound volume is still 0.7.
			Assert.InRange(AudioListener.volume, 0.5f, 0.7f);
			Assert.Equal(0.7f, Maki.Audio.SoundVolume, 3);
			Seconds(0.6f);
			Assert.Equal(0.2f, AudioListener.volume, 3);
			Assert.Equal(0, Maki.Audio.SoundVolume);

			Assert.True(TestHost.RunMachines(60));
			Assert.Equal(0, AudioListener.volume);
			// Muting sets the listener to 0 but keeps the stored global volume of 0.2.
			Assert.Equal(0.2f, Maki.Audio.GlobalVolume, 3);
			Maki.Audio.MuteSoundVolume = false;
			Assert.Equal(0.7f, Maki.Audio.SoundVolume, 3);
		}

		/// <summary>
		/// Names the asset, registers it under that name with Resources and returns it, so a test
		/// can create and register an asset in one expression.
		/// </summary>
		private static T Asset<T>(T asset, string name) where T : Object
		{
			asset.name = name;
			Resources.Register(name, asset);
			return asset;
		}

		// the audio source and filter nodes change the machine object's components, adding the filters
		[Fact]
		public void AudioSourceAndFilterNodesChangeTheObjectsComponents()
		{
			AudioMixerGroup effects = Asset(new AudioMixerGroup(), "Effects");
			AudioSourceSettingsNode settings = new AudioSourceSettingsNode();
			settings.settings.setLoop = true;
			settings.settings.loop = true;
			settings.settings.setPitch = true;
			settings.settings.pitch = new SchematicFloat(1.5f);
			settings.settings.setVolume = true;
			settings.settings.volume = 0.8f;
			AudioHighPassFilterNode highPass = new AudioHighPassFilterNode();
			highPass.setCutoffFrequency = true;
			highPass.cutoffFrequency = new SchematicFloat(800);
			AudioEchoFilterNode echo = new AudioEchoFilterNode();
			echo.setDelay = true;
			echo.delay = new SchematicFloat(250);
			AudioReverbFilterNode reverb = new AudioReverbFilterNode();
			reverb.setRoom = true;
			reverb.room = new SchematicFloat(-500);
			SetAudioSourceOutputNode output = new SetAudioSourceOutputNode();
			((ReferenceAssetSource<AudioMixerGroup>)output.outputMixerGroup.mixerGroup.settings).asset = effects;
			// The AudioSource is added only after Boot, so the schematic opens with a short wait
			// before the nodes that use it.
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Schematic(
				Wait(0.1f), SoundVolume(0.5f), settings, highPass, echo, reverb, output));
			AudioSource source = starter.gameObject.AddComponent<AudioSource>();

			Assert.True(TestHost.RunMachines(30));
			Assert.True(source.loop);
			Assert.Equal(1.5f, source.pitch, 3);
			// The node's volume of 0.8 is scaled by the sound volume of 0.5 set just before it.
			Assert.Equal(0.4f, source.volume, 3);
			Assert.Same(effects, source.outputAudioMixerGroup);
			Assert.Equal(800, starter.GetComponent<AudioHighPassFilter>().cutoffFrequency);
			Assert.Equal(250, starter.GetComponent<AudioEchoFilter>().delay);
			Assert.Equal(-500, starter.GetComponent<AudioReverbFilter>().room);
		}

		// a mixer parameter set by one node is stored by the next; the outputs go to the named group
		[Fact]
		public void MixerNodesSetAndStoreAParameterAndRouteTheOutputs()
		{
			AudioMixer mixer = Asset(new AudioMixer(), "Master");
			AudioMixerGroup music = Asset(new AudioMixerGroup(), "Music");
			AudioMixerChangeFloatNode change = new AudioMixerChangeFloatNode();
			((ReferenceAssetSource<AudioMixer>)change.audioMixer.mixer.settings).asset = mixer;
			change.name = new SchematicString("Cutoff");
			change.value = new SchematicFloat(1200);
			change.next = 1;
			change.nextFail = 4;
			AudioMixerStoreFloatNode store = new AudioMixerStoreFloatNode();
			((ReferenceAssetSource<AudioMixer>)store.audioMixer.mixer.settings).asset = mixer;
			store.name = new SchematicString("Cutoff");
			store.variable.key = new SchematicString("cutoff");
			store.next = 2;
			store.nextFail = 4;
			SetMusicChannelOutputNode channel = new SetMusicChannelOutputNode();
			channel.channel = 1;
			((ReferenceAssetSource<AudioMixerGroup>)channel.outputMixerGroup.mixerGroup.settings).asset = music;
			channel.next = 3;
			SetOutputMixerGroupNode output = new SetOutputMixerGroupNode();
			((ReferenceAssetSource<AudioMixer>)output.audioMixer.mixer.settings).asset = mixer;
			((ReferenceAssetSource<AudioMixerGroup>)output.outputMixerGroup.mixerGroup.settings).asset = music;
			// Every node's failure branch leads to Log("failed") at index 4, so the "failed"
			// assert catches a failure at any step.
			TestHost.Boot(TestHost.Project(), TestHost.Linked(change, store, channel, output, Log("failed")));

			Assert.True(TestHost.RunMachines(30));
			Assert.False(Logged("failed"));
			Assert.Equal(1200, Maki.Game.Variables.GetFloat("cutoff"));
			Assert.Same(music, mixer.outputAudioMixerGroup);
			// Every source of channel 1 is checked, since a channel holds more than one source.
			foreach(AudioSource source in GameObject.Find("Music Channel 1").GetComponents<AudioSource>())
			{
				Assert.Same(music, source.outputAudioMixerGroup);
			}
		}

		// the playback position moves on a music channel (in samples) and on an object's audio source
		[Fact]
		public void PlaybackPositionMovesOnTheChannelAndOnTheObject()
		{
			ChangePlaybackPositionNode channel = new ChangePlaybackPositionNode();
			channel.usePCM = true;
			// With usePCM the value is in samples: 44100 * 3 at 44100 Hz is 3 seconds.
			channel.value = new SchematicFloat(44100 * 3);
			ChangePlaybackPositionNode onObject = new ChangePlaybackPositionNode();
			onObject.onObject = true;
			onObject.usedObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			onObject.value = new SchematicFloat(2);
			GameStarter starter = TestHost.Boot(MusicProject(), TestHost.Schematic(
				Music(MusicPlayType.Play, 0, 0), Wait(0.1f), channel, onObject));
			AudioSource source = starter.gameObject.AddComponent<AudioSource>();
			source.clip = AudioClip.Create("Step", 441000, 1, 44100, false);

			Assert.True(TestHost.RunMachines(30));
			Assert.InRange(Maki.Audio[0].GetTime(), 3.0f, 3.05f);
			// Without usePCM the value is taken as seconds on the object's source.
			Assert.Equal(2, source.time, 3);
		}

		// a node that changes an object (here a light's color) plays its clip once on the object's source
		[Fact]
		public void AChangedObjectPlaysTheNodesClipOnce()
		{
			// 22050 samples at 44100 Hz make a 0.5 s clip, which has ended by the later 0.6 s
			// step.
			AudioClip chime = Asset(AudioClip.Create("Chime", 22050, 1, 44100, false), "Chime");
			ChangeColorNode color = new ChangeColorNode();
			color.type = ColorChangeType.Light;
			color.color = Color.red;
			color.useAudio = true;
			color.audioClip = new SchematicAudioClipSelection();
			((ReferenceAssetSource<AudioClip>)color.audioClip.clip.settings).asset = chime;
			color.audio = new PlayAudioSettings();
			color.audio.oneShot = true;
			GameStarter starter = TestHost.Boot(TestHost.Project(), TestHost.Schematic(Wait(0.1f), color));
			Light light = starter.gameObject.AddComponent<Light>();
			AudioSource source = starter.gameObject.AddComponent<AudioSource>();

			Assert.True(TestHost.RunMachines(30));
			Assert.Equal(Color.red, light.color);
			Assert.True(source.isPlaying);
			// Played as a one-shot, the clip sounds without being set as the source's clip.
			Assert.Null(source.clip);
			Seconds(0.6f);
			Assert.False(source.isPlaying);
		}

		// while the listeners are paused, the playing music holds its time
		[Fact]
		public void PausedListenersHoldThePlayingMusic()
		{
			PauseAudioListenersNode pause = new PauseAudioListenersNode();
			((SchematicBool_ValueType)pause.pause.settings).value = true;
			TestHost.Boot(MusicProject(), TestHost.Schematic(
				Music(MusicPlayType.Play, 0, 0), Wait(0.5f), pause, Wait(1), new PauseAudioListenersNode()));

			Seconds(1);
			Assert.True(AudioListener.pause);
			float time = Maki.Audio[0].GetTime();
			Assert.InRange(time, 0.4f, 0.6f);
			Seconds(0.4f);
			// With the listeners paused at 0.5 s the music's time stays where it was.
			Assert.Equal(time, Maki.Audio[0].GetTime());

			Assert.True(TestHost.RunMachines(60));
			Assert.False(AudioListener.pause);
			Seconds(0.5f);
			// The second pause node, left at its defaults, unpauses, and the time moves on again
			// by about the half second stepped.
			Assert.InRange(Maki.Audio[0].GetTime(), time + 0.4f, time + 0.7f);
		}

		private static ChangeMusicNode Music(MusicPlayType type, int clip, float fade, int channel, float volume)
		{
			ChangeMusicNode node = Music(type, clip, fade);
			node.music.channel = channel;
			node.music.volume = volume;
			return node;
		}

		private static ChangeMusicVolumeNode MusicMute(VolumeChangeType type, bool useChannel)
		{
			ChangeMusicVolumeNode node = MusicVolume(0, useChannel);
			node.type = type;
			return node;
		}

		/// <summary>
		/// Each channel is an object named "Music Channel " plus its number; a cross-fade plays on
		/// its second source.
		/// </summary>
		private static AudioSource[] ChannelSources(int channel)
		{
			return GameObject.Find("Music Channel " + channel).GetComponents<AudioSource>();
		}

		// each channel plays, fades and takes its volume on its own
		[Fact]
		public void ChannelsPlayAndFadeApart()
		{
			TestHost.Boot(MusicProject(), TestHost.Schematic(
				Music(MusicPlayType.Play, 0, 0), Music(MusicPlayType.Play, 1, 0, 1, 1), MusicVolume(0.5f, true),
				Wait(0.5f), Music(MusicPlayType.FadeOut, 0, 1, 1, 1)));

			Seconds(1);
			AudioSource theme = ChannelSources(0)[0];
			AudioSource battle = ChannelSources(1)[0];
			Assert.True(Maki.Audio[1].IsPlaying(1));
			Assert.InRange(battle.volume, 0.4f, 0.6f);
			// The channel volume node changed channel 0 only, so the theme sits at 0.5 while
			// channel 1's battle is halfway through its own 1 s fade-out from volume 1.
			Assert.Equal(0.5f, theme.volume, 3);

			Seconds(0.6f);
			Assert.False(Maki.Audio[1].IsPlaying());
			Assert.Equal(0, Maki.Audio[0].ClipID);
			Assert.Equal(0.5f, theme.volume, 3);
			// Channel 0 plays on untouched, its time near the 1.6 s elapsed.
			Assert.InRange(Maki.Audio[0].GetTime(), 1.5f, 1.7f);
		}

		// playing a clip ends a running fade and starts the clip again, even the playing clip;
		// fading to the playing clip only fades its volume and keeps its time
		[Fact]
		public void PlayingRestartsAndEndsTheFadeWhileFadingToThePlayingClipKeepsItsTime()
		{
			TestHost.Boot(MusicProject(), TestHost.Schematic(
				Music(MusicPlayType.FadeIn, 0, 4), Wait(1), Music(MusicPlayType.Play, 0, 0, 0, 0.3f),
				Wait(2), Music(MusicPlayType.FadeTo, 0, 1, 0, 0.9f)));

			Seconds(1.5f);
			AudioSource source = ChannelSources(0)[0];
			// The Play at 1.0 s restarted the clip, so its time is about 0.5, and it ended the 4 s
			// fade-in, so the volume is the Play's 0.3.
			Assert.InRange(Maki.Audio[0].GetTime(), 0.4f, 0.6f);
			Assert.Equal(0.3f, source.volume, 3);
			Seconds(1);
			// A fade-in still running would have raised the volume by 2.5 s, so it stays at 0.3.
			Assert.Equal(0.3f, source.volume, 3);

			Seconds(1);
			// The FadeTo started at 3.0 s, so halfway through its 1 s the volume is near the
			// middle of 0.3 and 0.9; the time of about 2.5 shows the clip was not restarted, and
			// the second source stays silent because there is no cross-fade.
			Assert.InRange(source.volume, 0.55f, 0.65f);
			Assert.InRange(Maki.Audio[0].GetTime(), 2.4f, 2.6f);
			Assert.False(ChannelSources(0)[1].isPlaying);
			Seconds(0.6f);
			Assert.Equal(0.9f, source.volume, 3);
		}

		// a cross-fade follows its interpolation; stopping midway stops both clips at once
		[Fact]
		public void AnEasedCrossFadeStopsAtOnceMidway()
		{
			ChangeMusicNode fadeTo = Music(MusicPlayType.FadeTo, 1, 2);
			fadeTo.music.interpolation = EaseType.EaseInQuad;
			TestHost.Boot(MusicProject(), TestHost.Schematic(
				Music(MusicPlayType.Play, 0, 0), Wait(0.5f), fadeTo, Wait(1), Music(MusicPlayType.Stop, 0, 0)));

			Seconds(1.25f);
			AudioSource[] sources = ChannelSources(0);
			// At 1.25 s the fade has run 0.75 of its 2 s, t = 0.375; EaseInQuad gives t * t ≈
			// 0.14, so the new clip is near 0.14 and the old one near 0.86.
			Assert.InRange(sources[0].volume, 0.82f, 0.9f);
			Assert.InRange(sources[1].volume, 0.1f, 0.18f);

			Seconds(0.35f);
			Assert.False(Maki.Audio[0].IsPlaying());
			Seconds(1.5f);
			Assert.False(sources[0].isPlaying);
			Assert.False(sources[1].isPlaying);
		}

		// music plays on in a loop past its clip's end
		[Fact]
		public void MusicLoopsPastTheClipsEnd()
		{
			TestHost.Boot(MusicProject(), TestHost.Schematic(Music(MusicPlayType.Play, 0, 0)));

			Seconds(10.5f);
			Assert.True(Maki.Audio[0].IsPlaying(0));
			// 10.5 s on a 10 s clip wraps around to a time of about 0.5.
			Assert.InRange(Maki.Audio[0].GetTime(), 0.4f, 0.6f);
		}

		// a playing clip's source takes clip volume * channel volume * music volume, each change
		// at once; mutes silence it and keep the volumes; the global volume stays the listener's
		[Fact]
		public void ClipChannelAndMusicVolumesMultiplyOnThePlayingSource()
		{
			ChangeGlobalVolumeNode global = new ChangeGlobalVolumeNode();
			global.volume = new SchematicFloat(0.5f);
			TestHost.Boot(MusicProject(), TestHost.Schematic(
				Music(MusicPlayType.Play, 0, 0, 0, 0.5f), MusicVolume(0.5f, true), MusicVolume(0.8f, false), global,
				Wait(0.5f), MusicMute(VolumeChangeType.Mute, true), MusicMute(VolumeChangeType.Mute, false),
				Wait(0.5f), MusicMute(VolumeChangeType.Unmute, true), Wait(0.5f), MusicMute(VolumeChangeType.Unmute, false)));

			Seconds(0.25f);
			AudioSource source = ChannelSources(0)[0];
			// 0.5 clip volume * 0.5 channel volume * 0.8 music volume = 0.2; the global 0.5 goes
			// only to the listener.
			Assert.Equal(0.2f, source.volume, 3);
			Assert.Equal(0.5f, AudioListener.volume, 3);

			Seconds(0.5f);
			Assert.Equal(0, source.volume);
			// Both mutes at 0.5 s silence the source while the channel volume keeps its 0.5.
			Assert.Equal(0.5f, Maki.Audio[0].Volume, 3);
			Seconds(0.5f);
			// The channel was unmuted at 1.0 s, but the music volume is still muted, so the source
			// stays at 0.
			Assert.Equal(0, source.volume);

			Assert.True(TestHost.RunMachines(60));
			// With the music volume unmuted as well, the source is back at 0.2.
			Assert.Equal(0.2f, source.volume, 3);
		}

		// the spawned object's clip of a sound type comes from the first sound assignment with a
		// clip for it, a sound without a clip falling back to the template; without any, nothing plays. A sound takes the sound
		// volume when it starts, later changes leave it.
		[Fact]
		public void SoundTypesFallBackToTheTemplateAndWithoutAClipNothingPlays()
		{
			AudioClip clang = Asset(AudioClip.Create("Clang", 44100, 1, 44100, false), "Clang");
			Sound templateSound = new Sound();
			templateSound.typeID = 1;
			templateSound.audioClip = clang;
			SoundTemplate metal = new SoundTemplate("Metal");
			metal.sound = new Sound[] { templateSound };
			SoundTemplatesSettings templates = new SoundTemplatesSettings(null);
			templates.data = new SoundTemplate[] { metal };

			GameObject drum = new GameObject("Drum", typeof(AudioSource));
			// The first assignment holds only a default Sound; the second has the type-1 sound
			// without a clip and points at template 0, Metal.
			drum.AddComponent<SoundAssignmentComponent>().sound = new Sound[] { new Sound() };
			Sound noClip = new Sound();
			noClip.typeID = 1;
			SoundAssignmentComponent withTemplate = drum.AddComponent<SoundAssignmentComponent>();
			withTemplate.sound = new Sound[] { noClip };
			withTemplate.templateID = 0;
			Resources.Register(drum.name, drum);

			TestHost.Boot(TestHost.Project(templates), TestHost.WithPrefab(drum,
				SoundVolume(0.5f), SpawnWithSound("Struck", 1), SpawnWithSound("Quiet", 2), SoundVolume(1)));

			Assert.True(TestHost.RunMachines(30));
			AudioSource struck = GameObject.Find("Struck").GetComponent<AudioSource>();
			Assert.Same(clang, struck.clip);
			Assert.True(struck.isPlaying);
			// 0.4 is the spawn's play volume of 0.8 times the sound volume of 0.5 in force when
			// the sound started.
			Assert.Equal(0.4f, struck.volume, 3);
			AudioSource quiet = GameObject.Find("Quiet").GetComponent<AudioSource>();
			Assert.Null(quiet.clip);
			// No assignment or template has a clip for type 2, so nothing is set or played.
			Assert.False(quiet.isPlaying);
		}

		/// <summary>
		/// Spawns the registered prefab at the origin under the given name, playing the clip of the
		/// given sound type at volume 0.8.
		/// </summary>
		private static SpawnPrefabNode SpawnWithSound(string name, int soundTypeID)
		{
			SpawnPrefabNode spawn = new SpawnPrefabNode();
			spawn.targetType = SpawnTarget.Position;
			spawn.position = new SchematicVector3(Vector3.zero);
			spawn.setName = true;
			spawn.name = new SchematicString(name);
			spawn.audioClip = new SchematicAudioClipSelection();
			spawn.useAudio = true;
			spawn.useSoundType = true;
			spawn.soundTypeID = soundTypeID;
			spawn.audio = new PlayAudioSettings();
			spawn.audio.setVolume = true;
			spawn.audio.volume = 0.8f;
			return spawn;
		}

		// a stored clip keeps its play volume and time; storing while nothing plays clears the ID;
		// fading to a stored clip starts it at its stored time
		[Fact]
		public void StoredMusicKeepsItsVolumeAndTimeAndAnEmptyStoreClearsIt()
		{
			StoreMusicNode first = new StoreMusicNode();
			first.storedID = 1;
			StoreMusicNode second = new StoreMusicNode();
			second.storedID = 2;
			StoreMusicNode cleared = new StoreMusicNode();
			cleared.storedID = 2;
			TestHost.Boot(MusicProject(), TestHost.Schematic(
				Music(MusicPlayType.Play, 0, 0, 0, 0.6f), Wait(1.5f), first, second, Music(MusicPlayType.Stop, 0, 0),
				cleared, Music(MusicPlayType.Play, 1, 0)));
			Assert.True(TestHost.RunMachines(200));

			PlayMusicStored none = new PlayMusicStored();
			none.storedID = 2;
			none.Play();
			// The second store ran while nothing played, so ID 2 is empty and playing it leaves
			// clip 1 on.
			Assert.Equal(1, Maki.Audio[0].ClipID);

			PlayMusicStored fadeTo = new PlayMusicStored();
			fadeTo.storedID = 1;
			fadeTo.type = MusicPlaySimpleType.FadeTo;
			fadeTo.fade = 1;
			fadeTo.Play();
			Seconds(0.5f);
			Assert.True(Maki.Audio[0].IsPlaying(1));
			Seconds(0.6f);
			Assert.False(Maki.Audio[0].IsPlaying(1));
			Assert.Equal(0, Maki.Audio[0].ClipID);
			// The stored clip starts at its stored 1.5 s and has played for the 1.1 s since,
			// giving about 2.6.
			Assert.InRange(Maki.Audio[0].GetTime(), 2.5f, 2.7f);
			// The clip comes in on the channel's second source, at the 0.6 volume it had when
			// stored.
			Assert.Equal(0.6f, ChannelSources(0)[1].volume, 3);
		}

		// a loaded game plays each saved channel's clip from its saved time and stops the channels
		// the save didn't hold
		[Fact]
		public void ALoadedGamePlaysTheSavedMusicFromItsTimeAndStopsOtherChannels()
		{
			AutoSaveNode save;
			AutoLoadNode load;
			ProjectAsset project = SavingMusicProject(out save, out load);
			TestHost.Boot(project, TestHost.Schematic(Music(MusicPlayType.Play, 0, 0), Wait(1.5f), save,
				Music(MusicPlayType.Play, 1, 0), Music(MusicPlayType.Play, 1, 0, 1, 1), Wait(1), load));

			Assert.True(TestHost.RunMachines(300));
			// Steps one frame at a time, at most 120, until the loaded scene's object appears, so
			// the restored time is checked soon after the load, near the saved 1.5 s.
			for(int i = 0; i < 120 && GameObject.Find("Level Ground") == null; i++)
			{
				TestHost.Step(1);
			}
			Assert.Equal(0, Maki.Audio[0].ClipID);
			Assert.InRange(Maki.Audio[0].GetTime(), 1.45f, 1.6f);
			// Channel 1 played nothing when the save was made, so the load stops it.
			Assert.False(Maki.Audio[1].IsPlaying());
		}
	}
}
