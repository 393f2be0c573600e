/*
 * Boots the Makinom engine through a test host, builds schematics in code, runs or steps them
 * frame by frame, then asserts on console messages and variable values. The schematics cover
 * variable nodes, text codes, game states, pause, time scale, language, timers, templates and
 * conditional prefabs. Nodes are wired by array index through their next and nextFail fields, and
 * -1 ends a schematic. Many tests assert straight after Boot, so they only see what a schematic
 * did before its first wait; anything later needs TestHost.Step or RunMachines. The static helpers
 * build the change entries, check entries, console nodes and objects that the tests share.
 */
using System.Collections.Generic;
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;
using Xunit;
using static Makinom.Tests.TestHost;

namespace Makinom.Tests
{
	// Variables through the variable nodes (global, local, object, object ID, selected data,
	// lists and timers), text codes, game states, pause, time scale and language.
	[Collection("Engine")]
	public class VariableTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so the engine is reset before every test.
		/// Because the class is in the "Engine" collection, these tests do not run in parallel with
		/// other tests of that collection.
		/// </summary>
		public VariableTests()
		{
			EngineHost.Reset();
		}

		/// <summary>
		/// Builds one change entry for a variable. The machine object and the selected data key
		/// 'picked' are set for every origin, so the same helper serves Object and SelectedData
		/// entries alongside Global, Local and list origins.
		/// </summary>
		private static SchematicChangeVariable Change(ListVariableOrigin origin, string key, VariableType type, FloatOperator op, float value)
		{
			SchematicChangeVariable change = new SchematicChangeVariable();
			change.variable.variable.origin = origin;
			change.variable.variable.key = new SchematicString(key);
			change.variable.variable.fromObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			change.variable.variable.selectedData = new SchematicSelectedData();
			// 'picked' is the key that the SelectVariableHandlersNode in these tests writes the
			// chest's variables to.
			change.variable.variable.selectedData.key = new SchematicString("picked");
			change.variable.type = type;
			change.variable.floatOperator = op;
			change.variable.floatValue = new SchematicFloat(value);
			return change;
		}

		/// <summary>
		/// Builds one check entry comparing a variable with a float. The object ID is fixed to
		/// 'chest' so ObjectID checks read the chest's variables. The comparison type is whatever a
		/// new SchematicValueCheck starts with, and callers that need another type set check.type
		/// afterwards.
		/// </summary>
		private static SchematicCheckVariable Check(ListVariableOrigin origin, string key, VariableType type, float value)
		{
			SchematicCheckVariable check = new SchematicCheckVariable();
			check.checkVariable.variable.origin = origin;
			check.checkVariable.variable.key = new SchematicString(key);
			check.checkVariable.variable.objectID = "chest";
			check.checkVariable.type = type;
			check.checkVariable.check = new SchematicValueCheck();
			check.checkVariable.check.value = new SchematicFloat(value);
			return check;
		}

		/// <summary>
		/// Runs nine nodes on the chest and checks their effects. Score becomes 10 * 3 = 30. Gold
		/// is set to 7 through the machine object and then reduced by 2 through the selected data,
		/// which holds the same chest handler, so it ends at 5. The list gets 3, 1, 2 and is sorted
		/// to 1, 2, 3. The first check passes, the clear makes the second check fail, and that path
		/// logs 'cleared' before the timer starts.
		/// </summary>
		[Fact]
		public void VariableNodesChangeCheckSortClearAndTime()
		{
			TestHost.Boot(null);
			GameObject chest = new GameObject("Chest");
			ObjectVariablesComponent component = chest.AddComponent<ObjectVariablesComponent>();
			// The object ID is what the ObjectID origin and the select node (object ID "chest")
			// look up, tying them to this component.
			component.objectID = "chest";

			// 0: the chest's variables (by object ID) into local selected data 'picked'
			SelectVariableHandlersNode select = new SelectVariableHandlersNode();
			select.dataChange.selectedData.key = new SchematicString("picked");
			select.variable.origin = VariableOrigin.ObjectID;
			select.variable.objectID = "chest";
			// 1: score = 10 * 3; the chest's gold = 7 (object) - 2 (selected data); local count = 4;
			// the global int list 'ranks' gets 3, 1, 2
			ChangeVariablesNode change = new ChangeVariablesNode();
			// Entries run in array order, so the Multiply acts on the 10 set just before it. The
			// three GlobalList Set entries append rather than overwrite, as the expected list of
			// three values shows.
			change.change.variable = new SchematicChangeVariable[]
			{
				Change(ListVariableOrigin.Global, "score", VariableType.Float, FloatOperator.Set, 10),
				Change(ListVariableOrigin.Global, "score", VariableType.Float, FloatOperator.Multiply, 3),
				Change(ListVariableOrigin.Object, "gold", VariableType.Int, FloatOperator.Set, 7),
				Change(ListVariableOrigin.SelectedData, "gold", VariableType.Int, FloatOperator.Sub, 2),
				Change(ListVariableOrigin.Local, "count", VariableType.Int, FloatOperator.Set, 4),
				Change(ListVariableOrigin.GlobalList, "ranks", VariableType.Int, FloatOperator.Set, 3),
				Change(ListVariableOrigin.GlobalList, "ranks", VariableType.Int, FloatOperator.Set, 1),
				Change(ListVariableOrigin.GlobalList, "ranks", VariableType.Int, FloatOperator.Set, 2),
			};
			// 2: sort 'ranks'
			SortVariableListNode sort = new SortVariableListNode();
			sort.variable.key = new SchematicString("ranks");
			// The sort needs the element type, because a key can hold lists of several types.
			sort.type = VariableRemoveType.Int;
			// 3: local count is 4 and the chest's gold is 5, else 4: log 'wrong'
			CheckVariablesNode check = new CheckVariablesNode();
			check.condition.variable = new SchematicCheckVariable[]
			{
				Check(ListVariableOrigin.Local, "count", VariableType.Int, 4),
				Check(ListVariableOrigin.ObjectID, "gold", VariableType.Int, 5)
			};
			// These indices refer to positions in the node array built below: 5 is the clear node
			// and 4 logs 'wrong'.
			check.next = 5;
			check.nextFail = 4;
			// 5: clear the local variables; 6: local count is 4 (now failing: 7 logs 'cleared', then 8)
			ClearVariablesNode clear = new ClearVariablesNode();
			clear.variable.origin = VariableOrigin.Local;
			// Explicit next: the clear node comes right after the 'wrong' log in the array, so
			// without this it would not reach check2.
			clear.next = 6;
			CheckVariablesNode check2 = new CheckVariablesNode();
			check2.condition.variable = new SchematicCheckVariable[] { Check(ListVariableOrigin.Local, "count", VariableType.Int, 4) };
			// A passing second check would log 'wrong', so passing here makes the DoesNotContain
			// assert fail.
			check2.next = 4;
			check2.nextFail = 7;
			// 8: a timer counting the global float 'time' up from 0 to 0.5
			StartTimerNode timer = new StartTimerNode();
			timer.type = TimerType.CountUp;
			timer.endType = TimerEndType.Fixed;
			timer.endTime = new SchematicFloat(0.5f);
			// Starting from 0 makes the timer independent of any earlier value of 'time'.
			timer.setStartTime = true;
			timer.startTime = new SchematicFloat(0);
			timer.variable.key = new SchematicString("time");
			// -1 ends the schematic after the timer starts; the timer keeps running on its own.
			timer.next = -1;

			Schematic schematic = new Schematic();
			// An array position is the node's index for next and nextFail. Log's second argument
			// is its next index, so Log("cleared", 8) continues with the timer.
			schematic.node = new BaseSchematicNode[] { select, change, sort, check, Log("wrong", -1), clear, check2, Log("cleared", 8), timer };
			select.next = 1;
			change.next = 2;
			sort.next = 3;
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			// The schematic is stored in an asset through its data file and played from a new
			// Schematic built from that asset, so every node setting passes through serialization
			// before it runs.
			asset.SetData(schematic.GetData().GetDataFile("schematic", false));
			// The chest is passed in both object positions, so MachineObject selections in the
			// nodes resolve to it.
			new Schematic(asset).PlaySchematic(null, chest, chest, false, MachineUpdateType.Update, 0);

			// No step has run yet, so every node before the timer completed inside PlaySchematic.
			Assert.Contains(Debug.Messages, m => m.text == "cleared");
			Assert.DoesNotContain(Debug.Messages, m => m.text == "wrong");
			Assert.Equal(30, Maki.Game.Variables.GetFloat("score"));
			Assert.Equal(5, component.Handler.GetInt("gold"));
			Assert.Equal(new List<int> { 1, 2, 3 }, Maki.Game.Variables.Lists.GetInt("ranks"));
			// The timer has only just started and is still running, with 0.5 seconds to go.
			Assert.True(Maki.Game.Variables.IsTimerRunning("time"));
			// Forty frames reach past the 0.5 end, so the timer has stopped by the next assert.
			TestHost.Step(40);
			Assert.False(Maki.Game.Variables.IsTimerRunning("time"));
			// The timer stops on the first frame at or past 0.5, so the value may overshoot by up
			// to one frame but never fall short.
			Assert.InRange(Maki.Game.Variables.GetFloat("time"), 0.5f, 0.5f + TestHost.FRAME);
		}
	
		// languages English and German (German active) and the custom text code '#hero'
		private static ProjectAsset LanguageProject()
		{
			// Two languages with German (index 1) active at start. The custom code '#hero' holds
			// one value per language index, so it yields "Held" until the language changes to
			// English.
			LanguagesSettings languages = new LanguagesSettings(null);
			Language german = new Language("German");
			german.shortName = "DE";
			languages.data = new Language[] { new Language("English"), german };
			languages.initialLanguage = 1;
			TextCodeSettings codes = new TextCodeSettings(null);
			CustomTextCode hero = new CustomTextCode();
			hero.textCode = "#hero";
			hero.value = new string[] { "Hero", "Held" };
			codes.textCode = new CustomTextCode[] { hero };
			// Bundles both settings into a project asset for Boot.
			return TestHost.Project(languages, codes);
		}

		/// <summary>
		/// Replaces every code in one string against a handler. '&lt;var.string=name&gt;' yields
		/// "#hero", which is then itself replaced by the German "Held", so custom codes are
		/// resolved after variable codes. 2.75 shows as "2.75" for float, "2" for ifloat and "2.8"
		/// with the "#0.0" format. '&lt;language.shortname=1&gt;' gives German's "DE".
		/// </summary>
		[Fact]
		public void ReplaceSpecialsFillsVariableLanguageAndCustomCodes()
		{
			TestHost.Boot(LanguageProject());
			VariableHandler handler = new VariableHandler();
			// The value is itself a text code, used to show that codes inside substituted values
			// are resolved too.
			handler.Set("name", "#hero");
			handler.Set("open", true);
			handler.Set("gold", 12);
			handler.Set("time", 2.75f);
			handler.Set("pos", new Vector3(1, 2, 3));

			string text = TextHelper.ReplaceSpecials("<var.string=name> <var.bool=open> <var.int=gold> " +
				"<var.float=time> <var.ifloat=time> <var.cfloat=time#0.0> <var.vector3y=pos> " +
				"<language.shortname=1> #hero", handler);

			// Parts are separated by single spaces, as in the input, so every code is replaced in
			// place.
			Assert.Equal("Held True 12 2.75 2 2.8 2 DE Held", text);
		}

		/// <summary>
		/// A machine that may only start while a game state is active. The schematic run at boot
		/// waits 0.25 seconds and then changes the state, so the machine, retrying every 0.1
		/// seconds, logs 'opened' only after that change.
		/// </summary>
		[Fact]
		public void ChangeGameStateNodeLetsAMachineWithAGameStateConditionStart()
		{
			GameStatesSettings states = new GameStatesSettings(null);
			// The second argument starts the only state, index 0, inactive. The default
			// GameStateChange and GameStateConditionCheck below are relied on to activate this
			// state and to require it.
			states.data = new GameState[] { new GameState("door open", false, new GameStateChangeType[0], new GameStateChangeType[0]) };
			WaitNode wait = new WaitNode();
			wait.time = new SchematicFloat(0.25f);
			ChangeGameStateNode open = new ChangeGameStateNode();
			open.stateChange = new GameStateChange[] { new GameStateChange() };
			TestHost.Boot(TestHost.Project(states), TestHost.Schematic(wait, open));

			GameObject door = new GameObject("Door");
			// In Unity, a component added to an inactive object does not start until the object is
			// activated, so the machine is fully configured before it can try to run.
			door.SetActive(false);
			AutoMachineComponent machine = door.AddComponent<AutoMachineComponent>();
			machine.assetSetting.schematicAsset = TestHost.Schematic(Log("opened", -1));
			machine.startSetting.isStart = true;
			machine.startSetting.repeatExecution = true;
			// With repeat execution the machine keeps retrying its start while the game state
			// check fails, instead of giving up after the first try.
			machine.startSetting.repeatDelay = 0.1f;
			machine.startSetting.checkGameStates = true;
			machine.startSetting.gameStates = new GameStateCondition();
			machine.startSetting.gameStates.gameState = new GameStateConditionCheck[] { new GameStateConditionCheck() };
			door.SetActive(true);

			// Ten frames stay below the 0.25 wait, so the state is still inactive and the machine
			// has not run.
			TestHost.Step(10);
			Assert.DoesNotContain(Debug.Messages, m => m.text == "opened");
			// Forty frames in total pass the wait, so the state has changed and a following retry
			// found it active.
			TestHost.Step(30);
			Assert.True(Maki.GameStates.Get(0).IsActive);
			Assert.Contains(Debug.Messages, m => m.text == "opened");
		}

		/// <summary>
		/// Starts in German, doubles the time scale, switches to English, waits, pauses and then
		/// waits again. Game controls set to pause and freeze the time, so the wait after the pause
		/// cannot finish and game time stops. Resuming through Maki.Game.PauseGame lets the second
		/// wait run out and 'resumed' be logged.
		/// </summary>
		[Fact]
		public void TimeScaleLanguagePauseAndResume()
		{
			ProjectAsset project = LanguageProject();
			GameControlsSettings controls = new GameControlsSettings(null);
			controls.pauseTime = true;
			controls.freezePause = true;
			// Adds the game controls to the language project under the settings' own filename,
			// next to the language and text code data.
			project.SetData(controls.Filename, controls.GetData().GetDataFile(controls.Filename, false));
			// the time runs twice as fast; English; wait 0.5 (a quarter second); pause; wait 0.1
			ChangeTimeScaleNode scale = new ChangeTimeScaleNode();
			// The Makinom time origin is the time that the following wait nodes and the game time
			// run on.
			scale.origin = SchematicTimeOriginType.Makinom;
			scale.scaleValue = new SchematicFloat(2);
			ChangeLanguageNode english = new ChangeLanguageNode();
			english.id = 0;
			WaitNode wait = new WaitNode();
			wait.time = new SchematicFloat(0.5f);
			// The pause node's bool is a value-type setting, cast below to set true so that the
			// node pauses rather than resumes.
			PauseGameNode pause = new PauseGameNode();
			((SchematicBool_ValueType)pause.pause.settings).value = true;
			WaitNode wait2 = new WaitNode();
			wait2.time = new SchematicFloat(0.1f);
			// '#hero' is replaced when each Log node runs, so "before #hero" gives German and the
			// later "#hero" gives English.
			TestHost.Boot(project, TestHost.Schematic(Log("before #hero", -1), scale, english, Log("#hero", -1), wait, Log("waited", -1), pause, wait2, Log("resumed", -1)));

			// Both logs run at boot, before the first wait, so they can be asserted without
			// stepping.
			Assert.Contains(Debug.Messages, m => m.text == "before Held");
			Assert.Contains(Debug.Messages, m => m.text == "Hero");
			// The 0.5 wait at double speed takes a quarter second of real time, which 17 frames
			// cover, so the pause has already run.
			TestHost.Step(17);
			Assert.Contains(Debug.Messages, m => m.text == "waited");
			Assert.True(Maki.Game.Paused);
			// This game time is kept and compared after stepping to show that it froze.
			float time = Maki.Game.GameTime;
			TestHost.Step(30);
			// Thirty paused frames change neither the game time nor the 0.1 wait, so 'resumed' is
			// not logged yet.
			Assert.Equal(time, Maki.Game.GameTime);
			Assert.DoesNotContain(Debug.Messages, m => m.text == "resumed");

			// The first argument false resumes the game; afterwards both the wait and the game
			// time move again.
			Maki.Game.PauseGame(false, true, true);
			TestHost.Step(10);
			Assert.Contains(Debug.Messages, m => m.text == "resumed");
			Assert.True(Maki.Game.GameTime > time);
		}

		// A machine on a new game object with local object variables, running the schematic at once.
		private static ObjectVariablesComponent Machine(string name, MakinomSchematicAsset schematic)
		{
			// The object is inactive while the components are added, so the schematic only starts
			// on activation, once local variables and the start setting are set.
			GameObject gameObject = new GameObject(name);
			gameObject.SetActive(false);
			ObjectVariablesComponent variables = gameObject.AddComponent<ObjectVariablesComponent>();
			// Local variables give this object its own variables instead of the object ID's shared
			// ones.
			variables.localVariables = true;
			AutoMachineComponent machine = gameObject.AddComponent<AutoMachineComponent>();
			machine.assetSetting.schematicAsset = schematic;
			machine.startSetting.isStart = true;
			gameObject.SetActive(true);
			return variables;
		}

		/// <summary>
		/// Uses variable templates from the project. Template ID 1 is "Fill" and "Full", because
		/// index 0 of each list is a "None" entry. The check first fails because 'coins' is not yet
		/// 5, so the schematic logs 'empty', adds 5 and loops back. The check then passes and logs
		/// 'full', which leaves exactly one fill and 5 coins.
		/// </summary>
		[Fact]
		public void VariableTemplatesChangeAndCheckTheUsersObjectVariables()
		{
			// change template 1: the user's int 'coins' + 5; condition template 1: the user's 'coins' >= 5
			ChangeVariable add = new ChangeVariable();
			add.variable.variable.origin = ListVariableOriginSimple.Object;
			// The template's object selection keeps its defaults, and the user and target objects
			// given by the schematic entries decide which object is used.
			add.variable.variable.fromObject = new GameObjectSelection();
			add.variable.variable.key = new StringValue("coins");
			add.variable.type = VariableType.Int;
			add.variable.floatOperator = FloatOperator.Add;
			add.variable.floatValue = new FloatValue(5);
			VariableChangeTemplate fill = new VariableChangeTemplate("Fill");
			fill.change.variable = new ChangeVariable[] { add };
			VariableChangeTemplatesSettings changes = new VariableChangeTemplatesSettings(null);
			changes.data = new VariableChangeTemplate[] { new VariableChangeTemplate("None"), fill };
			CheckVariable coins = new CheckVariable();
			coins.checkVariable.variable.origin = ListVariableOriginSimple.Object;
			coins.checkVariable.variable.fromObject = new GameObjectSelection();
			coins.checkVariable.variable.key = new StringValue("coins");
			coins.checkVariable.type = VariableType.Int;
			coins.checkVariable.check = new ValueCheck();
			// Greater or equal to 5, so a single +5 from 0 already passes.
			coins.checkVariable.check.type = ValueCheckType.IsGreaterEqual;
			coins.checkVariable.check.value = new FloatValue(5);
			VariableConditionTemplate full = new VariableConditionTemplate("Full");
			full.variable = new CheckVariable[] { coins };
			VariableConditionTemplatesSettings conditions = new VariableConditionTemplatesSettings(null);
			conditions.data = new VariableConditionTemplate[] { new VariableConditionTemplate("None"), full };
			TestHost.Boot(TestHost.Project(changes, conditions));

			// 0: full? log 'full', else 1: log 'empty', 2: fill, back to 0
			SchematicCheckVariable isFull = new SchematicCheckVariable();
			// A template entry ignores its own variable settings and runs condition template 1
			// instead.
			isFull.conditionType = VariableCheckType.Template;
			isFull.templateID = 1;
			// The user and the target are both the machine object, so the template reads and
			// changes the chest's own variables.
			isFull.userObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			isFull.targetObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			CheckVariablesNode check = new CheckVariablesNode();
			check.condition.variable = new SchematicCheckVariable[] { isFull };
			check.next = 3;
			check.nextFail = 1;
			SchematicChangeVariable doFill = new SchematicChangeVariable();
			doFill.changeType = VariableChangeType.Template;
			doFill.templateID = 1;
			doFill.userObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			doFill.targetObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			ChangeVariablesNode change = new ChangeVariablesNode();
			change.change.variable = new SchematicChangeVariable[] { doFill };
			// Back to the check node after filling, forming the loop that ends when the check
			// passes.
			change.next = 0;
			ObjectVariablesComponent chest = Machine("Chest", TestHost.Linked(check, Log("empty", 2), change, Log("full")));

			// Two frames are enough because the loop runs within the machine's first run.
			TestHost.Step(2);
			Assert.True(Logged("empty"));
			Assert.True(Logged("full"));
			// Exactly 5 shows that the fill ran once, since a second fill would give 10.
			Assert.Equal(5, chest.Handler.GetInt("coins"));
		}

		/// <summary>
		/// A console-free change node setting one string variable. The origin stays at its default,
		/// which the prefab test uses for the global 'class'.
		/// </summary>
		private static ChangeVariablesNode SetString(string key, string value)
		{
			SchematicChangeVariable change = new SchematicChangeVariable();
			change.variable.variable.key = new SchematicString(key);
			change.variable.type = VariableType.String;
			change.variable.stringValue = new SchematicString(value);
			ChangeVariablesNode node = new ChangeVariablesNode();
			node.change.variable = new SchematicChangeVariable[] { change };
			return node;
		}

		/// <summary>
		/// The player prefab depends on a variable condition. With 'class' "knight" the base Knight
		/// is spawned at (2, 0, 0). After a 0.1 wait 'class' becomes "mage", and within ten frames
		/// the player has become the Mage at the same position.
		/// </summary>
		[Fact]
		public void PlayerTurnsIntoTheConditionalPrefabWhoseVariableConditionHolds()
		{
			GameObject knight = EngineHost.CreatePrefab("Knight");
			GameObject mage = EngineHost.CreatePrefab("Mage");
			// Registers the prefabs by name with the test's Resources.
			Resources.Register("Knight", knight);
			Resources.Register("Mage", mage);
			// the player is a knight, or a mage while the global string 'class' is 'mage'
			GameSettings game = new GameSettings(null);
			((ReferenceAssetSource<GameObject>)game.player.prefab.settings).asset = knight;
			ConditionalPrefab asMage = new ConditionalPrefab();
			((ReferenceAssetSource<GameObject>)asMage.prefab.settings).asset = mage;
			CheckVariable isMage = new CheckVariable();
			isMage.checkVariable.variable.key = new StringValue("class");
			// The check type is left at its default, and "mage" is the string that 'class' is
			// compared with.
			isMage.checkVariable.stringValue = new StringValue("mage");
			asMage.condition.variable = new CheckVariable[] { isMage };
			game.player.conditionalPrefab = new ConditionalPrefab[] { asMage };
			SpawnPlayerNode spawn = new SpawnPlayerNode();
			spawn.targetType = SpawnTarget.Position;
			spawn.position = new SchematicVector3(new Vector3(2, 0, 0));
			// The first change runs before the spawn, so the spawn already sees 'class' as
			// "knight".
			TestHost.Boot(TestHost.Project(game), TestHost.Schematic(SetString("class", "knight"), spawn, Log("spawned"), Wait(0.1f), SetString("class", "mage")));

			Assert.True(Logged("spawned"));
			// StartsWith, since the spawned instance's name may have a suffix after the prefab
			// name.
			Assert.StartsWith("Knight", Maki.Game.Player.GameObject.name);
			TestHost.Step(10);
			Assert.StartsWith("Mage", Maki.Game.Player.GameObject.name);
			// The position check shows that the swapped prefab takes over the old player's
			// position.
			Assert.Equal(new Vector3(2, 0, 0), Maki.Game.Player.GameObject.transform.position);
		}

		/// <summary>
		/// Copies the global int list 'loot' into the machine's 'stash' and, with removeSource set,
		/// removes it from the global variables.
		/// </summary>
		[Fact]
		public void CopyVariableListNodeMovesAGlobalListIntoObjectVariables()
		{
			TestHost.Boot(null);
			// Seeds the global list before the machine starts, so the copy finds [4, 9].
			Maki.Game.Variables.Lists.SetList("loot", new List<int> { 4, 9 });
			// the global int list 'loot' goes to the machine's list 'stash' and leaves the global variables
			CopyVariableListNode copy = new CopyVariableListNode();
			copy.sourceVariable.key = new SchematicString("loot");
			copy.type = VariableRemoveType.Int;
			copy.removeSource = true;
			copy.targetVariable.origin = VariableOrigin.Object;
			copy.targetVariable.fromObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			copy.targetVariable.key = new SchematicString("stash");
			ObjectVariablesComponent chest = Machine("Chest", TestHost.Schematic(copy));

			TestHost.Step(2);
			// The copy keeps the element order.
			Assert.Equal(new List<int> { 4, 9 }, chest.Handler.Lists.GetInt("stash"));
			// After the removal, reading 'loot' gives an empty list.
			Assert.Empty(Maki.Game.Variables.Lists.GetInt("loot"));
		}

		/// <summary>
		/// The default timer type counts down from the start value of 10. It runs 0.5 seconds, is
		/// paused for 0.5 seconds and runs another 0.25 seconds before it stops, so only 0.75
		/// seconds count and it ends at 9.25.
		/// </summary>
		[Fact]
		public void TimerCountsOnlyWhileNotPausedAndEndsWhenStopped()
		{
			// count 'clock' down from 10 for 0.5s, pause for 0.5s, resume for 0.25s, stop
			StartTimerNode timer = new StartTimerNode();
			timer.variable.key = new SchematicString("clock");
			timer.setStartTime = true;
			timer.startTime = new SchematicFloat(10);
			PauseTimerNode pause = new PauseTimerNode();
			pause.variable.key = new SchematicString("clock");
			// true pauses the timer; the resume node below leaves 'pause' at its default to resume
			// it.
			pause.pause = true;
			IsTimerPausedNode isPaused = new IsTimerPausedNode();
			isPaused.variable.key = new SchematicString("clock");
			PauseTimerNode resume = new PauseTimerNode();
			resume.variable.key = new SchematicString("clock");
			StopTimerNode stop = new StopTimerNode();
			stop.variable.key = new SchematicString("clock");
			IsTimerRunningNode isRunning = new IsTimerRunningNode();
			isRunning.variable.key = new SchematicString("clock");
			// Index 11 is the 'stopped' log. Counting from 0: timer, wait, pause, isPaused,
			// 'paused', wait, resume, wait, stop, isRunning, 'running', 'stopped'. A passing check
			// would log 'running' and then fall through to 'stopped' as well, so the 'running'
			// assert tells the two paths apart.
			isRunning.nextFail = 11;
			TestHost.Boot(null, TestHost.Schematic(timer, Wait(0.5f), pause, isPaused, Log("paused"), Wait(0.5f), resume,
				Wait(0.25f), stop, isRunning, Log("running"), Log("stopped")));

			// The schematic spans about 1.25 seconds of waits and gets up to 120 frames through
			// RunMachines, whose result must be true.
			Assert.True(TestHost.RunMachines(120));
			// Thirty more frames must not change 'clock', which shows that the stopped timer no
			// longer counts.
			TestHost.Step(30);
			Assert.True(Logged("paused"));
			Assert.True(Logged("stopped"));
			Assert.False(Logged("running"));
			// Two frames of tolerance, because the start and the end of each counting span can
			// each fall between frames.
			Assert.InRange(Maki.Game.Variables.GetFloat("clock"), 9.25f - 2 * TestHost.FRAME, 9.25f + 2 * TestHost.FRAME);
		}

		/// <summary>
		/// Text codes for scene objects, their types, input keys and the UTC date. Index 1 is used
		/// throughout, with index 0 holding a default entry. 'Old Chest' has type 1, 'Container',
		/// whose short name is "Box", and input key 1 is named 'Open'.
		/// </summary>
		[Fact]
		public void TextCodesShowDateSceneObjectsAndInputKeys()
		{
			TestHost.Boot(null);
			SceneObjectTypesSettings types = new SceneObjectTypesSettings(null);
			SceneObjectType chestType = new SceneObjectType("Container");
			// languageInfo[0] is the entry for the first language, the only one this project uses.
			chestType.languageInfo[0].shortName = "Box";
			types.data = new SceneObjectType[] { new SceneObjectType("Default Type"), chestType };
			SceneObjectsSettings objects = new SceneObjectsSettings(null);
			SceneObject chest = new SceneObject("Old Chest");
			chest.typeID = 1;
			chest.languageInfo[0].description = "Holds gold";
			objects.data = new SceneObject[] { new SceneObject("Default Object"), chest };
			InputKeysSettings keys = new InputKeysSettings(null);
			keys.data = new InputKey[] { new InputKey("Pause", KeyCode.Escape, KeyCode.None), new InputKey("Open", KeyCode.E, KeyCode.None) };
			// The second Boot carries the project with the scene object, type and input key
			// settings that the codes read.
			TestHost.Boot(TestHost.Project(types, objects, keys), TestHost.Schematic(Log("<sceneobject.name=1> (<sceneobject.type=1>, " +
				"<sceneobjecttype.shortname=1>): <sceneobject.desc=1>. Press <inputkey.name=1>. <date.utc=yyyy>")));

			// The date code formats the current UTC time with "yyyy", so the expected text is
			// built from the current UTC year.
			Assert.True(Logged("Old Chest (Container, Box): Holds gold. Press Open. " + System.DateTime.UtcNow.Year));
		}

		/// <summary>
		/// Sets the game time to 3725 seconds, which the &lt;time&gt; code shows as 1:02:05 (3600 +
		/// 2 * 60 + 5). After a 1.1 second wait the time is at least 3726, so the check passes to
		/// 'later 1:02:06' and 'too early' is never logged.
		/// </summary>
		[Fact]
		public void SetGameTimeNodeSetsTheTimeTheGameCountsOnFrom()
		{
			SetGameTimeNode set = new SetGameTimeNode();
			set.value = new SchematicFloat(3725);
			set.next = 1;
			WaitNode wait = Wait(1.1f);
			// The check node is index 3 and sits right after this wait at index 2.
			wait.next = 3;
			CheckGameTimeNode check = new CheckGameTimeNode();
			check.check.type = ValueCheckType.IsGreaterEqual;
			// 3725 + 1.1 is at least 3726, so the greater-or-equal check passes only after the
			// wait.
			check.check.value = new SchematicFloat(3726);
			check.next = 4;
			check.nextFail = 5;
			TestHost.Boot(null, TestHost.Linked(set, Log("<time>", 2), wait, check, Log("later <time>"), Log("too early")));

			// Logged at boot, before the wait, so the time still shows the value that was set.
			Assert.True(Logged("1:02:05"));
			Assert.True(TestHost.RunMachines(120));
			Assert.True(Logged("later 1:02:06"));
			Assert.False(Logged("too early"));
		}

		/// <summary>
		/// A timer counting up from 0 that may end at 'end', depending on the end type.
		/// </summary>
		private static StartTimerNode CountUp(string key, TimerEndType endType, float end)
		{
			StartTimerNode timer = new StartTimerNode();
			timer.type = TimerType.CountUp;
			timer.variable.key = new SchematicString(key);
			timer.setStartTime = true;
			timer.startTime = new SchematicFloat(0);
			timer.endType = endType;
			timer.endTime = new SchematicFloat(end);
			return timer;
		}

		/// <summary>
		/// Three timers start in the same frame, and 'short' ends at 0.1 during the twenty steps.
		/// Both timers without an end must read the same value, so the frame where 'short' ends
		/// must not skip or delay the update of 'after'.
		/// </summary>
		[Fact]
		public void ATimerEndingInATickDoesNotHoldBackTheTimerAfterIt()
		{
			// 'before' and 'after' count without end, 'short' ends at 0.1 between them
			TestHost.Boot(null, TestHost.Schematic(CountUp("before", TimerEndType.None, 0),
				CountUp("short", TimerEndType.Fixed, 0.1f), CountUp("after", TimerEndType.None, 0)));
			TestHost.Step(20);

			Assert.False(Maki.Game.Variables.IsTimerRunning("short"));
			Assert.Equal(Maki.Game.Variables.GetFloat("before"), Maki.Game.Variables.GetFloat("after"));
		}

		[Fact]
		public void ChangedFloatTakesTheArcSineItsMathFunctionAsksFor()
		{
			SchematicChangeVariable angle = Change(ListVariableOrigin.Global, "angle", VariableType.Float, FloatOperator.Set, 1);
			// The math function applies to the value 1 before it is set, so 'angle' gets the arc
			// sine of 1, which is π/2.
			angle.variable.floatValue.mathType = FloatMathType.Asin;
			ChangeVariablesNode change = new ChangeVariablesNode();
			change.change.variable = new SchematicChangeVariable[] { angle };
			TestHost.Boot(null, TestHost.Schematic(change));

			// Precision 5 compares to five decimal places.
			Assert.Equal(Mathf.PI / 2, Maki.Game.Variables.GetFloat("angle"), 5);
		}

		// An object variables component of the object ID 'barrel' starting with the int 'hp' = 3.
		private static ObjectVariablesComponent Barrel(string name, bool alwaysInitialize)
		{
			// Inactive so the object ID, the initialize flag and the initial 'hp' are all in place
			// before the component starts.
			GameObject gameObject = new GameObject(name);
			gameObject.SetActive(false);
			ObjectVariablesComponent variables = gameObject.AddComponent<ObjectVariablesComponent>();
			variables.objectID = "barrel";
			variables.alwaysInitialize = alwaysInitialize;
			SimpleChangeVariable hp = new SimpleChangeVariable();
			hp.key = new StringValue("hp");
			hp.type = VariableType.Int;
			hp.floatValue = new FloatValue(3);
			// 'hp' starts at 3, but only where initial values are applied for the object ID.
			variables.initialVariables.variable = new SimpleChangeVariable[] { hp };
			gameObject.SetActive(true);
			return variables;
		}

		/// <summary>
		/// Object ID variables are shared by every component with that ID. The first barrel's
		/// machine takes 'hp' from 3 to 2. A second barrel sees 2 because initial values are not
		/// applied again. A third barrel with alwaysInitialize sets 3 again, and the first barrel
		/// reads that same 3.
		/// </summary>
		[Fact]
		public void ObjectIDVariablesGetTheirInitialValuesOnceUnlessAlwaysInitialized()
		{
			TestHost.Boot(null);
			// a machine on the first barrel takes 1 from its 'hp'
			ObjectVariablesComponent first = Barrel("Barrel", false);
			AutoMachineComponent machine = first.gameObject.AddComponent<AutoMachineComponent>();
			machine.assetSetting.schematicAsset = TestHost.Schematic(new ChangeVariablesNode
			{
				change = { variable = new SchematicChangeVariable[] { Change(ListVariableOrigin.Object, "hp", VariableType.Int, FloatOperator.Sub, 1) } }
			});
			machine.startSetting.isStart = true;
			TestHost.Step(2);
			// The value is read through the object ID, not through the component, so it is the
			// shared store that changed.
			Assert.Equal(2, Maki.Game.GetObjectVariables("barrel").GetInt("hp"));

			Assert.Equal(2, Barrel("Second Barrel", false).Handler.GetInt("hp"));
			Assert.Equal(3, Barrel("Third Barrel", true).Handler.GetInt("hp"));
			// The first barrel reads 3 after the third barrel's initialization, which shows that
			// all three share one set of variables.
			Assert.Equal(3, first.Handler.GetInt("hp"));
		}

		// A change of the global variable 'key' of the given type.
		private static SchematicChangeVariable Global(string key, VariableType type)
		{
			// Origin and operators stay at their defaults, which the tests use for plain global
			// values.
			SchematicChangeVariable change = new SchematicChangeVariable();
			change.variable.variable.key = new SchematicString(key);
			change.variable.type = type;
			return change;
		}

		/// <summary>
		/// Packs the entries into one change node so they run in list order.
		/// </summary>
		private static ChangeVariablesNode Changes(List<SchematicChangeVariable> changes)
		{
			ChangeVariablesNode node = new ChangeVariablesNode();
			node.change.variable = changes.ToArray();
			return node;
		}

		/// <summary>
		/// Each operator first sets 7.5 and 7 and then applies the operator with 2. Int results are
		/// truncated: 7 / 2 gives 3, 7 % 2 gives 1, and the logarithm to base 2 of 7, about 2.81,
		/// gives 2. PowerOf gives 7.5² = 56.25 and 7² = 49. Dividing by 0 leaves both values
		/// unchanged.
		/// </summary>
		[Fact]
		public void FloatOperatorsOfAChangeDoTheirMathOnFloatsAndInts()
		{
			// each operator changes 7.5 (float) and 7 (int) by 2; dividing by 0 keeps the value
			FloatOperator[] ops = { FloatOperator.Add, FloatOperator.Sub, FloatOperator.Multiply, FloatOperator.Divide,
				FloatOperator.Modulo, FloatOperator.PowerOf, FloatOperator.Log, FloatOperator.Set };
			float[] floats = { 9.5f, 5.5f, 15, 3.75f, 1.5f, 56.25f, (float)System.Math.Log(7.5, 2), 2 };
			int[] ints = { 9, 5, 14, 3, 1, 49, 2, 2 };
			List<SchematicChangeVariable> changes = new List<SchematicChangeVariable>();
			for(int i = 0; i < ops.Length; i++)
			{
				// The key contains the operator's enum name, such as "f Add", so every operator
				// writes its own variable.
				changes.Add(Change(ListVariableOrigin.Global, "f " + ops[i], VariableType.Float, FloatOperator.Set, 7.5f));
				changes.Add(Change(ListVariableOrigin.Global, "f " + ops[i], VariableType.Float, ops[i], 2));
				changes.Add(Change(ListVariableOrigin.Global, "i " + ops[i], VariableType.Int, FloatOperator.Set, 7));
				changes.Add(Change(ListVariableOrigin.Global, "i " + ops[i], VariableType.Int, ops[i], 2));
			}
			changes.Add(Change(ListVariableOrigin.Global, "f zero", VariableType.Float, FloatOperator.Set, 7.5f));
			changes.Add(Change(ListVariableOrigin.Global, "f zero", VariableType.Float, FloatOperator.Divide, 0));
			changes.Add(Change(ListVariableOrigin.Global, "i zero", VariableType.Int, FloatOperator.Set, 7));
			changes.Add(Change(ListVariableOrigin.Global, "i zero", VariableType.Int, FloatOperator.Divide, 0));
			TestHost.Boot(null, TestHost.Schematic(Changes(changes)));

			for(int i = 0; i < ops.Length; i++)
			{
				// Floats are compared to four decimal places because of the logarithm result.
				Assert.Equal(floats[i], Maki.Game.Variables.GetFloat("f " + ops[i]), 4);
				Assert.Equal(ints[i], Maki.Game.Variables.GetInt("i " + ops[i]));
			}
			// After the division by 0, the value set just before it is still there.
			Assert.Equal(7.5f, Maki.Game.Variables.GetFloat("f zero"));
			Assert.Equal(7, Maki.Game.Variables.GetInt("i zero"));
		}

		[Fact]
		public void MathFunctionsOfAFloatValueMatchThePlainMath()
		{
			// (Asin has its own test above)
			(FloatMathType type, float value, double expected)[] cases =
			{
				(FloatMathType.None, 2.5f, 2.5),
				(FloatMathType.Abs, -2.5f, 2.5),
				(FloatMathType.Acos, 0.3f, System.Math.Acos(0.3)),
				(FloatMathType.Atan, 0.3f, System.Math.Atan(0.3)),
				(FloatMathType.Ceil, 2.3f, 3),
				(FloatMathType.Clamp01, 1.7f, 1),
				(FloatMathType.Clamp01, -0.5f, 0),
				(FloatMathType.ClosestPowerOf2, 5, 4),
				(FloatMathType.ClosestPowerOf2, 7, 8),
				(FloatMathType.Cos, 0.3f, System.Math.Cos(0.3)),
				(FloatMathType.Exp, 1.5f, System.Math.Exp(1.5)),
				(FloatMathType.Floor, -2.3f, -3),
				(FloatMathType.GammaToLinearSpace, 0.5f, System.Math.Pow(0.555 / 1.055, 2.4)),
				(FloatMathType.LinearToGammaSpace, 0.2f, 1.055 * System.Math.Pow(0.2, 1 / 2.4) - 0.055),
				(FloatMathType.Log10, 1000, 3),
				(FloatMathType.Negate, 4, -4),
				(FloatMathType.NextPowerOf2, 5, 8),
				(FloatMathType.Round, 2.5f, 2),
				(FloatMathType.Round, 2.6f, 3),
				(FloatMathType.Sign, -3, -1),
				(FloatMathType.Sign, 0, 1),
				(FloatMathType.Sin, 0.3f, System.Math.Sin(0.3)),
				(FloatMathType.Sqrt, 16, 4),
				(FloatMathType.Sum, 5, 15),
				(FloatMathType.Tan, 0.3f, System.Math.Tan(0.3)),
				(FloatMathType.MinusOne, 4, 3),
				(FloatMathType.PlusOne, 4, 5),
				(FloatMathType.Direction360, 480, 120),
				(FloatMathType.Direction360, -100, 260),
				(FloatMathType.Direction4, 180, 2),
				(FloatMathType.Direction4, 350, 0),
				(FloatMathType.Direction8, 180, 4),
				(FloatMathType.Direction8, 100, 2),
			};
			// Each case sets its own global "math i" to the case value with the case's math
			// function applied. Worked examples: Round of 2.5 gives the even 2, Sign of 0 gives 1,
			// Sum of 5 gives 1 + 2 + 3 + 4 + 5 = 15, Direction360 wraps -100 to 260, Direction4 of
			// 350 rounds to the quarter 0, and Direction8 of 100 gives 2, since 100 / 45 is about
			// 2.2.
			List<SchematicChangeVariable> changes = new List<SchematicChangeVariable>();
			for(int i = 0; i < cases.Length; i++)
			{
				SchematicChangeVariable change = Change(ListVariableOrigin.Global, "math " + i, VariableType.Float, FloatOperator.Set, cases[i].value);
				change.variable.floatValue.mathType = cases[i].type;
				changes.Add(change);
			}
			TestHost.Boot(null, TestHost.Schematic(Changes(changes)));

			for(int i = 0; i < cases.Length; i++)
			{
				// The failure message names the function, the input and the actual result.
				Assert.True(System.Math.Abs(cases[i].expected - Maki.Game.Variables.GetFloat("math " + i)) < 1e-5,
					cases[i].type + " of " + cases[i].value + ": " + Maki.Game.Variables.GetFloat("math " + i));
			}
		}

		/// <summary>
		/// value2 is read only by the two range types, which use value and value2 as their bounds.
		/// </summary>
		private static CheckValueNode CheckValue(float value, ValueCheckType type, float checkFor, float checkFor2)
		{
			CheckValueNode node = new CheckValueNode();
			node.value = new SchematicFloat(value);
			node.check.type = type;
			node.check.value = new SchematicFloat(checkFor);
			node.check.value2 = new SchematicFloat(checkFor2);
			return node;
		}

		/// <summary>
		/// A chain of check nodes, each branching to a pass log and a fail log. The first change
		/// node sets up the variables: 'hp' 3, no 'none', 'name' "knight", 'pos' (1, 2, 3) and the
		/// list 'marks' [2, 9]. Each case's two logs then lead on to the next case.
		/// </summary>
		[Fact]
		public void ValueChecksPassAndFailAsTheirComparisonSays()
		{
			// a check value node per case, each logging '<case> pass' or '<case> fail'; then variable
			// checks: 'hp' 3 equals 3.7 cut to an int, a missing variable must exist unless 'exists'
			// is off, 'is valid' off turns the check around; 'name' is 'knight'
			(BaseSchematicCheckNode node, bool pass)[] cases =
			{
				(CheckValue(3, ValueCheckType.IsEqual, 3, 0), true),
				(CheckValue(3, ValueCheckType.IsEqual, 4, 0), false),
				(CheckValue(3, ValueCheckType.NotEqual, 4, 0), true),
				(CheckValue(3, ValueCheckType.NotEqual, 3, 0), false),
				(CheckValue(2, ValueCheckType.IsLess, 3, 0), true),
				(CheckValue(3, ValueCheckType.IsLess, 3, 0), false),
				(CheckValue(3, ValueCheckType.IsLessEqual, 3, 0), true),
				(CheckValue(4, ValueCheckType.IsLessEqual, 3, 0), false),
				(CheckValue(4, ValueCheckType.IsGreater, 3, 0), true),
				(CheckValue(3, ValueCheckType.IsGreater, 3, 0), false),
				(CheckValue(3, ValueCheckType.IsGreaterEqual, 3, 0), true),
				(CheckValue(2, ValueCheckType.IsGreaterEqual, 3, 0), false),
				(CheckValue(3, ValueCheckType.RangeInclusive, 3, 5), true),
				(CheckValue(6, ValueCheckType.RangeInclusive, 3, 5), false),
				(CheckValue(4, ValueCheckType.RangeExclusive, 3, 5), true),
				(CheckValue(3, ValueCheckType.RangeExclusive, 3, 5), false),
				(CheckValue(1.0000001f, ValueCheckType.Approximately, 1, 0), true),
				(CheckValue(1.01f, ValueCheckType.Approximately, 1, 0), false),
				(CheckValue(1.01f, ValueCheckType.NotApproximately, 1, 0), true),
				(CheckValue(1.0000001f, ValueCheckType.NotApproximately, 1, 0), false),
				(IntCheck("hp", 3.7f, true, true), true),
				(IntCheck("none", 0, true, true), false),
				(IntCheck("none", 0, false, true), true),
				(IntCheck("hp", 3, true, false), false),
				(StringCheck(StringValueCheck.IsEqual, "knight"), true),
				(StringCheck(StringValueCheck.StartsWith, "kni"), true),
				(StringCheck(StringValueCheck.EndsWith, "ght"), true),
				(StringCheck(StringValueCheck.Contains, "nig"), true),
				(StringCheck(StringValueCheck.Contains, "mage"), false),
				// 'pos' (1, 2, 3) is 4 from (1, 2, 7), its z above 2.5; 'marks' [2, 9] holds 9 at 1 and last
				(VectorCheck(VariableType.Vector3, ValueCheckType.IsEqual, 4), true),
				(VectorCheck(VariableType.Vector3, ValueCheckType.IsLess, 3), false),
				(VectorCheck(VariableType.AxisVector3, ValueCheckType.IsGreater, 2.5f), true),
				(ListCheck(VariableListGetType.Index, 1, 9), true),
				(ListCheck(VariableListGetType.Last, 0, 2), false),
			};
			List<BaseSchematicNode> nodes = new List<BaseSchematicNode>();
			// Removing 'none' makes sure that the missing variable cases see no value.
			SchematicChangeVariable none = Global("none", VariableType.Int);
			none.variable.remove = true;
			SchematicChangeVariable name = Global("name", VariableType.String);
			name.variable.stringValue = new SchematicString("knight");
			SchematicChangeVariable pos = Global("pos", VariableType.Vector3);
			pos.variable.vector3Value = new SchematicVector3(new Vector3(1, 2, 3));
			// The list is removed before 2 and 9 are appended, so 'marks' is exactly [2, 9].
			SchematicChangeVariable noMarks = Change(ListVariableOrigin.GlobalList, "marks", VariableType.Int, FloatOperator.Set, 0);
			noMarks.variable.remove = true;
			nodes.Add(Changes(new List<SchematicChangeVariable> { Change(ListVariableOrigin.Global, "hp", VariableType.Int, FloatOperator.Set, 3), none, name, pos, noMarks,
				Change(ListVariableOrigin.GlobalList, "marks", VariableType.Int, FloatOperator.Set, 2), Change(ListVariableOrigin.GlobalList, "marks", VariableType.Int, FloatOperator.Set, 9) }));
			nodes[0].next = 1;
			for(int i = 0; i < cases.Length; i++)
			{
				// Worked example for i = 0: nodes.Count is 1, so the check is node 1, the logs are
				// nodes 2 and 3, and both continue at node 4, the next case's check. The last case
				// ends with -1.
				int after = i + 1 < cases.Length ? nodes.Count + 3 : -1;
				cases[i].node.next = nodes.Count + 1;
				cases[i].node.nextFail = nodes.Count + 2;
				nodes.Add(cases[i].node);
				nodes.Add(Log(i + " pass", after));
				nodes.Add(Log(i + " fail", after));
			}
			TestHost.Boot(null, TestHost.Linked(nodes.ToArray()));

			for(int i = 0; i < cases.Length; i++)
			{
				// Each case asserts only its expected log; the message names the failing case.
				Assert.True(Logged(i + (cases[i].pass ? " pass" : " fail")), "case " + i);
			}
		}

		/// <summary>
		/// exists requires the variable to be present, and isValid false inverts the result of the
		/// check, as the cases above show.
		/// </summary>
		private static CheckVariablesNode IntCheck(string key, float value, bool exists, bool isValid)
		{
			SchematicCheckVariable check = Check(ListVariableOrigin.Global, key, VariableType.Int, value);
			check.checkVariable.exists = exists;
			check.checkVariable.isValid = isValid;
			return Checks(check);
		}

		/// <summary>
		/// Wraps a single check entry in a check node.
		/// </summary>
		private static CheckVariablesNode Checks(SchematicCheckVariable check)
		{
			CheckVariablesNode node = new CheckVariablesNode();
			node.condition.variable = new SchematicCheckVariable[] { check };
			return node;
		}

		/// <summary>
		/// Checks the global 'name' against a string using the given string comparison.
		/// </summary>
		private static CheckVariablesNode StringCheck(StringValueCheck type, string value)
		{
			SchematicCheckVariable check = Check(ListVariableOrigin.Global, "name", VariableType.String, 0);
			check.checkVariable.stringCheck = type;
			check.checkVariable.stringValue = new SchematicString(value);
			return Checks(check);
		}

		/// <summary>
		/// For Vector3 the check value is compared with the distance from 'pos' to (1, 2, 7), which
		/// is 4. For AxisVector3 it is compared with the Z axis of 'pos', which is 3.
		/// </summary>
		private static CheckVariablesNode VectorCheck(VariableType type, ValueCheckType checkType, float value)
		{
			SchematicCheckVariable check = Check(ListVariableOrigin.Global, "pos", type, value);
			check.checkVariable.check.type = checkType;
			check.checkVariable.vector3Value = new SchematicVector3(new Vector3(1, 2, 7));
			check.checkVariable.axisType = AxisType.Z;
			return Checks(check);
		}

		/// <summary>
		/// Reads one element of the global list 'marks': by index for Index, or the final element
		/// for Last, where the index is not needed.
		/// </summary>
		private static CheckVariablesNode ListCheck(VariableListGetType get, int index, float value)
		{
			SchematicCheckVariable check = Check(ListVariableOrigin.GlobalList, "marks", VariableType.Int, value);
			check.checkVariable.variable.listOrigin = get;
			check.checkVariable.variable.listIndex = new SchematicFloat(index);
			return Checks(check);
		}

		/// <summary>
		/// Runs string operators on 'text', Vector3 operators on (1, 2, 3), a normalization, an
		/// axis change and a bool set, all in one change node.
		/// </summary>
		[Fact]
		public void StringVector3AndBoolChangesUseTheirOperators()
		{
			List<SchematicChangeVariable> changes = new List<SchematicChangeVariable>();
			// '[a---ba]', the first 'a' replaced by 'o', every '--' by '-' until none is left
			(StringOperator op, string value, string value2)[] texts =
			{
				(StringOperator.Set, "a---b", ""),
				(StringOperator.AppendFront, "[", ""),
				(StringOperator.AppendBack, "a]", ""),
				(StringOperator.Replace, "a", "o"),
				(StringOperator.ReplaceAll, "--", "-"),
			};
			// The string is traced as "a---b", "[a---b", "[a---ba]", then "[o---ba]". A single
			// replace pass of "--" with "-" would give "[o--ba]", so the expected "[o-ba]" needs
			// the replacement repeated until no "--" is left.
			foreach((StringOperator op, string value, string value2) text in texts)
			{
				SchematicChangeVariable change = Global("text", VariableType.String);
				change.variable.stringOperator = text.op;
				change.variable.stringValue = new SchematicString(text.value);
				change.variable.stringValue2 = new SchematicString(text.value2);
				changes.Add(change);
			}
			// each Vector3 operator on (1, 2, 3)
			(Vector3Operator op, Vector3 value, Vector3 expected)[] vectors =
			{
				(Vector3Operator.Add, new Vector3(2, 0, 1), new Vector3(3, 2, 4)),
				(Vector3Operator.Sub, new Vector3(2, 0, 1), new Vector3(-1, 2, 2)),
				(Vector3Operator.Set, new Vector3(2, 0, 1), new Vector3(2, 0, 1)),
				(Vector3Operator.Cross, new Vector3(2, 0, 1), new Vector3(2, 5, -4)),
				(Vector3Operator.Min, new Vector3(2, 0, 1), new Vector3(1, 0, 1)),
				(Vector3Operator.Max, new Vector3(2, 0, 1), new Vector3(2, 2, 3)),
				(Vector3Operator.Scale, new Vector3(2, 0, 1), new Vector3(2, 0, 3)),
				(Vector3Operator.Project, new Vector3(0, 0, 2), new Vector3(0, 0, 3)),
				(Vector3Operator.Reflect, new Vector3(0, 0, 1), new Vector3(1, 2, -3)),
			};
			// Each vector gets its own key, set to (1, 2, 3) right before its operator. Cross with
			// (2, 0, 1) gives (2·1 − 3·0, 3·2 − 1·1, 1·0 − 2·2) = (2, 5, −4). Reflect about (0, 0,
			// 1) flips z to give (1, 2, −3).
			for(int i = 0; i < vectors.Length; i++)
			{
				SchematicChangeVariable set = Global("v " + i, VariableType.Vector3);
				set.variable.vector3Value = new SchematicVector3(new Vector3(1, 2, 3));
				SchematicChangeVariable change = Global("v " + i, VariableType.Vector3);
				change.variable.vector3Operator = vectors[i].op;
				change.variable.vector3Value = new SchematicVector3(vectors[i].value);
				changes.Add(set);
				changes.Add(change);
			}
			// (3, 0, 4) normalized; the y axis of (1, 2, 3) times 4; the bool 'flag' true
			SchematicChangeVariable normalized = Global("unit", VariableType.Vector3);
			normalized.variable.vector3Value = new SchematicVector3(new Vector3(3, 0, 4));
			normalized.variable.normalize = true;
			// Multiplies only the y of 'v 0', which the Add entry has made (3, 2, 4), so it
			// becomes (3, 8, 4).
			SchematicChangeVariable axis = Change(ListVariableOrigin.Global, "v 0", VariableType.AxisVector3, FloatOperator.Multiply, 4);
			axis.variable.axisType = AxisType.Y;
			SchematicChangeVariable flag = Global("flag", VariableType.Bool);
			// A new SchematicBool, whose value-type setting is cast and set to true below.
			flag.variable.boolValue = new SchematicBool();
			((SchematicBool_ValueType)flag.variable.boolValue.settings).value = true;
			SchematicChangeVariable noFlag = Global("flag", VariableType.Bool);
			noFlag.variable.remove = true;
			changes.Add(normalized);
			changes.Add(axis);
			// 'flag' is removed before it is set, so the true read afterwards comes from this
			// change.
			changes.Add(noFlag);
			changes.Add(flag);
			TestHost.Boot(null, TestHost.Schematic(Changes(changes)));

			Assert.Equal("[o-ba]", Maki.Game.Variables.GetString("text"));
			// Starts at 1 because 'v 0' is changed again by the axis entry and checked on its own.
			for(int i = 1; i < vectors.Length; i++)
			{
				Assert.True(Vector3.Distance(vectors[i].expected, Maki.Game.Variables.GetVector3("v " + i)) < 1e-5f, vectors[i].op.ToString());
			}
			Assert.Equal(new Vector3(3, 8, 4), Maki.Game.Variables.GetVector3("v 0"));
			// (3, 0, 4) has length 5, so normalizing gives (0.6, 0, 0.8).
			Assert.True(Vector3.Distance(new Vector3(0.6f, 0, 0.8f), Maki.Game.Variables.GetVector3("unit")) < 1e-5f);
			Assert.True(Maki.Game.Variables.GetBool("flag"));
		}

		// A change of the global int list 'slots' (by the list change and index), or its removal.
		private static SchematicChangeVariable Slot(VariableListChangeType listChange, int index, FloatOperator op, float value, bool remove = false)
		{
			// removeType Int tells a removal which list type to remove under the key.
			SchematicChangeVariable change = Change(ListVariableOrigin.GlobalList, "slots", VariableType.Int, op, value);
			change.variable.variable.listChange = listChange;
			change.variable.variable.listIndex = new SchematicFloat(index);
			change.variable.remove = remove;
			change.variable.removeType = VariableRemoveType.Int;
			return change;
		}

		/// <summary>
		/// The list 'slots' is removed, then filled: Add 5 and 7 gives [5, 7], Insert 6 at 1 gives
		/// [5, 6, 7], Set index 0 to 4 and add 10 at index 1 gives [4, 16, 7]. Setting index 5 pads
		/// the list with zeros to [4, 16, 7, 0, 0, 9], and Last minus 1 makes the end 8.
		/// </summary>
		[Fact]
		public void ListChangesAddInsertSetRemoveByIndexOrTheWholeListAndClear()
		{
			List<SchematicChangeVariable> changes = new List<SchematicChangeVariable>
			{
				Slot(VariableListChangeType.Add, 0, FloatOperator.Set, 5, true),
				Slot(VariableListChangeType.Add, 0, FloatOperator.Set, 5),
				Slot(VariableListChangeType.Add, 0, FloatOperator.Set, 7),
				Slot(VariableListChangeType.Insert, 1, FloatOperator.Set, 6),
				Slot(VariableListChangeType.Set, 0, FloatOperator.Set, 4),
				Slot(VariableListChangeType.Set, 1, FloatOperator.Add, 10),
				Slot(VariableListChangeType.Set, 5, FloatOperator.Set, 9),
				Slot(VariableListChangeType.Last, 0, FloatOperator.Sub, 1),
			};
			// The wait between fill and remove lets the first assert see the list before anything
			// is removed.
			ChangeVariablesNode fill = Changes(changes);
			// [4, 16, 7, 0, 0, 8], then remove index 1 and the last
			ChangeVariablesNode remove = Changes(new List<SchematicChangeVariable>
			{
				Slot(VariableListChangeType.Insert, 1, FloatOperator.Set, 0, true),
				Slot(VariableListChangeType.Last, 0, FloatOperator.Set, 0, true),
			});
			// the list 'gone' removed whole
			SchematicChangeVariable add = Change(ListVariableOrigin.GlobalList, "gone", VariableType.Int, FloatOperator.Set, 1);
			SchematicChangeVariable removeAll = Change(ListVariableOrigin.GlobalList, "gone", VariableType.Int, FloatOperator.Set, 0);
			// A list entry with remove set removes the whole list 'gone' right after it was
			// created.
			removeAll.variable.remove = true;
			// the object ID 'shelf' gets the list 'books' [1], then its variables are cleared
			SchematicChangeVariable book = Change(ListVariableOrigin.ObjectIDList, "books", VariableType.Int, FloatOperator.Set, 1);
			// An object ID list is stored under the object ID 'shelf', which needs no game object,
			// and the clear below empties it.
			book.variable.variable.objectID = "shelf";
			ChangeVariablesNode gone = Changes(new List<SchematicChangeVariable> { add, removeAll, book });
			ClearVariablesNode clear = new ClearVariablesNode();
			clear.variable.origin = VariableOrigin.ObjectID;
			clear.variable.objectID = "shelf";
			TestHost.Boot(null, TestHost.Schematic(fill, Wait(0.05f), remove, gone, clear));

			Assert.Equal(new List<int> { 4, 16, 7, 0, 0, 8 }, Maki.Game.Variables.Lists.GetInt("slots"));
			TestHost.Step(10);
			Assert.Equal(new List<int> { 4, 7, 0, 0 }, Maki.Game.Variables.Lists.GetInt("slots"));
			Assert.False(Maki.Game.Variables.Lists.KeyExistsInt("gone"));
			Assert.False(Maki.Game.GetObjectVariables("shelf").Lists.KeyExistsInt("books"));
		}

		// A console node writing the text with the variables of the origin (selected data 'picked').
		private static UnityConsoleNode LogFrom(VariableOrigin origin, string text)
		{
			// Sets every origin's source (object ID 'chest', selected data 'picked' and the
			// machine object), so only the origin decides where the text codes read from.
			UnityConsoleNode node = Log(text);
			node.variable.origin = origin;
			node.variable.objectID = "chest";
			node.variable.selectedData = new SchematicSelectedData();
			node.variable.selectedData.key = new SchematicString("picked");
			node.variable.fromObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			return node;
		}

		/// <summary>
		/// The same key 'gold' holds a different value for each origin. Local, global and object ID
		/// read 7, 3 and 9. The selected data holds the chest's object ID variables, so it also
		/// reads 9. The machine on the chest sets its own object 'gold' to 5 and reads that back.
		/// </summary>
		[Fact]
		public void ConsoleTextCodesReadTheVariablesOfTheNodesOrigin()
		{
			// 'gold' is 7 local, 3 global, 9 in the object ID 'chest', whose variables are then picked
			SchematicChangeVariable chest = Change(ListVariableOrigin.ObjectID, "gold", VariableType.Int, FloatOperator.Set, 9);
			chest.variable.variable.objectID = "chest";
			ChangeVariablesNode change = Changes(new List<SchematicChangeVariable> { Change(ListVariableOrigin.Local, "gold", VariableType.Int, FloatOperator.Set, 7),
				Change(ListVariableOrigin.Global, "gold", VariableType.Int, FloatOperator.Set, 3), chest });
			SelectVariableHandlersNode select = new SelectVariableHandlersNode();
			select.dataChange.selectedData.key = new SchematicString("picked");
			select.variable.origin = VariableOrigin.ObjectID;
			select.variable.objectID = "chest";
			// The select node runs before the logs, so the SelectedData log finds the chest's
			// variables.
			TestHost.Boot(null, TestHost.Schematic(change, select, LogFrom(VariableOrigin.Local, "local <var.int=gold>"),
				LogFrom(VariableOrigin.Global, "global <var.int=gold>"), LogFrom(VariableOrigin.ObjectID, "chest <var.int=gold>"),
				LogFrom(VariableOrigin.SelectedData, "picked <var.int=gold>"), LogFrom(VariableOrigin.Object, "starter <var.int=gold>")));
			// a machine object holding object variables: 'gold' 5
			Machine("Chest", TestHost.Schematic(Changes(new List<SchematicChangeVariable> { Change(ListVariableOrigin.Object, "gold", VariableType.Int, FloatOperator.Set, 5) }),
				LogFrom(VariableOrigin.Object, "object <var.int=gold>")));
			// Two frames let the machine on the chest start and run its schematic.
			TestHost.Step(2);

			// the game starter has no object variables: the codes read an empty handler
			Assert.True(Logged("starter 0"));
			// The machine's object variables are its own local ones, separate from the object ID
			// 'chest' holding 9.
			Assert.True(Logged("object 5"));
			Assert.True(Logged("local 7"));
			Assert.True(Logged("global 3"));
			Assert.True(Logged("chest 9"));
			Assert.True(Logged("picked 9"));
		}

		/// <summary>
		/// Every variable code type, adjacent codes and a code inside a variable's value. 'who'
		/// gives "4 coins" because the code in its value is resolved, and two adjacent int codes
		/// give "44". ifloat cuts -2.75 toward zero to -2, and the "#0.0" format rounds it to -2.8.
		/// The second log reads only missing keys and gets each type's default.
		/// </summary>
		[Fact]
		public void EachVariableCodeWritesItsTypeAdjacentAndNestedCodesFillAndMissingOnesGiveDefaults()
		{
			// 'who' holds a code of its own; 'time' 2.5, 'neg' -2.75, 'pos' (1, 2.5, -3), 'open' true
			SchematicChangeVariable who = Global("who", VariableType.String);
			who.variable.stringValue = new SchematicString("<var.int=gold> coins");
			SchematicChangeVariable pos = Global("pos", VariableType.Vector3);
			pos.variable.vector3Value = new SchematicVector3(new Vector3(1, 2.5f, -3));
			SchematicChangeVariable open = Global("open", VariableType.Bool);
			open.variable.boolValue = new SchematicBool();
			((SchematicBool_ValueType)open.variable.boolValue.settings).value = true;
			SchematicChangeVariable none = Global("none", VariableType.String);
			// 'none' is removed so that every code in the second log reads a missing variable.
			none.variable.remove = true;
			ChangeVariablesNode change = Changes(new List<SchematicChangeVariable> { who, pos, open, none,
				Change(ListVariableOrigin.Global, "gold", VariableType.Int, FloatOperator.Set, 4),
				Change(ListVariableOrigin.Global, "time", VariableType.Float, FloatOperator.Set, 2.5f),
				Change(ListVariableOrigin.Global, "neg", VariableType.Float, FloatOperator.Set, -2.75f) });
			SetGameTimeNode time = new SetGameTimeNode();
			// 3725 seconds show as 1:02:05 in the <time> code at the end of the first log.
			time.value = new SchematicFloat(3725);
			TestHost.Boot(null, TestHost.Schematic(change, time,
				Log("<var.string=who>|<var.int=gold><var.int=gold>|<var.float=time>|<var.ifloat=neg>|<var.cfloat=neg#0.0>|" +
					"<var.vector3=pos>|<var.vector3x=pos>,<var.vector3y=pos>,<var.vector3z=pos>|<var.bool=open>|<time>"),
				Log("[<var.string=none>|<var.int=none>|<var.float=none>|<var.bool=none>|<var.vector3=none>]")));

			// The whole Vector3 shows with one decimal per axis, while a single axis shows as a
			// plain number such as 2.5 or -3.
			Assert.True(Logged("4 coins|44|2.5|-2|-2.8|(1.0, 2.5, -3.0)|1,2.5,-3|True|1:02:05"));
			// Missing values give an empty string, 0, False and the zero vector.
			Assert.True(Logged("[|0|0|False|(0.0, 0.0, 0.0)]"));
		}

		[Fact]
		public void CodesInOtherCaseOrUnclosedStayAndANonNumberIndexWarns()
		{
			// An upper-case code, a language code with a non-number index and an unclosed code,
			// all in one log.
			TestHost.Boot(null, TestHost.Schematic(Changes(new List<SchematicChangeVariable> { Change(ListVariableOrigin.Global, "gold", VariableType.Int, FloatOperator.Set, 4) }),
				Log("<VAR.INT=gold> <language.name=first> <var.int=gold")));

			// None of the three codes is replaced, so the logged text is the original text.
			Assert.True(Logged("<VAR.INT=gold> <language.name=first> <var.int=gold"));
			// The non-number index also produces a warning naming the code up to its '='.
			Assert.True(Logged("Wrong use of text code: <language.name="));
		}
}
}
