using Makinom;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;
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
				AudioClip clip = AudioClip.Create(clips.data[i].name, 441000, 1, 44100, false);
				Resources.Register(clip.name, clip);
				((ReferenceAssetSource<AudioClip>)clips.data[i].clip.settings).asset = clip;
			}
			return TestHost.Project(clips);
		}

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

			Seconds(0.25f);
			AudioSource source = GameObject.Find("Music Channel 0").GetComponent<AudioSource>();
			Assert.True(Maki.Audio[0].IsPlaying(0));
			Assert.Equal(1, source.volume, 3);

			Seconds(0.75f);
			Assert.True(Maki.Audio[0].IsPlaying(0));
			Assert.InRange(source.volume, 0.4f, 0.6f);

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
			Assert.Equal(1, Maki.MachineHandler.Count);

			Seconds(0.6f);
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
			Assert.InRange(Maki.Audio[0].GetTime(), 1.4f, 1.6f);
			Assert.False(Maki.Audio[0].IsPlaying(1));
		}

		[Fact]
		public void VolumesSurviveASaveAndLoad()
		{
			SceneManager.RegisterScene("Level", () => new GameObject("Level Ground"));
			ProjectAsset project = MusicProject();
			DataObject saveSettings = new DataObject();
			saveSettings.Set<string>("saveSceneName", "Level");
			saveSettings.Set<bool>("savePlayerPosition", false);
			project.SetData("saveGameMenu", saveSettings.GetDataFile("saveGameMenu", false));
			AutoSaveNode save = new AutoSaveNode();
			save.retry = true;
			save.showMessage = false;
			AutoLoadNode load = new AutoLoadNode();
			load.retry = true;
			TestHost.Boot(project, TestHost.Schematic(
				Music(MusicPlayType.Play, 1, 0), MusicVolume(0.25f, false), MusicVolume(0.4f, true), SoundVolume(0.5f), save,
				MusicVolume(1, false), MusicVolume(1, true), SoundVolume(1), Music(MusicPlayType.Stop, 0, 0), load));

			Assert.True(TestHost.RunMachines(200));
			TestHost.Step(60);

			Assert.NotNull(GameObject.Find("Level Ground"));
			Assert.Equal(0.25f, Maki.Audio.MusicVolume, 3);
			Assert.Equal(0.5f, Maki.Audio.SoundVolume, 3);
			Assert.Equal(0.4f, Maki.Audio[0].Volume, 3);
			Assert.Equal(1, Maki.Audio[0].ClipID);
			Assert.Equal(0.1f, GameObject.Find("Music Channel 0").GetComponent<AudioSource>().volume, 3);
		}
	}
}
