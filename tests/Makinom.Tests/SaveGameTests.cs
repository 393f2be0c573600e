using System.IO;
using System.Linq;
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Makinom.Tests.TestHost;

namespace Makinom.Tests
{
	// Save games: the save and load nodes write a slot to a file in the project's XML form and bring
	// the variables, the object variables and the player's place back in the saved scene; the save
	// game menu's file list; stored variables, text files and PlayerPrefs.
	[Collection("Engine")]
	public class SaveGameTests
	{
		private readonly string folder;

		public SaveGameTests()
		{
			EngineHost.Reset();
			this.folder = Path.Combine(Path.GetTempPath(), "makinom-save-" + System.Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(this.folder);
			Application.SetPersistentDataPath(this.folder);
		}

		// sets the global float 'score' and the player's object float 'hp'
		private static ChangeVariablesNode Set(float score, float hp)
		{
			SchematicChangeVariable global = new SchematicChangeVariable();
			global.variable.variable.key = new SchematicString("score");
			global.variable.type = VariableType.Float;
			global.variable.floatValue = new SchematicFloat(score);
			SchematicChangeVariable player = new SchematicChangeVariable();
			player.variable.variable.key = new SchematicString("hp");
			player.variable.variable.origin = ListVariableOrigin.Object;
			player.variable.variable.fromObject = new SchematicObjectSelection();
			player.variable.variable.fromObject.type = SchematicObjectType.Player;
			player.variable.type = VariableType.Float;
			player.variable.floatValue = new SchematicFloat(hp);
			ChangeVariablesNode change = new ChangeVariablesNode();
			change.change.variable = new SchematicChangeVariable[] { global, player };
			return change;
		}

		private static SpawnPlayerNode Spawn(Vector3 position)
		{
			SpawnPlayerNode spawn = new SpawnPlayerNode();
			spawn.targetType = SpawnTarget.Position;
			spawn.position = new SchematicVector3(position);
			return spawn;
		}

		// a project whose player is the 'Hero' prefab with object variables, saving to files
		private static ProjectAsset Project()
		{
			GameObject hero = new GameObject("Hero");
			Resources.Register("Hero", hero);
			GameSettings game = new GameSettings(null);
			((ReferenceAssetSource<GameObject>)game.player.prefab.settings).asset = hero;
			game.player.useObjectVariables = true;
			game.player.objectVariables = new ObjectVariableSetting();
			game.player.objectVariables.objectID = "hero";
			ProjectAsset project = TestHost.Project(game);
			DataObject save = new DataObject();
			save.Set<string>("saveGameType", "File");
			project.SetData("saveGameMenu", save.GetDataFile("saveGameMenu", false));
			return project;
		}

		// the auto save writes the slot's file; the checks find it; changed values come back with
		// the saved scene (built anew) and the player at the saved place
		[Fact]
		public void LoadBringsBackTheSavedGameInTheSavedScene()
		{
			SceneManager.RegisterScene("Level", () => new GameObject("Level Ground"));
			SceneManager.LoadScene("Level");
			TestHost.Step(1);
			GameObject ground = GameObject.Find("Level Ground");
			CanContinueNode before = new CanContinueNode();
			before.nextFail = 2;
			AutoSaveNode save = new AutoSaveNode();
			save.showMessage = false;
			SaveGameExistsNode exists = new SaveGameExistsNode();
			exists.isAutoSave = true;
			TestHost.Boot(Project(), TestHost.Schematic(
				before, Log("continue before a save"), Spawn(new Vector3(1, 2, 3)), Set(5, 30), save,
				exists, new CanContinueNode(), Spawn(new Vector3(9, 9, 9)), Set(1, 1), new AutoLoadNode()));

			Assert.True(TestHost.RunMachines(200));
			TestHost.Step(60);

			Assert.False(Logged("continue before a save"));
			Assert.StartsWith("<", File.ReadAllText(Path.Combine(this.folder, "savegameAUTO0.save")).TrimStart());
			Assert.True(ground == null);
			Assert.NotNull(GameObject.Find("Level Ground"));
			Assert.Equal(5, Maki.Game.Variables.GetFloat("score"));
			GameObject player = Maki.Game.Player.GameObject;
			Assert.NotNull(player);
			Assert.Equal(new Vector3(1, 2, 3), player.transform.position);
			Assert.Equal(30, player.GetComponent<ObjectVariablesComponent>().Handler.GetFloat("hp"));
		}

		// continue loads the latest save: here the auto save made after slot 1's save
		[Fact]
		public void ContinueLoadsTheLatestSave()
		{
			TestHost.Boot(Project(), TestHost.Schematic(Set(1, 0)));
			Assert.True(TestHost.RunMachines(10));
			Maki.SaveGame.Save(1);
			System.Threading.Thread.Sleep(1100);
			Maki.Game.Variables.Set("score", 2f);
			Maki.SaveGame.Save(SaveGameHandler.AUTOSAVE_INDEX);
			Maki.Game.Variables.Set("score", 3f);

			Assert.True(Maki.SaveGame.HasContinue());
			Maki.SaveGame.Continue();
			TestHost.Step(30);

			Assert.Equal(2, Maki.Game.Variables.GetFloat("score"));
		}

		// after Maki.Initialize with another project, save games go to that project's storage
		[Fact]
		public void SecondProjectsStorageIsUsed()
		{
			TestHost.Boot(TestHost.Project());
			TestHost.Step(1);
			Assert.False(Maki.SaveGame.FileExists(0));
			Maki.Initialize(Project());
			Maki.SaveGame.Save(0);

			Assert.True(File.Exists(Path.Combine(this.folder, "savegame0.save")));
		}

		// the save menu lists the slots in its GUI box; a click on an empty slot saves it
		[Fact]
		public void ClickedSlotOfTheSaveMenuIsSaved()
		{
			ProjectAsset project = Project();
			Maki.Initialize(project);
			GUIBoxesSettings boxes = new GUIBoxesSettings(null);
			project.SetData(boxes.Filename, boxes.GetData().GetDataFile(boxes.Filename, false));
			TestHost.Boot(project, TestHost.Schematic(new SaveGameMenuNode(), Log("menu closed")));
			TestHost.Step(3);

			Assert.Contains(GUI.Drawn, item => item.Text == "Empty 1");
			GUI.DrawnItem slot = GUI.Drawn.Last(item => item.Kind == "Button" && GUI.Drawn.Any(
				label => label.Text == "Empty 2" && item.Rect.Contains(label.Rect.center)));
			GUI.QueueClick(slot.Rect.center);
			Assert.True(TestHost.RunMachines(120));

			Assert.True(File.Exists(Path.Combine(this.folder, "savegame1.save")));
			Assert.False(File.Exists(Path.Combine(this.folder, "savegame0.save")));
			Assert.True(Logged("menu closed"));
		}
		// a global variable change of one key and type
		private static ChangeVariablesNode Global(string key, VariableType type, float value)
		{
			SchematicChangeVariable set = new SchematicChangeVariable();
			set.variable.variable.key = new SchematicString(key);
			set.variable.type = type;
			set.variable.floatValue = new SchematicFloat(value);
			ChangeVariablesNode change = new ChangeVariablesNode();
			change.change.variable = new SchematicChangeVariable[] { set };
			return change;
		}

		// the global variables stored to a file or PlayerPrefs come back in place of later ones
		[Theory]
		[InlineData(typeof(FileTextFileHandler))]
		[InlineData(typeof(PlayerPrefsTextFileHandler))]
		public void LoadVariablesBringsBackTheStoredVariables(System.Type storage)
		{
			StoreVariablesNode store = new StoreVariablesNode();
			store.fileName = new SchematicString("vars.data");
			store.fileSettings.type = storage.ToString();
			store.fileSettings.fileSettings = (BaseTextFileHandler)System.Activator.CreateInstance(storage);
			LoadVariablesNode load = new LoadVariablesNode();
			load.fileName = new SchematicString("vars.data");
			load.fileSettings.type = storage.ToString();
			load.fileSettings.fileSettings = (BaseTextFileHandler)System.Activator.CreateInstance(storage);
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(Global("score", VariableType.Float, 5), store,
				Global("score", VariableType.Float, 1), Global("extra", VariableType.Float, 2), load));

			Assert.True(TestHost.RunMachines(60));

			Assert.Equal(5, Maki.Game.Variables.GetFloat("score"));
			Assert.Equal(0, Maki.Game.Variables.GetFloat("extra"));
			Assert.Equal(storage == typeof(FileTextFileHandler), File.Exists(Path.Combine(this.folder, "vars.data")));
			Assert.Equal(storage == typeof(PlayerPrefsTextFileHandler), PlayerPrefs.HasKey("vars.data"));
		}

		// a written text file is read into a variable; the PlayerPrefs nodes set, check and remove keys
		[Fact]
		public void TextFileAndPlayerPrefsNodesWriteAndRead()
		{
			string path = Path.Combine(this.folder, "note.txt");
			WriteTextFileNode write = new WriteTextFileNode();
			write.path = new SchematicString(path);
			write.value = new SchematicString("hello");
			ReadTextFileNode read = new ReadTextFileNode();
			read.usePath = true;
			read.path = new SchematicString(path);
			read.variable.key = new SchematicString("note");
			SetStringPlayerPrefsNode name = new SetStringPlayerPrefsNode();
			name.key = new SchematicString("name");
			name.value = new SchematicString("Ann");
			SetIntPlayerPrefsNode lives = new SetIntPlayerPrefsNode();
			lives.key = new SchematicString("lives");
			lives.value = new SchematicFloat(3.7f);
			SetFloatPlayerPrefsNode speed = new SetFloatPlayerPrefsNode();
			speed.key = new SchematicString("speed");
			speed.value = new SchematicFloat(1.5f);
			HasPlayerPrefsNode has = new HasPlayerPrefsNode();
			has.key = new SchematicString("lives");
			RemovePlayerPrefsNode remove = new RemovePlayerPrefsNode();
			remove.key = new SchematicString("lives");
			HasPlayerPrefsNode gone = new HasPlayerPrefsNode();
			gone.key = new SchematicString("lives");
			gone.nextFail = 9;
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(write, read,
				name, lives, speed, has, remove, gone, Log("still there"), Log("removed")));

			Assert.True(TestHost.RunMachines(60));

			Assert.Equal("hello", File.ReadAllText(path));
			Assert.Equal("hello", Maki.Game.Variables.GetString("note"));
			Assert.Equal("Ann", PlayerPrefs.GetString("name"));
			Assert.Equal(1.5f, PlayerPrefs.GetFloat("speed"));
			Assert.False(PlayerPrefs.HasKey("lives"));
			Assert.False(Logged("still there"));
			Assert.True(Logged("removed"));
		}
	}
}
