/*
 * Tests the upgrade from this version's project data to the newer data reached through the New
 * alias. Each test builds old data in the editor fakes: assets created in AssetDatabase, prefabs
 * registered in Resources, and scenes registered with builder callbacks. It then runs
 * UpgradeDataHandler.Upgrade directly or through the window's button, loads the new assets from
 * the old paths, and compares the converted values with what it put in. The constructor resets
 * every shared fake and roots the project and data folders in a fresh temporary folder that
 * Dispose removes. Tests that need to know which new asset an old ID became read it from the
 * handler's arrays, such as language, inputKey, gameState or sceneObject.
 */
using System.Collections.Generic;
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
		/// <summary>
		/// Temporary project root of the running test; the GUID in "N" format (32 hex digits, no
		/// dashes) keeps each test's files apart, and Dispose deletes the whole folder.
		/// </summary>
		private string folder;

		/// <summary>
		/// xUnit builds a new instance for each test, so these resets run before every test and
		/// clear assets, windows, scenes and saved-scene records that an earlier test left in the
		/// static fakes.
		/// </summary>
		public UpgradeTests()
		{
			EngineHost.Reset();
			AssetDatabase.Reset();
			EditorUtility.Reset();
			EditorWindow.Reset();
			EditorSceneManager.Reset();
			this.folder = Path.Combine(Path.GetTempPath(), "upgrade-" + System.Guid.NewGuid().ToString("N"));
			// Both the project folder and the new data path lie under the temporary folder, so the
			// language asset files the upgrade writes land there and are deleted with it.
			AssetDatabase.ProjectFolder = this.folder;
			New.Editor.MakinomAssetHelper.DATA_PATH = Path.Combine(this.folder, "Assets/Makinom/Data");
		}

		public void Dispose()
		{
			// A test may write nothing to disk, and Directory.Delete throws on a missing folder,
			// hence the check; the true argument removes the contents as well.
			if(Directory.Exists(this.folder))
			{
				Directory.Delete(this.folder, true);
			}
		}

		// two languages, and the machine template as the editor leaves it (the start setting of its type made)
		private static ProjectAsset OldProject(params BaseSettings[] more)
		{
			LanguagesSettings languages = new LanguagesSettings(null);
			// English is language 0 and Deutsch language 1; the text codes with "=1" in later
			// tests are expected to resolve to Deutsch's new asset.
			languages.data = new Language[] { new Language("English"), new Language("Deutsch") };
			MachineTemplatesSettings templates = new MachineTemplatesSettings(null);
			templates.data[0].machineSetup.interaction = new InteractionMachineStartSetting();
			// The list constructor copies the extra settings first and the collection initializer
			// then appends languages and templates, so a caller's settings, such as the sound
			// templates of one test, come before them.
			return TestHost.Project(new List<BaseSettings>(more) { languages, templates }.ToArray());
		}

		// the start schematic logging the text at Assets/Start.asset, and the build scene 'Level' whose
		// game starter (handed to built each time the scene is built) plays it with the project
		private static MakinomSchematicAsset StarterLevel(ProjectAsset project, string text, System.Action<GameObject> built)
		{
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = text;
			MakinomSchematicAsset schematic = TestHost.Schematic(log);
			// The upgrade is expected to write the new schematic to this same path, which is where
			// the tests load it back from.
			AssetDatabase.CreateAsset(schematic, "Assets/Start.asset");
			// The builder runs each time the scene is built, so every build makes a fresh Starter
			// object and reports it through built.
			SceneManager.RegisterScene("Level", () =>
			{
				GameObject starterObject = new GameObject("Starter");
				// The object stays inactive while the component is added and filled in, so the
				// starter's project and schematic are already set when the object is activated
				// below.
				starterObject.SetActive(false);
				GameStarter starter = starterObject.AddComponent<GameStarter>();
				starter.project = project;
				starter.schematicAsset = schematic;
				starterObject.SetActive(true);
				// Handing the object out lets a test look at its components after the upgrade has
				// swapped them.
				built(starterObject);
			});
			return schematic;
		}

		[Fact]
		public void UpgradeButtonWritesTheNewProjectSchematicAndComponents()
		{
			ProjectAsset project = OldProject();
			GameObject starterObject = null;
			// starterObject stays null until the upgrade builds the Level scene; the closing
			// assertions dereference it, so they also show that the scene was opened.
			MakinomSchematicAsset schematic = StarterLevel(project, "Hello", built => starterObject = built);

			// the menu opens the window; the project is picked and the button clicked
			Assert.True(EditorWindow.ExecuteMenuItem("Window/Makinom Upgrade Tool"));
			MakinomUpgradeEditor window = EditorWindow.GetWindow<MakinomUpgradeEditor>(false, "", true);
			// The queued object is returned by the next draw's object field labelled "Makinom 1
			// Project Asset", which is how the project is picked without user input.
			EditorGUILayout.QueueObject("Makinom 1 Project Asset", project);
			window.DrawGUI();
			// The button and its label are recorded as separate drawn items. The loop keeps the
			// latest button, and when an "Upgrade Project" label's centre falls inside that
			// button's rect, it queues a click at the button's centre. This only works if the
			// button is drawn before its label.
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
			// The queued click is only delivered on a later draw, and the success label checked
			// below must be among the drawn items by then; two more draws are run for that.
			window.DrawGUI();
			window.DrawGUI();

			// An error or exception logged during the upgrade fails the test even if the success
			// label shows.
			Assert.DoesNotContain(Debug.Messages, m => m.type == LogType.Error || m.type == LogType.Exception);
			Assert.Contains(GUI.Drawn, d => d.Text == "Project upgraded successfully!");
			New.MakinomProjectAsset newProject = AssetDatabase.LoadAssetAtPath<New.MakinomProjectAsset>(New.Editor.MakinomAssetHelper.PROJECT_PATH);
			Assert.Equal(New.Maki.VERSION, newProject.Version);

			// one language asset per language, its data converted and written to the data folder
			Assert.Equal(2, New.Maki.Languages.Assets.Count);
			string name = null;
			// Asset 1 comes from the old language at index 1. Its name is read through the
			// converted data, and the file written under DATA_PATH, named after the asset's GUID,
			// must contain it too.
			New.Maki.Languages.Assets[1].GetData().Get("name", ref name);
			Assert.Equal("Deutsch", name);
			Assert.Contains("Deutsch", File.ReadAllText(Path.Combine(New.Editor.MakinomAssetHelper.DATA_PATH,
				"LanguageAsset_" + New.Maki.Languages.Assets[1].EditorSettings.GUID + ".asset")));

			// the new schematic took the old one's path, the old one is deleted
			New.MakinomSchematicAsset newSchematic = AssetDatabase.LoadAssetAtPath<New.MakinomSchematicAsset>("Assets/Start.asset");
			// The console node's text survives in the new schematic's saved data.
			Assert.Contains("Hello", newSchematic.SavedData);
			// An empty path means the old schematic is no longer a known asset; in this run no
			// "[OLD]" copy is left either, unlike the text-code test below, which finds one.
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
		public void ScenesOpenForEditingWithoutPlayingAndTheActiveOneReopensUpgraded()
		{
			ProjectAsset project = OldProject();
			StarterLevel(project, "Played", built => { });
			// The scene is open before the upgrade starts, so it is the active scene the upgrade
			// has to reopen afterwards.
			EditorSceneManager.OpenScene("Assets/Level.unity");

			// The result is reported as an UpgradeResult value; a failing upgrade returns
			// FinishedFail instead of throwing, as the missing-ID test shows.
			Assert.Equal(UpgradeResult.FinishedSuccess, new UpgradeDataHandler().Upgrade(project, false, false));

			// no start schematic played; the reopened scene holds the saved, upgraded starter
			Assert.DoesNotContain(Debug.Messages, m => m.text.Contains("Played"));
			// The scene builder makes one root object, the Starter, so index 0 is that object in
			// the reopened scene; its upgraded starter has a schematic set, so the saved scene was
			// the one loaded.
			GameObject reopened = SceneManager.GetActiveScene().GetRootGameObjects()[0];
			Assert.Null(reopened.GetComponent<GameStarter>());
			Assert.NotNull(reopened.GetComponent<New.Components.GameStarter>().schematicAsset);
		}

		[Fact]
		public void TextCodesAndIDsPointAtTheNewAssetsAndOldSchematicsStayWhenKept()
		{
			ProjectAsset project = OldProject();
			UnityConsoleNode log = new UnityConsoleNode();
			// The text mixes a position code "<x=5>" with a language code naming index 1, which is
			// Deutsch in OldProject.
			log.text = "Hi <x=5><language.name=1>!";
			MakinomSchematicAsset schematic = TestHost.Schematic(log);
			AssetDatabase.CreateAsset(schematic, "Assets/Start.asset");
			GameObject radio = new GameObject("Radio");
			radio.AddComponent<MusicPlayer>().musicID = 0;
			// The radio is in no scene; it is reached only as a prefab registered under
			// "Prefabs/".
			Resources.Register("Prefabs/Radio", radio);

			Assert.Equal(UpgradeResult.FinishedSuccess, new UpgradeDataHandler().Upgrade(project, false, false));

			// the language code names language asset 1 by GUID, the position code is dropped
			New.DataObject node = AssetDatabase.LoadAssetAtPath<New.MakinomSchematicAsset>("Assets/Start.asset").GetData().GetFileArray("node")[0];
			string text = null;
			node.GetFile("text").Get("text", ref text);
			Assert.Equal("Hi <language.name=" + New.Maki.Languages.Assets[1].EditorSettings.GUID + ">!", text);
			// Besides the rewritten text, the upgraded text data carries an "assets" file for the
			// asset the GUID names.
			Assert.NotNull(node.GetFile("text").GetFile("assets"));
			// the music ID selects music clip asset 0
			New.Components.MusicPlayer player = radio.GetComponent<New.Components.MusicPlayer>();
			// Music ID 0 selects music clip asset 0, and the old MusicPlayer is removed from the
			// same object.
			Assert.Same(New.Maki.MusicClips.Assets[0], player.settings.playMusic.musicClip.settings.EditorAsset);
			Assert.Null(radio.GetComponent<MusicPlayer>());
			// Here the old schematic is kept as an asset, renamed with an "[OLD] " prefix in the
			// same folder, while the new one takes its original path.
			Assert.Equal("Assets/[OLD] Start.asset", AssetDatabase.GetAssetPath(schematic));
		}

		[Fact]
		public void AnIDWithoutAssetFailsTheUpgradeWithAnError()
		{
			GameObject radio = new GameObject("Radio");
			// No music clip asset exists for ID 5 in the project OldProject builds, so this
			// component has nothing to be pointed at.
			radio.AddComponent<MusicPlayer>().musicID = 5;
			Resources.Register("Prefabs/Radio", radio);

			// The failure comes back as FinishedFail, one error is logged with the fixed message
			// start checked below, and the "Project upgrade finished" message is never logged.
			Assert.Equal(UpgradeResult.FinishedFail, new UpgradeDataHandler().Upgrade(OldProject(), true, true));

			Assert.Contains(Debug.Messages, m => m.type == LogType.Error && m.text.StartsWith("An error occured while upgrading the project"));
			Assert.DoesNotContain(Debug.Messages, m => m.text == "Project upgrade finished");
		}

		// the upgraded text of each console node of a schematic at Assets/Text.asset
		private static New.DataObject[] UpgradedTexts(UpgradeDataHandler handler, params string[] texts)
		{
			// One node per text, in the same order, so node i of the upgraded schematic holds the
			// result for texts[i].
			UnityConsoleNode[] nodes = new UnityConsoleNode[texts.Length];
			for(int i = 0; i < texts.Length; i++)
			{
				nodes[i] = new UnityConsoleNode();
				nodes[i].text = texts[i];
			}
			// Every call uses the same path, so a test that calls this helper upgrades exactly one
			// such schematic.
			AssetDatabase.CreateAsset(TestHost.Schematic(nodes), "Assets/Text.asset");
			// The upgrade must succeed before any node data is read. The handler belongs to the
			// caller, so the caller can look up the new assets in its arrays afterwards.
			Assert.Equal(UpgradeResult.FinishedSuccess, handler.Upgrade(OldProject(), false, true));
			New.DataObject[] data = AssetDatabase.LoadAssetAtPath<New.MakinomSchematicAsset>("Assets/Text.asset").GetData().GetFileArray("node");
			New.DataObject[] result = new New.DataObject[texts.Length];
			for(int i = 0; i < texts.Length; i++)
			{
				// Only each node's "text" file is returned; callers read the string with Text and
				// the referenced assets through its "assets" file.
				result[i] = data[i].GetFile("text");
			}
			return result;
		}

		private static string Text(New.DataObject data)
		{
			// text stays null if the data has no "text" entry, so a missing entry fails the
			// equality checks visibly instead of matching an empty string.
			string text = null;
			data.Get("text", ref text);
			return text;
		}

		[Fact]
		public void EachIDTextCodeFamilyNamesItsAssetByGUIDAndKeepsTheAsset()
		{
			UpgradeDataHandler handler = new UpgradeDataHandler();
			New.DataObject[] texts = UpgradedTexts(handler,
				"<sceneobject.name=0><sceneobject.type=0>",
				"<sceneobjecttype.desc=0>",
				"<language.shortname=1>",
				"<inputkey.name=1>, <inputkey.icon=3 w=16 h=8> and <inputkey.name=1>");

			// Both codes name scene object 0, so both get its GUID, and the ".type" code becomes
			// ".type.name".
			string so = handler.sceneObject[0].EditorSettings.GUID;
			Assert.Equal("<sceneobject.name=" + so + "><sceneobject.type.name=" + so + ">", Text(texts[0]));
			// The assets file lists each asset once: scene object 0 is entry "0" although it is
			// named twice, and there is no entry "1".
			Assert.Same(handler.sceneObject[0], texts[0].GetFile("assets").GetAsset("0"));
			Assert.Null(texts[0].GetFile("assets").GetAsset("1"));
			// A ".desc" code is renamed to ".description".
			Assert.Equal("<sceneobjecttype.description=" + handler.sceneObjectType[0].EditorSettings.GUID + ">", Text(texts[1]));
			Assert.Equal("<language.shortname=" + handler.language[1].EditorSettings.GUID + ">", Text(texts[2]));
			// Input key 1 appears twice and key 3 once. The icon code loses its "w=16 h=8"
			// options, and in the assets file key 1 takes entry "0" and key 3 entry "1", in order
			// of first appearance.
			string key1 = handler.inputKey[1].EditorSettings.GUID;
			Assert.Equal("<inputkey.name=" + key1 + ">, <inputkey.icon=" + handler.inputKey[3].EditorSettings.GUID + "> and <inputkey.name=" + key1 + ">", Text(texts[3]));
			Assert.Same(handler.inputKey[3], texts[3].GetFile("assets").GetAsset("1"));
		}

		[Fact]
		public void TextWithoutIDCodesKeepsItsOtherCodesAndUnknownIDsBecomeUnknown()
		{
			New.DataObject[] texts = UpgradedTexts(new UpgradeDataHandler(),
				"Score: <var.int=score> <text.bold>now<!all><x=4>",
				"<language.name=7><inputkey.desc=9>");

			// The formatting codes "<text.bold>", "<!all>" and "<x=4>" are removed, while the
			// variable code stays as written; with no ID code there is no assets file.
			Assert.Equal("Score: <var.int=score> now", Text(texts[0]));
			Assert.Null(texts[0].GetFile("assets"));
			// IDs 7 and 9 have no asset in the project, so they become UNKNOWN, ".desc" still
			// becomes ".description", and no assets file is written.
			Assert.Equal("<language.name=UNKNOWN><inputkey.description=UNKNOWN>", Text(texts[1]));
			Assert.Null(texts[1].GetFile("assets"));
		}

		[Fact]
		public void TextCodesWithLeadingZerosNameTheSameAssets()
		{
			// a code not found again by its number's digits would be searched for ever: the upgrade runs with a time limit
			UpgradeDataHandler handler = new UpgradeDataHandler();
			// Result is only read after Wait returned true, so an upgrade running past 30 seconds
			// fails the assertion instead of blocking the test run.
			System.Threading.Tasks.Task<New.DataObject[]> upgrade = System.Threading.Tasks.Task.Run(() => UpgradedTexts(handler, "<language.name=01> <inputkey.icon=002 w=8>"));
			Assert.True(upgrade.Wait(30000));

			// "01" and "002" name language 1 and input key 2, as "1" and "2" would, and the icon's
			// "w=8" option is dropped.
			Assert.Equal("<language.name=" + handler.language[1].EditorSettings.GUID + "> <inputkey.icon=" + handler.inputKey[2].EditorSettings.GUID + ">", Text(upgrade.Result[0]));
		}

		private static RemoveSchematicFromStackNode Removing(MakinomSchematicAsset asset)
		{
			// The cast below requires the node's default asset source to be a
			// ReferenceAssetSource; any other source type throws InvalidCastException before the
			// upgrade runs.
			RemoveSchematicFromStackNode node = new RemoveSchematicFromStackNode();
			((ReferenceAssetSource<MakinomSchematicAsset>)node.schematicAsset.settings).asset = asset;
			return node;
		}

		private static UnityEngine.Object ReferencedAsset(New.DataObject data)
		{
			// An upgraded asset source keeps its referenced asset under settings/asset.
			return data.GetFile("settings").GetAsset("asset");
		}

		[Fact]
		public void EachKindOfAssetReferencePointsAtItsUpgradedAsset()
		{
			// The other schematic is both a project asset at Assets/Other.asset and a registered
			// resource.
			MakinomSchematicAsset other = TestHost.Schematic(TestHost.Log("Other"));
			AssetDatabase.CreateAsset(other, "Assets/Other.asset");
			Resources.Register("Other", other);
			IsInputKeyBlockedNode key = new IsInputKeyBlockedNode();
			key.inputKeyID = 2;
			SynchronizeGameStatesNode states = new SynchronizeGameStatesNode();
			// The IDs are given in the order 4 then 1, and that order must be kept in the new
			// gameState array.
			states.gameStateID = new int[] { 4, 1 };
			AssetDatabase.CreateAsset(TestHost.Schematic(Removing(other), key, states), "Assets/Main.asset");
			AudioClip clip = AudioClip.Create("Step", 10, 1, 1000, false);
			Resources.Register("Step", clip);
			// The sound template references the clip registered as resource "Step"; the upgraded
			// template must reference that same clip object.
			SoundTemplatesSettings sounds = new SoundTemplatesSettings(null);
			Sound sound = new Sound();
			sound.audioClip = clip;
			sounds.data[0].sound = new Sound[] { sound };
			UpgradeDataHandler handler = new UpgradeDataHandler();

			Assert.Equal(UpgradeResult.FinishedSuccess, handler.Upgrade(OldProject(sounds), false, true));

			// nodes[0], [1] and [2] are the remove, input key and game state nodes, in the order
			// given to TestHost.Schematic.
			New.DataObject[] nodes = AssetDatabase.LoadAssetAtPath<New.MakinomSchematicAsset>("Assets/Main.asset").GetData().GetFileArray("node");
			Assert.Same(AssetDatabase.LoadAssetAtPath<New.MakinomSchematicAsset>("Assets/Other.asset"), ReferencedAsset(nodes[0].GetFile("schematicAsset")));
			Assert.Same(handler.inputKey[2], nodes[1].GetFile("inputKey").GetAsset("asset"));
			Assert.Same(handler.gameState[4], nodes[2].GetFileArray("gameState")[0].GetAsset("asset"));
			Assert.Same(handler.gameState[1], nodes[2].GetFileArray("gameState")[1].GetAsset("asset"));
			Assert.Same(clip, handler.soundTemplate[0].GetData().GetFileArray("sound")[0].GetAsset("audioClip"));
		}

		[Fact]
		public void ASchematicReferringToOneOutsideTheAssetListUpgrades()
		{
			MakinomSchematicAsset outside = TestHost.Schematic(TestHost.Log("Outside"));
			outside.name = "Outside";
			// The outside schematic has no asset path and is only a registered resource;
			// handler.schematics maps the old asset to the new one the upgrade makes for it.
			Resources.Register("Outside", outside);
			AssetDatabase.CreateAsset(TestHost.Schematic(Removing(outside)), "Assets/Main.asset");
			UpgradeDataHandler handler = new UpgradeDataHandler();

			Assert.Equal(UpgradeResult.FinishedSuccess, handler.Upgrade(OldProject(), false, true));

			New.DataObject node = AssetDatabase.LoadAssetAtPath<New.MakinomSchematicAsset>("Assets/Main.asset").GetData().GetFileArray("node")[0];
			Assert.Same(handler.schematics[outside], ReferencedAsset(node.GetFile("schematicAsset")));
		}

		[Fact]
		public void MissingStringArraysUpgradeToEmptyContent()
		{
			ProjectAsset project = OldProject();
			Maki.Initialize(project);
			ShowFlyingTextNode flying = new ShowFlyingTextNode();
			// A null text array is the case under test: the upgrade has to give a
			// content/mainContent file with no "data" file instead of failing.
			flying.textSettings.text = null;
			AssetDatabase.CreateAsset(TestHost.Schematic(flying), "Assets/Main.asset");

			Assert.Equal(UpgradeResult.FinishedSuccess, new UpgradeDataHandler().Upgrade(project, false, true));

			New.DataObject node = AssetDatabase.LoadAssetAtPath<New.MakinomSchematicAsset>("Assets/Main.asset").GetData().GetFileArray("node")[0];
			Assert.Null(node.GetFile("content").GetFile("mainContent").GetFile("data"));
		}

		// a prefab the upgrade finds, holding one child object per component
		[Fact]
		public void RaycastKeepsItsLayerMaskAndOriginOffset()
		{
			RaycastNode raycast = new RaycastNode();
			// The values 5 and (1, 2, 3) must arrive unchanged; the vector is stored as a float
			// array of x, y and z.
			raycast.layerMask = 5;
			raycast.originOffset = new Vector3(1, 2, 3);
			AssetDatabase.CreateAsset(TestHost.Schematic(raycast), "Assets/Main.asset");

			Assert.Equal(UpgradeResult.FinishedSuccess, new UpgradeDataHandler().Upgrade(OldProject(), false, true));

			New.DataObject data = AssetDatabase.LoadAssetAtPath<New.MakinomSchematicAsset>("Assets/Main.asset").GetData().GetFileArray("node")[0].GetFile("raycast");
			// -1 and null differ from the expected values, so the checks only pass if Get writes
			// them.
			int layerMask = -1;
			data.Get("layerMask", ref layerMask);
			float[] originOffset = null;
			data.Get<float[]>("originOffset", ref originOffset);
			Assert.Equal(5, layerMask);
			Assert.Equal(new float[] { 1, 2, 3 }, originOffset);
		}

		private static GameObject Prefab(string name)
		{
			GameObject prefab = new GameObject(name);
			// The prefab is registered in Resources under "Prefabs/" and its name, outside any
			// scene.
			Resources.Register("Prefabs/" + name, prefab);
			return prefab;
		}

		private static T Add<T>(GameObject prefab) where T : Component
		{
			// Each component sits on its own child named after its type, which is how Upgraded
			// finds it again; a second component of the same type would share the name, and Find
			// would return only the first such child.
			GameObject child = new GameObject(typeof(T).Name);
			child.transform.SetParent(prefab.transform);
			return child.AddComponent<T>();
		}

		private static T Upgraded<T>(GameObject prefab, string child) where T : Component
		{
			// Returns null if the child has no component of type T, and throws
			// NullReferenceException if no child has that name.
			return prefab.transform.Find(child).GetComponent<T>();
		}

		[Fact]
		public void PlainComponentsKeepTheirSettings()
		{
			GameObject prefab = Prefab("Plain");
			CollisionCamera collisionCamera = Add<CollisionCamera>(prefab);
			collisionCamera.viewSize = 2;
			collisionCamera.childName = "Lens";
			InteractionController interaction = Add<InteractionController>(prefab);
			interaction.interactWithNearest = true;
			interaction.nearestOffset = new Vector3(0, 1, 0);
			Add<SimpleMove>(prefab).speedSmoothing = 3;
			Add<PlaceOnGround>(prefab).distance = 7;
			SpawnPoint spawn = Add<SpawnPoint>(prefab);
			spawn.distance = 4;
			spawn.useXScale = true;
			Add<StoreTerrainChanges>(prefab).objectID = "T1";
			ObjectVariablesComponent variables = Add<ObjectVariablesComponent>(prefab);
			variables.localVariables = true;
			variables.objectID = "box";
			Add<RadiusComponent>(prefab).radius = new FloatValue(3);
			WaypointPathComponent path = Add<WaypointPathComponent>(prefab);
			path.loopPath = true;
			path.pathPoint = new PathPoint[] { new PathPoint() };
			path.pathPoint[0].position = new Vector3(1, 2, 3);
			Add<NoControl>(prefab);
			Add<SelectableObject>(prefab);
			Add<NoFlashComponent>(prefab);

			Assert.Equal(UpgradeResult.FinishedSuccess, new UpgradeDataHandler().Upgrade(OldProject(), false, true));

			// No MonoBehaviour left on the prefab or its children comes from the old assembly, the
			// one holding the old GameStarter.
			Assert.DoesNotContain(prefab.GetComponentsInChildren<MonoBehaviour>(), c => c.GetType().Assembly == typeof(GameStarter).Assembly);
			Assert.Equal(2, Upgraded<New.Components.CollisionCamera>(prefab, "CollisionCamera").settings.viewSize);
			Assert.Equal("Lens", Upgraded<New.Components.CollisionCamera>(prefab, "CollisionCamera").settings.childName);
			Assert.True(Upgraded<New.Components.InteractionController>(prefab, "InteractionController").settings.interactWithNearest);
			// Some fields are renamed: nearestOffset arrives as positionOffset, useXScale as
			// useScale.x and localVariables as isLocal.
			Assert.Equal(new Vector3(0, 1, 0), Upgraded<New.Components.InteractionController>(prefab, "InteractionController").settings.positionOffset);
			Assert.Equal(3, Upgraded<New.Components.SimpleMove>(prefab, "SimpleMove").settings.speedSmoothing);
			Assert.Equal(7, Upgraded<New.Components.PlaceOnGround>(prefab, "PlaceOnGround").settings.distance);
			Assert.Equal(4, Upgraded<New.Components.SpawnPoint>(prefab, "SpawnPoint").settings.distance);
			Assert.True(Upgraded<New.Components.SpawnPoint>(prefab, "SpawnPoint").settings.useScale.x);
			Assert.Equal("T1", Upgraded<New.Components.StoreTerrainChanges>(prefab, "StoreTerrainChanges").objectID);
			Assert.True(Upgraded<New.Components.ObjectVariablesComponent>(prefab, "ObjectVariablesComponent").settings.isLocal);
			Assert.Equal("box", Upgraded<New.Components.ObjectVariablesComponent>(prefab, "ObjectVariablesComponent").settings.objectID);
			float radius = 0;
			// The radius is stored as value data, so the 3 is read from its nested settings file.
			Upgraded<New.Components.RadiusComponent>(prefab, "RadiusComponent").settings.radius.GetData().GetFile("settings").Get("value", ref radius);
			Assert.Equal(3, radius);
			Assert.True(Upgraded<New.Components.WaypointPathComponent>(prefab, "WaypointPathComponent").loopPath);
			Assert.Equal(new Vector3(1, 2, 3), Upgraded<New.Components.WaypointPathComponent>(prefab, "WaypointPathComponent").pathPoint[0].position);
			// These three carry no settings, so only their presence is checked.
			Assert.NotNull(Upgraded<New.Components.NoControl>(prefab, "NoControl"));
			Assert.NotNull(Upgraded<New.Components.SelectableObject>(prefab, "SelectableObject"));
			Assert.NotNull(Upgraded<New.Components.NoFlashComponent>(prefab, "NoFlashComponent"));
		}

		[Fact]
		public void MachineComponentsKeepTheirStartSettingAndSchematic()
		{
			MakinomSchematicAsset schematic = TestHost.Schematic(TestHost.Log("Run"));
			AssetDatabase.CreateAsset(schematic, "Assets/Machine.asset");
			GameObject prefab = Prefab("Machines");
			// The nine machine kinds are each placed on a child named after the type.
			System.Type[] kinds = { typeof(AnimationMachineComponent), typeof(ApplicationMachineComponent), typeof(AutoMachineComponent),
				typeof(CollisionMachineComponent), typeof(InteractionMachineComponent), typeof(RenderMachineComponent),
				typeof(TaggedMachineComponent), typeof(TickMachineComponent), typeof(TriggerMachineComponent) };
			foreach(System.Type kind in kinds)
			{
				GameObject child = new GameObject(kind.Name);
				child.transform.SetParent(prefab.transform);
				((BaseMachineComponent)child.AddComponent(kind)).assetSetting.schematicAsset = schematic;
			}
			// Only the auto machine gets a start setting changed, the delay of 2 checked after the
			// upgrade.
			prefab.transform.Find("AutoMachineComponent").GetComponent<AutoMachineComponent>().startSetting.autoStartDelay = 2;
			Add<TemplateMachineComponent>(prefab).delayTime = 1.5f;
			UpgradeDataHandler handler = new UpgradeDataHandler();

			Assert.Equal(UpgradeResult.FinishedSuccess, handler.Upgrade(OldProject(), false, true));

			New.MakinomSchematicAsset upgraded = AssetDatabase.LoadAssetAtPath<New.MakinomSchematicAsset>("Assets/Machine.asset");
			foreach(System.Type kind in kinds)
			{
				// The new type is looked up by the same short name in the
				// GamingIsLove.Makinom.Components namespace of the new assembly.
				System.Type newKind = typeof(New.Components.GameStarter).Assembly.GetType("GamingIsLove.Makinom.Components." + kind.Name);
				New.Components.BaseMachineComponent machine = (New.Components.BaseMachineComponent)prefab.transform.Find(kind.Name).GetComponent(newKind);
				// Each machine references the single upgraded schematic loaded from the old path,
				// has a condition array, and no longer carries its old component.
				Assert.Same(upgraded, machine.assetSetting.GetData().GetAsset("schematicAsset"));
				Assert.NotNull(machine.conditionSetting.GetData().GetFileArray("condition"));
				Assert.Null(prefab.transform.Find(kind.Name).GetComponent(kind));
			}
			float delay = 0;
			Upgraded<New.Components.AutoMachineComponent>(prefab, "AutoMachineComponent").settings.startSetting.GetData().Get("autoStartDelay", ref delay);
			Assert.Equal(2, delay);
			New.Components.TemplateMachineComponent template = Upgraded<New.Components.TemplateMachineComponent>(prefab, "TemplateMachineComponent");
			// The template machine's template becomes machine template asset 0, from the template
			// settings OldProject adds.
			Assert.Same(handler.machineTemplate[0], template.settings.template.settings.EditorAsset);
			Assert.Equal(1.5f, template.settings.delayTime);
		}

		[Fact]
		public void ComponentsSelectingDataKeepTheirSelectionAndSettings()
		{
			GameObject prefab = Prefab("Selecting");
			SceneChanger changer = Add<SceneChanger>(prefab);
			// The changer's default target array has an entry at index 0. Scene name and spawn ID
			// arrive wrapped and are read through .value.
			changer.target[0].sceneName = "Level 2";
			changer.target[0].spawnID = 3;
			changer.volume = 0.5f;
			SceneObjectComponent sceneObject = Add<SceneObjectComponent>(prefab);
			// Scene object ID 0 maps to the handler's scene object asset 0.
			sceneObject.sceneObjectID = 0;
			SoundAssignmentComponent sounds = Add<SoundAssignmentComponent>(prefab);
			AudioClip clip = AudioClip.Create("Step", 10, 1, 1000, false);
			// No sound template is set, so the new template reference is null. The sound keeps its
			// clip and gets sound type asset 0.
			sounds.sound = new Sound[] { new Sound() };
			sounds.sound[0].audioClip = clip;
			CameraEvent cameraEvent = Add<CameraEvent>(prefab);
			cameraEvent.cameraTag = "Cam";
			cameraEvent.interpolate = true;
			cameraEvent.time = 2;
			// Left at its defaults, the HUD component ends up referencing HUD asset 0.
			Add<AddHUDComponent>(prefab);
			UpgradeDataHandler handler = new UpgradeDataHandler();

			Assert.Equal(UpgradeResult.FinishedSuccess, handler.Upgrade(OldProject(), false, true));

			New.Components.SceneChanger newChanger = Upgraded<New.Components.SceneChanger>(prefab, "SceneChanger");
			Assert.Equal("Level 2", newChanger.settings.target[0].sceneName.value);
			Assert.Equal(3, newChanger.settings.target[0].spawnID.value);
			Assert.Equal(0.5f, newChanger.settings.volume);
			Assert.Same(handler.sceneObject[0], Upgraded<New.Components.SceneObjectComponent>(prefab, "SceneObjectComponent").settings.sceneObject.settings.EditorAsset);
			New.Components.SoundAssignmentComponent newSounds = Upgraded<New.Components.SoundAssignmentComponent>(prefab, "SoundAssignmentComponent");
			Assert.Null(newSounds.settings.template.settings.EditorAsset);
			Assert.Same(clip, newSounds.settings.sound[0].audioClip.settings.EditorAsset);
			Assert.Same(handler.soundType[0], newSounds.settings.sound[0].soundType.settings.EditorAsset);
			New.Components.CameraEvent newEvent = Upgraded<New.Components.CameraEvent>(prefab, "CameraEvent");
			Assert.Equal("Cam", newEvent.settings.cameraTag);
			Assert.Equal(2, newEvent.settings.time);
			Assert.Same(handler.hud[0], Upgraded<New.Components.AddHUDComponent>(prefab, "AddHUDComponent").settings.hud.settings.EditorAsset);
		}

		private static StartMachineStackNode StackKey(SchematicString_BaseType key)
		{
			StartMachineStackNode node = new StartMachineStackNode();
			// The type string is the settings' full runtime type name, the same form that
			// SchematicString's type field takes in the value tests.
			node.key.type = key.GetType().ToString();
			node.key.settings = key;
			return node;
		}

		[Fact]
		public void VariableStringValuesBecomeStringVariablesOfTheirOrigin()
		{
			SchematicString_GlobalVariableListType globalList = new SchematicString_GlobalVariableListType();
			globalList.value = "names";
			AssetDatabase.CreateAsset(TestHost.Schematic(StackKey(globalList), StackKey(new SchematicString_LocalVariableType())), "Assets/Main.asset");

			Assert.Equal(UpgradeResult.FinishedSuccess, new UpgradeDataHandler().Upgrade(OldProject(), false, true));

			New.DataObject[] nodes = AssetDatabase.LoadAssetAtPath<New.MakinomSchematicAsset>("Assets/Main.asset").GetData().GetFileArray("node");
			// Expected origins in node order: the global list key first, then the local key.
			int[] origins = { (int)New.VariableOriginType.GlobalList, (int)New.VariableOriginType.Local };
			for(int i = 0; i < nodes.Length; i++)
			{
				string type = null;
				nodes[i].GetFile("key").Get("type", ref type);
				// Both old string variable types become one generic string variable type; "`1" is
				// .NET's mark of a type with one generic parameter, and the old kind lives on in
				// the origin value.
				Assert.Equal("GamingIsLove.Makinom.StringValue_StringVariableType`1", type);
				int origin = -1;
				nodes[i].GetFile("key").GetFile("settings").GetFile("origin").Get("origin", ref origin);
				Assert.Equal(origins[i], origin);
			}
			string name = null;
			// The global list's name "names" is carried into the origin's value.
			nodes[0].GetFile("key").GetFile("settings").GetFile("origin").Get("value", ref name);
			Assert.Equal("names", name);
		}
	}
}
