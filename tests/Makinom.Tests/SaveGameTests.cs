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
	// game menu's file list; the language and stored scene, auto save slots, the retry save, custom
	// save data, terrain changes and the load menu; stored variables, text files and PlayerPrefs.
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
			// the game handler lives on between tests: the first auto save slot and language
			Maki.Game.AutoSaveSlot = 0;
			Maki.Game.Language = 0;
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
		private static ProjectAsset Project(int autoSaveSlots = 1, params BaseSettings[] settings)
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
			save.Set<int>("autoSaveSlots", autoSaveSlots);
			project.SetData("saveGameMenu", save.GetDataFile("saveGameMenu", false));
			for(int i = 0; i < settings.Length; i++)
			{
				project.SetData(settings[i].Filename, settings[i].GetData().GetDataFile(settings[i].Filename, false));
			}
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
			// the player comes back at the saved place, with no spawn offset added to it
			Maki.GameSettings.player.spawnOffset = new Vector3(0, 1, 0);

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

		// a save on disk that this run hasn't read yet (written by an earlier run) is continued
		[Fact]
		public void ContinueFindsASaveOfAnEarlierRun()
		{
			TestHost.Boot(Project(), TestHost.Schematic(Set(4, 0)));
			Assert.True(TestHost.RunMachines(10));
			Maki.SaveGame.Save(SaveGameHandler.AUTOSAVE_INDEX);
			string path = Path.Combine(this.folder, "savegameAUTO0.save");
			string saved = File.ReadAllText(path);
			File.Delete(path);
			Assert.False(Maki.SaveGame.HasContinue());
			File.WriteAllText(path, saved);

			TestHost.Boot(Project(), TestHost.Schematic(new Makinom.Schematics.Nodes.ContinueNode(), Log("no continue")));
			TestHost.Step(30);

			Assert.False(Logged("no continue"));
			Assert.Equal(4, Maki.Game.Variables.GetFloat("score"));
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

		// the language and the stored scene (Store Scene node) come back with a loaded auto save
		[Fact]
		public void LoadBringsBackLanguageAndStoredScene()
		{
			SceneManager.RegisterScene("Town", () => new GameObject("Town Ground"));
			SceneManager.LoadScene("Town");
			TestHost.Step(1);
			LanguagesSettings languages = new LanguagesSettings(null);
			languages.data = new Language[] { new Language("English"), new Language("German") };
			ChangeLanguageNode german = new ChangeLanguageNode();
			german.id = 1;
			StoreSceneNode clear = new StoreSceneNode();
			clear.clear = true;
			TestHost.Boot(Project(1, languages), TestHost.Schematic(Spawn(new Vector3(4, 0, 2)), new StoreSceneNode(),
				german, AutoSave(false), clear, new ChangeLanguageNode(), new AutoLoadNode()));

			Assert.True(TestHost.RunMachines(200));
			TestHost.Step(60);

			Assert.Equal(1, Maki.Game.Language);
			SceneTarget stored = Maki.Game.GetStoredScene();
			Assert.NotNull(stored);
			Assert.Equal("Town", stored.sceneName);
			Assert.Equal(new Vector3(4, 0, 2), stored.position);
		}

		private static AutoSaveNode AutoSave(bool retry)
		{
			AutoSaveNode save = new AutoSaveNode();
			save.retry = retry;
			save.showMessage = false;
			return save;
		}

		private static SaveGameExistsNode AutoExists(int slot, int nextFail)
		{
			SaveGameExistsNode exists = new SaveGameExistsNode();
			exists.isAutoSave = true;
			exists.index = new SchematicFloat(slot);
			exists.nextFail = nextFail;
			return exists;
		}

		// Clicks the button drawn around the label with that text in the last OnGUI pass.
		private static void Click(string text)
		{
			GUI.DrawnItem button = GUI.Drawn.Last(item => item.Kind == "Button" && GUI.Drawn.Any(
				label => label.Text == text && item.Rect.Contains(label.Rect.center)));
			GUI.QueueClick(button.Rect.center);
		}

		// the auto save slot chosen in the dialogue is saved to (with the auto save message), found
		// and deleted
		[Fact]
		public void ChosenAutoSaveSlotIsSavedCheckedAndDeleted()
		{
			AutoSaveSlotDialogueNode dialogue = new AutoSaveSlotDialogueNode();
			dialogue.next = 1;
			CheckAutoSaveSlotNode slot = new CheckAutoSaveSlotNode();
			slot.check.value = new SchematicFloat(1);
			slot.next = 2;
			slot.nextFail = 8;
			AutoSaveNode save = AutoSave(false);
			save.showMessage = true;
			save.next = 3;
			SaveGameExistsNode saved = AutoExists(1, 8);
			saved.next = 4;
			DeleteAutoSaveNode delete = new DeleteAutoSaveNode();
			delete.next = 5;
			SaveGameExistsNode deleted = AutoExists(1, 7);
			deleted.next = 6;
			TestHost.Boot(Project(3, new GUIBoxesSettings(null)), TestHost.Linked(dialogue, slot, save, saved, delete, deleted,
				Log("still there"), Log("deleted"), Log("failed")));
			TestHost.Step(3);

			Assert.Contains(GUI.Drawn, item => item.Text == "Empty A3");
			Click("Empty A2");
			Assert.True(TestHost.RunMachines(120));
			TestHost.Step(30);

			Assert.Contains(GUI.Drawn, item => item.Text == "Game saved.");
			Assert.Equal(1, Maki.Game.AutoSaveSlot);
			Assert.True(Logged("deleted"));
			Assert.False(Logged("still there"));
			Assert.False(Logged("failed"));
			Assert.False(File.Exists(Path.Combine(this.folder, "savegameAUTO0.save")));
		}

		// the retry save is kept in memory (no file), can be continued and is loaded back
		[Fact]
		public void RetrySaveCanBeContinuedAndIsLoadedBack()
		{
			CanContinueNode check = new CanContinueNode();
			check.nextFail = 5;
			AutoLoadNode load = new AutoLoadNode();
			load.retry = true;
			TestHost.Boot(Project(), TestHost.Schematic(Global("score", VariableType.Float, 5), AutoSave(true),
				check, Global("score", VariableType.Float, 1), load, Log("no continue")));

			Assert.True(TestHost.RunMachines(60));
			TestHost.Step(60);
			Maki.SaveGame.DeleteFile(SaveGameHandler.RETRY_INDEX);

			Assert.False(Logged("no continue"));
			Assert.Equal(5, Maki.Game.Variables.GetFloat("score"));
			Assert.Empty(Directory.GetFiles(this.folder));
		}

		// with the cancel button first in the slot dialogue, the clicked slot is still the one set
		[Fact]
		public void CancelFirstInTheSlotDialogueKeepsTheClickedSlot()
		{
			AutoSaveSlotDialogueNode dialogue = new AutoSaveSlotDialogueNode();
			dialogue.dialogue.allowCancel = true;
			dialogue.dialogue.cancelButton.type = AddButtonType.First;
			TestHost.Boot(Project(3, new GUIBoxesSettings(null)), TestHost.Schematic(dialogue));
			TestHost.Step(3);

			Click("Empty A2");
			Assert.True(TestHost.RunMachines(120));

			Assert.Equal(1, Maki.Game.AutoSaveSlot);
		}

		// custom data registered for before and after the scene load
		private class CustomData : ISaveData
		{
			public int value;
			public GameObject ground;

			public DataObject SaveGame()
			{
				DataObject data = new DataObject();
				data.Set<int>("value", this.value);
				return data;
			}

			public void LoadGame(DataObject data)
			{
				data.Get<int>("value", ref this.value);
				this.ground = GameObject.Find("Level Ground");
			}
		}

		// custom save data comes back: the data for before the scene load is loaded in the old
		// scene, the data for after it in the scene built anew
		[Fact]
		public void RegisteredCustomDataIsSavedAndLoaded()
		{
			CustomData before = new CustomData();
			CustomData after = new CustomData();
			SceneManager.RegisterScene("Level", () => new GameObject("Level Ground"));
			SceneManager.LoadScene("Level");
			TestHost.Step(1);
			GameObject ground = GameObject.Find("Level Ground");
			TestHost.Boot(Project(), TestHost.Schematic(Wait(0.1f),
				AutoSave(false), Wait(0.5f), new AutoLoadNode()));
			Maki.SaveGame.RegisterCustomData("before", before, true);
			Maki.SaveGame.RegisterCustomData("after", after, false);
			before.value = 3;
			after.value = 4;
			TestHost.Step(12);
			before.value = 0;
			after.value = 0;

			Assert.True(TestHost.RunMachines(120));
			TestHost.Step(60);
			Maki.SaveGame.UnregisterCustomData("before", true);
			Maki.SaveGame.UnregisterCustomData("after", false);

			Assert.Equal(3, before.value);
			Assert.Equal(4, after.value);
			Assert.Same(ground, before.ground);
			Assert.NotNull(after.ground);
			Assert.NotSame(ground, after.ground);
		}

		// a terrain height and texture weight changed on a terrain that stores its changes come
		// back with a load into the terrain built anew
		[Fact]
		public void StoredTerrainChangesComeBackWithTheLoad()
		{
			SceneManager.RegisterScene("Field", () =>
			{
				GameObject ground = new GameObject("Ground");
				TerrainData data = new TerrainData();
				data.splatPrototypes = new SplatPrototype[] { new SplatPrototype(), new SplatPrototype() };
				ground.AddComponent<Terrain>().terrainData = data;
				ground.AddComponent<StoreTerrainChanges>().objectID = "field";
			});
			SceneManager.LoadScene("Field");
			TestHost.Step(1);
			SchematicActor actor = Actor(FindObjectType.Name, "Ground");
			Schematic schematic = new Schematic();
			schematic.actor = new SchematicActor[] { actor };
			schematic.node = new BaseSchematicNode[] { Height(60), Grass(), AutoSave(false), Height(300), new AutoLoadNode() };
			for(int i = 0; i < schematic.node.Length; i++)
			{
				schematic.node[i].next = i + 1 < schematic.node.Length ? i + 1 : -1;
			}
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.SetData(schematic.GetData().GetDataFile("schematic", false));
			TestHost.Boot(Project(), asset);

			Assert.True(TestHost.RunMachines(200));
			TestHost.Step(60);

			TerrainData terrain = GameObject.Find("Ground").GetComponent<Terrain>().terrainData;
			Assert.Equal(0.1f, terrain.GetHeights(4, 6, 1, 1)[0, 0], 4);
			Assert.Equal(0, terrain.GetHeights(6, 4, 1, 1)[0, 0]);
			Assert.Equal(0.5f, terrain.GetAlphamaps(3, 5, 1, 1)[0, 0, 1]);
			Assert.Equal(0, terrain.GetAlphamaps(5, 3, 1, 1)[0, 0, 1]);
		}

		// sets the height at height map sample (4, 6) of the actor's terrain
		private static ChangeTerrainHeightNode Height(float height)
		{
			ChangeTerrainHeightNode change = new ChangeTerrainHeightNode();
			change.usedObject.type = SchematicObjectType.Actor;
			change.height = new SchematicFloat(height);
			change.sourceType = TerrainPositionType.HeightMap;
			change.position = new SchematicVector3(new Vector3(4, 0, 6));
			return change;
		}

		// sets the second texture's weight to 0.5 at alpha map sample (3, 5) of the actor's terrain
		private static ChangeTerrainAlphaMapNode Grass()
		{
			ChangeTerrainAlphaMapNode change = new ChangeTerrainAlphaMapNode();
			change.usedObject.type = SchematicObjectType.Actor;
			change.textureIndex = new SchematicFloat(1);
			change.alpha = new SchematicFloat(0.5f);
			change.sourceType = TerrainPositionType.AlphaMap;
			change.position = new SchematicVector3(new Vector3(3, 0, 5));
			return change;
		}

		// the load menu (one box at a time): the clicked slot is asked for, told about and loaded;
		// the schematic ends
		[Fact]
		public void ClickedSlotOfTheLoadMenuIsLoadedAfterQuestionAndInfo()
		{
			GUIBoxesSettings boxes = new GUIBoxesSettings(null);
			ProjectAsset project = Project(1, boxes);
			Maki.Initialize(project);
			Maki.Game.Variables.Set("score", 5f);
			Maki.SaveGame.Save(1);
			SaveGameMenuSettings menu = Maki.SaveGameMenu;
			menu.loadMenu.oneBox = true;
			menu.loadMenu.useQuestion = true;
			menu.loadMenu.qMessage = new string[] { "Load file %?" };
			menu.loadMenu.useInfo = true;
			menu.loadMenu.iMessage = new string[] { "Loading file %." };
			project.SetData(menu.Filename, menu.GetData().GetDataFile(menu.Filename, false));
			SaveGameMenuNode load = new SaveGameMenuNode();
			load.type = SaveMenuType.Load;
			TestHost.Boot(project, TestHost.Schematic(load, Log("not loaded")));
			TestHost.Step(3);
			Assert.Equal(0, Maki.Game.Variables.GetFloat("score"));

			Click("File 2");
			TestHost.Step(30);
			Assert.Contains(GUI.Drawn, item => item.Text == "Load file 2?");
			Click("Ok");
			TestHost.Step(30);
			Assert.Contains(GUI.Drawn, item => item.Text == "Loading file 2.");
			Assert.Equal(0, Maki.Game.Variables.GetFloat("score"));
			Click("Ok");
			Assert.True(TestHost.RunMachines(120));
			TestHost.Step(60);

			Assert.Equal(5, Maki.Game.Variables.GetFloat("score"));
			Assert.False(Logged("not loaded"));
		}
	}
}
