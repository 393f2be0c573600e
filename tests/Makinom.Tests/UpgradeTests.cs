using System.IO;
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using MakinomUpgradeTool;
using UnityEditor;
using UnityEditor.SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using New = GamingIsLove.Makinom;

namespace Makinom.Tests
{
	// The upgrade tool: the window's button upgrades a project of this version (its settings, its
	// schematic assets and the components in the build's scenes) to the newer version's data.
	[Collection("Engine")]
	public class UpgradeTests : System.IDisposable
	{
		private string folder;

		public UpgradeTests()
		{
			EngineHost.Reset();
			AssetDatabase.Reset();
			EditorUtility.Reset();
			EditorWindow.Reset();
			EditorSceneManager.Reset();
			this.folder = Path.Combine(Path.GetTempPath(), "upgrade-" + System.Guid.NewGuid().ToString("N"));
			AssetDatabase.ProjectFolder = this.folder;
			New.Editor.MakinomAssetHelper.DATA_PATH = Path.Combine(this.folder, "Assets/Makinom/Data");
		}

		public void Dispose()
		{
			if(Directory.Exists(this.folder))
			{
				Directory.Delete(this.folder, true);
			}
		}

		// two languages, and the machine template as the editor leaves it (the start setting of its type made)
		private static ProjectAsset OldProject()
		{
			LanguagesSettings languages = new LanguagesSettings(null);
			languages.data = new Language[] { new Language("English"), new Language("Deutsch") };
			MachineTemplatesSettings templates = new MachineTemplatesSettings(null);
			templates.data[0].machineSetup.interaction = new InteractionMachineStartSetting();
			return TestHost.Project(languages, templates);
		}

		[Fact]
		public void UpgradeButtonWritesTheNewProjectSchematicAndComponents()
		{
			ProjectAsset project = OldProject();
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = "Hello";
			MakinomSchematicAsset schematic = TestHost.Schematic(log);
			AssetDatabase.CreateAsset(schematic, "Assets/Start.asset");
			GameObject starterObject = null;
			SceneManager.RegisterScene("Level", () =>
			{
				starterObject = new GameObject("Starter");
				starterObject.SetActive(false);
				GameStarter starter = starterObject.AddComponent<GameStarter>();
				starter.project = project;
				starter.schematicAsset = schematic;
				starterObject.SetActive(true);
			});

			// the menu opens the window; the project is picked and the button clicked
			Assert.True(EditorWindow.ExecuteMenuItem("Window/Makinom Upgrade Tool"));
			MakinomUpgradeEditor window = EditorWindow.GetWindow<MakinomUpgradeEditor>(false, "", true);
			EditorGUILayout.QueueObject("Makinom 1 Project Asset", project);
			window.DrawGUI();
			GUI.DrawnItem button = null;
			foreach(GUI.DrawnItem item in GUI.Drawn)
			{
				if(item.Kind == "Button")
				{
					button = item;
				}
				if(item.Text == "Upgrade Project" && button != null && button.Rect.Contains(item.Rect.center))
				{
					GUI.QueueClick(button.Rect.center);
				}
			}
			window.DrawGUI();
			window.DrawGUI();

			Assert.DoesNotContain(Debug.Messages, m => m.type == LogType.Error || m.type == LogType.Exception);
			Assert.Contains(GUI.Drawn, d => d.Text == "Project upgraded successfully!");
			New.MakinomProjectAsset newProject = AssetDatabase.LoadAssetAtPath<New.MakinomProjectAsset>(New.Editor.MakinomAssetHelper.PROJECT_PATH);
			Assert.Equal(New.Maki.VERSION, newProject.Version);

			// one language asset per language, its data converted and written to the data folder
			Assert.Equal(2, New.Maki.Languages.Assets.Count);
			string name = null;
			New.Maki.Languages.Assets[1].GetData().Get("name", ref name);
			Assert.Equal("Deutsch", name);
			Assert.Contains("Deutsch", File.ReadAllText(Path.Combine(New.Editor.MakinomAssetHelper.DATA_PATH,
				"LanguageAsset_" + New.Maki.Languages.Assets[1].EditorSettings.GUID + ".asset")));

			// the new schematic took the old one's path, the old one is deleted
			New.MakinomSchematicAsset newSchematic = AssetDatabase.LoadAssetAtPath<New.MakinomSchematicAsset>("Assets/Start.asset");
			Assert.Contains("Hello", newSchematic.SavedData);
			Assert.Equal("", AssetDatabase.GetAssetPath(schematic));
			Assert.False(File.Exists(Path.Combine(this.folder, "Assets/[OLD] Start.asset")));

			// the build scene's game starter is replaced, pointing at the new project and schematic
			Assert.Null(starterObject.GetComponent<GameStarter>());
			New.Components.GameStarter newStarter = starterObject.GetComponent<New.Components.GameStarter>();
			Assert.Same(newProject, newStarter.project);
			Assert.Same(newSchematic, newStarter.schematicAsset);
			Assert.Contains("Assets/Level.unity", EditorSceneManager.Saved);
		}

		[Fact]
		public void TextCodesAndIDsPointAtTheNewAssetsAndOldSchematicsStayWhenKept()
		{
			ProjectAsset project = OldProject();
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = "Hi <x=5><language.name=1>!";
			MakinomSchematicAsset schematic = TestHost.Schematic(log);
			AssetDatabase.CreateAsset(schematic, "Assets/Start.asset");
			GameObject radio = new GameObject("Radio");
			radio.AddComponent<MusicPlayer>().musicID = 0;
			Resources.Register("Prefabs/Radio", radio);

			Assert.Equal(UpgradeResult.FinishedSuccess, new UpgradeDataHandler().Upgrade(project, false, false));

			// the language code names language asset 1 by GUID, the position code is dropped
			New.DataObject node = AssetDatabase.LoadAssetAtPath<New.MakinomSchematicAsset>("Assets/Start.asset").GetData().GetFileArray("node")[0];
			string text = null;
			node.GetFile("text").Get("text", ref text);
			Assert.Equal("Hi <language.name=" + New.Maki.Languages.Assets[1].EditorSettings.GUID + ">!", text);
			Assert.NotNull(node.GetFile("text").GetFile("assets"));
			// the music ID selects music clip asset 0
			New.Components.MusicPlayer player = radio.GetComponent<New.Components.MusicPlayer>();
			Assert.Same(New.Maki.MusicClips.Assets[0], player.settings.playMusic.musicClip.settings.EditorAsset);
			Assert.Null(radio.GetComponent<MusicPlayer>());
			Assert.Equal("Assets/[OLD] Start.asset", AssetDatabase.GetAssetPath(schematic));
		}

		[Fact]
		public void AnIDWithoutAssetFailsTheUpgradeWithAnError()
		{
			GameObject radio = new GameObject("Radio");
			radio.AddComponent<MusicPlayer>().musicID = 5;
			Resources.Register("Prefabs/Radio", radio);

			Assert.Equal(UpgradeResult.FinishedFail, new UpgradeDataHandler().Upgrade(OldProject(), true, true));

			Assert.Contains(Debug.Messages, m => m.type == LogType.Error && m.text.StartsWith("An error occured while upgrading the project"));
			Assert.DoesNotContain(Debug.Messages, m => m.text == "Project upgrade finished");
		}
	}
}
