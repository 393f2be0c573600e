/*
 * Tests the schematic engine and formula values. Each test builds nodes in code or as raw XML
 * data, wraps them in a MakinomSchematicAsset, boots the engine through TestHost and steps frames.
 * It then checks what the run left behind: logged console texts, variable values, object names and
 * tags, and how many machines are still running. Node links are indices into the schematic's node
 * array: next is the success link, nextFail the failed one, and -1 ends the flow. The "Engine"
 * collection keeps these tests from running in parallel with other tests in that collection, and
 * every test starts from a reset EngineHost.
 */
using System.Collections.Generic;
using Makinom;
using Makinom.Behaviours;
using Makinom.Formulas;
using SelectVariableHandlersNode = Makinom.Formulas.Nodes.SelectVariableHandlersNode;
using BaseFormulaNode = Makinom.Formulas.Nodes.BaseFormulaNode;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;
using Xunit;
using static Makinom.Tests.TestHost;

namespace Makinom.Tests
{
	// The schematic engine (node order, waits, check branches, the node limit per tick) and
	// formulas calculated through a FloatValue.
	[Collection("Engine")]
	public class SchematicTests
	{
		public SchematicTests()
		{
			// xUnit creates a new instance for each test, so this reset runs once before every
			// test.
			EngineHost.Reset();
		}

		// The schematic's data as an asset, the nodes keeping their own links.
		private static MakinomSchematicAsset Asset(Schematic schematic)
		{
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			// Serializes the schematic to a data file and loads it into a new asset, so the engine
			// reads the nodes back through the same data path a saved schematic takes, not as the
			// objects built here.
			asset.SetData(schematic.GetData().GetDataFile("schematic", false));
			return asset;
		}

		// Each logged text with the frame it was logged in.
		private static List<string> Logged()
		{
			List<string> list = new List<string>();
			// Only plain Log entries are kept, so warnings and errors are skipped. For example,
			// "b" logged in frame 2 is returned as "b@2".
			foreach(Debug.Message message in Debug.Messages)
			{
				if(message.type == LogType.Log)
				{
					list.Add(message.text + "@" + message.frame);
				}
			}
			return list;
		}

		[Fact]
		public void NodesRunInOrderAndWaitNodesHoldTheRestForTheirTime()
		{
			// Data template for a wait node whose time is a plain float value; {0} takes the
			// seconds.
			string wait = "<string name=\"_type\">Makinom.Schematics.Nodes.WaitNode</string><data name=\"time\">" +
				"<string name=\"type\">Makinom.Schematics.SchematicFloat_ValueType</string><data name=\"settings\"><float name=\"value\">{0}</float></data></data>";
			string log = "<string name=\"_type\">Makinom.Schematics.Nodes.UnityConsoleNode</string><string name=\"text\">{0}</string>";
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			// Node 0 logs "a", node 1 waits 0.5 s, node 2 logs "b", node 3 waits 0.25 s, and node
			// 4 logs "c" and ends with next -1.
			asset.SetData(new DataFile("schematic", "<data name=\"schematic\"><dataArray name=\"node\">" +
				"<data><int name=\"next\">1</int>" + string.Format(log, "a") + "</data>" +
				"<data><int name=\"next\">2</int>" + string.Format(wait, "0.5") + "</data>" +
				"<data><int name=\"next\">3</int>" + string.Format(log, "b") + "</data>" +
				"<data><int name=\"next\">4</int>" + string.Format(wait, "0.25") + "</data>" +
				"<data><int name=\"next\">-1</int>" + string.Format(log, "c") + "</data>" +
				"</dataArray></data>"));

			TestHost.Boot(null, asset);
			// Four steps of 0.25 s. "a" logs in frame 0 at boot. The 0.5 s wait takes two steps,
			// so "b" logs in frame 2. The 0.25 s wait takes one more, so "c" logs in frame 3.
			for(int i = 0; i < 4; i++)
			{
				EngineHost.Step(0.25f);
			}

			Assert.Equal(new string[] { "a@0", "b@2", "c@3" }, Logged());
			// Node 4 ends the flow, so no machine is left in the handler.
			Assert.Equal(0, Maki.MachineHandler.Count);
		}

		[Fact]
		public void CheckVariablesNodeTakesFailedThenSuccess()
		{
			// 0: is 'open' true? Success: 3, Failed: 1; 1: log; 2: set 'open' true, back to 0; 3: log
			CheckVariablesNode check = new CheckVariablesNode();
			// The condition reads 'open' as a bool. The asserts show it failing while 'open' is
			// unset and passing once it is set to true.
			SchematicCheckVariable condition = new SchematicCheckVariable();
			condition.checkVariable.type = VariableType.Bool;
			condition.checkVariable.variable.key = new SchematicString("open");
			check.condition.variable = new SchematicCheckVariable[] { condition };
			check.next = 3;
			check.nextFail = 1;

			ChangeVariablesNode change = new ChangeVariablesNode();
			SchematicChangeVariable open = new SchematicChangeVariable();
			open.variable.type = VariableType.Bool;
			open.variable.variable.key = new SchematicString("open");
			// The bool value's settings are cast to the plain value type to set it to true.
			open.variable.boolValue = new SchematicBool();
			((SchematicBool_ValueType)open.variable.boolValue.settings).value = true;
			change.change.variable = new SchematicChangeVariable[] { open };
			change.next = 0;

			Schematic schematic = new Schematic();
			schematic.node = new BaseSchematicNode[] { check, Log("closed", 2), change, Log("open", -1) };
			TestHost.Boot(null, Asset(schematic));

			// Both texts land in frame 0: the loop from node 2 back to node 0 and on to node 3
			// runs without any wait.
			Assert.Equal(new string[] { "closed@0", "open@0" }, Logged());
			Assert.True(Maki.Game.Variables.GetBool("open"));
		}

		[Fact]
		public void CheckVariablesNodeNeedingOneSucceedsOnItsSecondCheck()
		{
			// 0: set 'lit' true; 1: is 'unset' or 'lit' true? Success: 2, Failed: 3
			ChangeVariablesNode change = new ChangeVariablesNode();
			SchematicChangeVariable lit = new SchematicChangeVariable();
			lit.variable.type = VariableType.Bool;
			lit.variable.variable.key = new SchematicString("lit");
			lit.variable.boolValue = new SchematicBool();
			((SchematicBool_ValueType)lit.variable.boolValue.settings).value = true;
			change.change.variable = new SchematicChangeVariable[] { lit };
			change.next = 1;

			CheckVariablesNode check = new CheckVariablesNode();
			// With Needed.One the condition passes when any one entry holds, so the failing
			// 'unset' entry doesn't decide it.
			check.condition.needed = Needed.One;
			check.condition.variable = new SchematicCheckVariable[] { new SchematicCheckVariable(), new SchematicCheckVariable() };
			check.condition.variable[0].checkVariable.type = VariableType.Bool;
			check.condition.variable[0].checkVariable.variable.key = new SchematicString("unset");
			check.condition.variable[1].checkVariable.type = VariableType.Bool;
			check.condition.variable[1].checkVariable.variable.key = new SchematicString("lit");
			check.next = 2;
			check.nextFail = 3;

			Schematic schematic = new Schematic();
			schematic.node = new BaseSchematicNode[] { change, check, Log("one holds", -1), Log("none holds", -1) };
			TestHost.Boot(null, Asset(schematic));

			// Node 0 set 'lit' before the check, so the second entry holds and only the success
			// link is taken.
			Assert.Equal(new string[] { "one holds@0" }, Logged());
		}

		[Fact]
		public void NodeLimitSpreadsALongChainOverTicks()
		{
			Schematic schematic = new Schematic();
			schematic.limitNodes = true;
			// With limitNodes on, at most 3 nodes run per tick. The seven chained logs therefore
			// spread 3, 3 and 1 over frames 0, 1 and 2.
			schematic.maxNodes = 3;
			schematic.node = new BaseSchematicNode[7];
			for(int i = 0; i < 7; i++)
			{
				// Each log links to the next index; the last one (i = 6) gets -1 to end the chain.
				schematic.node[i] = Log("n" + i, i + 1 < 7 ? i + 1 : -1);
			}

			TestHost.Boot(null, Asset(schematic));
			TestHost.Step(3);

			// The machine has ended once the last node ran in frame 2.
			Assert.Equal(new string[] { "n0@0", "n1@0", "n2@0", "n3@1", "n4@1", "n5@1", "n6@2" }, Logged());
			Assert.Equal(0, Maki.MachineHandler.Count);
		}

		[Fact]
		public void FloatValueCalculatesAFormulaFromItsInitialValue()
		{
			// the first commit's only formula node changes selected data, not the result
			SelectVariableHandlersNode select = new SelectVariableHandlersNode();
			// The node only stores a variable handler under 'picked' in the selected data and
			// changes nothing in the result.
			select.dataChange.selectedData.key = new FormulaString("picked");
			Formula picking = new Formula("Picking");
			picking.node = new BaseFormulaNode[] { select };
			SelectVariableHandlersNode clear = new SelectVariableHandlersNode();
			clear.dataChange.changeType = ListChangeType.Clear;
			// Linking the node to itself means the Loop formula never reaches an end.
			clear.next = 0;
			Formula loop = new Formula("Loop");
			loop.node = new BaseFormulaNode[] { clear };
			FormulasSettings formulas = new FormulasSettings(null);
			// Index 0 holds a default formula, so formulaID 1 is Picking and 2 is Loop.
			formulas.data = new Formula[] { new Formula("Default"), picking, loop };
			TestHost.Boot(TestHost.Project(formulas));

			FloatValue value = new FloatValue();
			value.type = typeof(FloatValue_FormulaType).ToString();
			// The value type is picked by its full type name. EditorAutoSetup then fills the
			// settings, which the next line casts to the formula type.
			value.EditorAutoSetup("settings");
			FloatValue_FormulaType formula = (FloatValue_FormulaType)value.settings;
			formula.formulaID = 1;
			formula.initialValue = 5;
			GameObject user = new GameObject("User");
			DataCall call = new DataCall(user, user);

			// The result is the initial value, 5, unchanged. The next assert shows the node stored
			// the game's global variable handler under 'picked'.
			Assert.Equal(5, value.GetValue(call));
			Assert.Same(Maki.Game.Variables, Maki.Game.SelectedData.GetVariableHandler("picked", ComponentScope.Single));

			// a formula whose nodes loop endlessly stops with a warning and keeps its result
			formula.formulaID = 2;
			// Switching to the endless Loop formula still returns 5, and a warning naming the
			// formula is logged.
			Assert.Equal(5, value.GetValue(call));
			Assert.Contains(Debug.Messages, m => m.type == LogType.Warning && m.text.Contains("Loop"));
		}
	
		// The formula's node putting the variables of its user or target into the call's local selected data.
		private static SelectVariableHandlersNode Pick(FormulaObjectType type, string key, int next)
		{
			SelectVariableHandlersNode pick = new SelectVariableHandlersNode();
			// Local origin stores the handler in the calling formula's own selected data, not the
			// global one.
			pick.dataChange.selectedData.origin = SelectedDataOrigin.Local;
			pick.dataChange.selectedData.key = new FormulaString(key);
			// Object origin with a FormulaObjectSelection takes the variables of the formula's
			// user or target, depending on type.
			pick.variable.origin = VariableOrigin.Object;
			pick.variable.fromObject = new FormulaObjectSelection();
			pick.variable.fromObject.type = type;
			pick.next = next;
			return pick;
		}

		// Sets an int variable of the schematic's local selected data.
		private static SchematicChangeVariable SetSelected(string key, int value)
		{
			SchematicChangeVariable change = new SchematicChangeVariable();
			// The change writes through whatever handler the local selected data holds under key,
			// so its target is decided by what was picked earlier in the same run.
			change.variable.variable.origin = ListVariableOrigin.SelectedData;
			change.variable.variable.selectedData = new SchematicSelectedData();
			change.variable.variable.selectedData.origin = SelectedDataOrigin.Local;
			change.variable.variable.selectedData.key = new SchematicString(key);
			// The variable name is always 'hp'; the int value is passed through floatValue.
			change.variable.variable.key = new SchematicString("hp");
			change.variable.type = VariableType.Int;
			change.variable.floatValue = new SchematicFloat(value);
			return change;
		}

		[Fact]
		public void SchematicFloatCalculatesAFormulaWithTheUserAndTargetItNames()
		{
			// the player 'Goblin' has object variables; the formula picks its user as 'self', its target as 'foe'
			GameObject goblin = EngineHost.CreatePrefab("Goblin");
			// localVariables gives each goblin instance its own variable handler, which the last
			// assert reads from the spawned player.
			goblin.AddComponent<ObjectVariablesComponent>().localVariables = true;
			Resources.Register("Goblin", goblin);
			GameSettings game = new GameSettings(null);
			((ReferenceAssetSource<GameObject>)game.player.prefab.settings).asset = goblin;
			Formula picking = new Formula("Picking");
			// Pick 0 stores the user's variables as 'self' and links to 1; pick 1 stores the
			// target's as 'foe' and ends.
			picking.node = new BaseFormulaNode[] { Pick(FormulaObjectType.User, "self", 1), Pick(FormulaObjectType.Target, "foe", -1) };
			FormulasSettings formulas = new FormulasSettings(null);
			formulas.data = new Formula[] { new Formula("Default"), picking };
			TestHost.Boot(TestHost.Project(game, formulas));

			// 'hit' = the formula from 4 (user: the machine object, target: the player); self's hp = 10, foe's hp = 4
			SchematicFloat_FormulaType formula = new SchematicFloat_FormulaType();
			formula.formulaID = 1;
			formula.initialValue = 4;
			// The user is the running machine's object (Hero) and the target is the player (the
			// spawned Goblin).
			formula.userObject = new SchematicObjectSelection(SchematicObjectType.MachineObject);
			formula.targetObject = new SchematicObjectSelection(SchematicObjectType.Player);
			SchematicChangeVariable hit = new SchematicChangeVariable();
			hit.variable.variable.key = new SchematicString("hit");
			hit.variable.type = VariableType.Float;
			hit.variable.floatValue = new SchematicFloat();
			hit.variable.floatValue.type = typeof(SchematicFloat_FormulaType).ToString();
			hit.variable.floatValue.settings = formula;
			ChangeVariablesNode change = new ChangeVariablesNode();
			// Order matters: calculating 'hit' runs the formula, whose picks put 'self' and 'foe'
			// into the schematic's local selected data. The two SetSelected changes after it then
			// write hp through those handlers.
			change.change.variable = new SchematicChangeVariable[] { hit, SetSelected("self", 10), SetSelected("foe", 4) };
			SpawnPlayerNode spawn = new SpawnPlayerNode();
			// The player is spawned first so the formula's Player target finds an object.
			spawn.targetType = SpawnTarget.Position;
			spawn.position = new SchematicVector3(Vector3.zero);

			GameObject hero = new GameObject("Hero");
			// The object stays inactive while its components are set up and is activated only
			// after the schematic and start setting are in place.
			hero.SetActive(false);
			ObjectVariablesComponent heroVariables = hero.AddComponent<ObjectVariablesComponent>();
			heroVariables.localVariables = true;
			AutoMachineComponent machine = hero.AddComponent<AutoMachineComponent>();
			machine.assetSetting.schematicAsset = TestHost.Schematic(spawn, change);
			machine.startSetting.isStart = true;
			hero.SetActive(true);
			TestHost.Step(2);

			// 'hit' is the initial 4 because the Picking formula changes no result. Self (Hero)
			// got hp 10 and foe (the player) got hp 4.
			Assert.Equal(4, Maki.Game.Variables.GetFloat("hit"));
			Assert.Equal(10, heroVariables.Handler.GetInt("hp"));
			Assert.Equal(4, Maki.Game.Player.GameObject.GetComponent<ObjectVariablesComponent>().Handler.GetInt("hp"));
		}

		// The texts logged so far, in order.
		private static List<string> Texts()
		{
			// Like Logged, but without the frame suffix.
			List<string> list = new List<string>();
			foreach(Debug.Message message in Debug.Messages)
			{
				if(message.type == LogType.Log)
				{
					list.Add(message.text);
				}
			}
			return list;
		}

		// Changes a local variable of the running schematic.
		private static SchematicChangeVariable Local(string key, VariableType type, float value, FloatOperator op = FloatOperator.Set)
		{
			SchematicChangeVariable change = new SchematicChangeVariable();
			// Local origin targets the running schematic's local variables. The value is passed as
			// a float even for Int, and op defaults to Set.
			change.variable.variable.origin = ListVariableOrigin.Local;
			change.variable.variable.key = new SchematicString(key);
			change.variable.type = type;
			change.variable.floatOperator = op;
			change.variable.floatValue = new SchematicFloat(value);
			return change;
		}

		private static ChangeVariablesNode Change(params SchematicChangeVariable[] changes)
		{
			ChangeVariablesNode node = new ChangeVariablesNode();
			node.change.variable = changes;
			return node;
		}

		// Logs the text with the local variables' text codes replaced.
		private static UnityConsoleNode LogLocal(string text, int next = -1)
		{
			UnityConsoleNode node = Log(text, next);
			// Local origin makes <var.int=...> codes read the running schematic's local variables.
			node.variable.origin = VariableOrigin.Local;
			return node;
		}

		// Starts the asset as a machine from the schematic, waiting for it.
		private static StartMachineNode Call(MakinomSchematicAsset asset)
		{
			StartMachineNode start = new StartMachineNode();
			((ReferenceAssetSource<MakinomSchematicAsset>)start.machineStart.schematicAsset.settings).asset = asset;
			return start;
		}

		// Names (or tags) the selected objects.
		private static SetObjectNameNode Name(SchematicObjectSelection used, string value, bool tag = false)
		{
			SetObjectNameNode node = new SetObjectNameNode();
			node.usedObject = used;
			node.value = new SchematicString(value);
			// With setTag the value is written as the object's tag instead of its name.
			node.setTag = tag;
			return node;
		}

		private static SchematicObjectSelection ActorObject(int actor)
		{
			// Selects the object found for the schematic actor at index actor.
			SchematicObjectSelection used = new SchematicObjectSelection(SchematicObjectType.Actor);
			used.actorID = actor;
			return used;
		}

		private static SchematicObjectSelection Picked()
		{
			// Selects the objects stored in the local selected data under 'picked', which
			// SelectGameObjectsNode fills in a test below.
			SchematicObjectSelection used = new SchematicObjectSelection(SchematicObjectType.SelectedData);
			used.selectedData = new SchematicSelectedData();
			used.selectedData.origin = SelectedDataOrigin.Local;
			used.selectedData.key = new SchematicString("picked");
			return used;
		}

		[Fact]
		public void CalledSchematicGetsTheLocalVariablesCopiedOrSharedAndItsEndSlotRunsBeforeTheCallerGoesOn()
		{
			// the called schematic waits, logs n, sets n to 5; its end slot logs "end"
			Schematic called = new Schematic();
			called.useEndSlots = true;
			// End slots are on and endIndex 3 points at the "end" log, which no node links to, so
			// it runs only as the end slot.
			called.endIndex = 3;
			WaitNode wait = Wait(0.1f);
			wait.next = 1;
			ChangeVariablesNode five = Change(Local("n", VariableType.Int, 5));
			// Node 1 reads n before node 2 sets it to 5, so the log shows the value the called run
			// received.
			called.node = new BaseSchematicNode[] { wait, LogLocal("called <var.int=n>", 2), five, Log("end") };
			MakinomSchematicAsset asset = Asset(called);
			asset.name = "Called Schematic";
			StartMachineNode copy = Call(asset);
			copy.machineStart.shareVariables = true;
			// shareVariables together with copyVariables hands the called run a copy of the
			// caller's locals, so its n = 5 stays in the copy.
			copy.machineStart.copyVariables = true;
			StartMachineNode share = Call(asset);
			// shareVariables alone hands over the same locals, so the called run's n = 5 is seen
			// by the caller afterwards.
			share.machineStart.shareVariables = true;

			// The caller sets n to 1, makes the copying call, logs n, makes the sharing call, and
			// logs n again.
			TestHost.Boot(null, TestHost.Schematic(Change(Local("n", VariableType.Int, 1)), copy, LogLocal("copied <var.int=n>"),
				share, LogLocal("shared <var.int=n>")));
			Assert.True(TestHost.RunMachines(60));

			// Trace: the copying call logs "called 1", its end slot logs "end", and the caller
			// still logs 1. The sharing call also logs "called 1" and "end", but its n = 5 was
			// written to the shared variables, so the caller logs "shared 5".
			Assert.Equal(new string[] { "called 1", "end", "copied 1", "called 1", "end", "shared 5" }, Texts());
		}

		[Fact]
		public void CalledSchematicRunsOnTheHandedObjectsAndSharesTheSelectedData()
		{
			GameObject lever = new GameObject("Lever");
			GameObject door = new GameObject("Door");
			GameObject key = new GameObject("Key");
			// The called schematic names its machine object, names its starting object, and tags
			// the objects picked into its local selected data.
			StartMachineNode start = Call(TestHost.Schematic(
				Name(new SchematicObjectSelection(SchematicObjectType.MachineObject), "machine"),
				Name(new SchematicObjectSelection(SchematicObjectType.StartingObject), "starting"),
				Name(Picked(), "Picked", true)));
			start.usedObject = ActorObject(0);
			// The asserts show usedObject (actor 0, Lever) becoming the called run's machine
			// object and usedObject2 (actor 1, Door) its starting object.
			start.usedObject2 = ActorObject(1);
			// Sharing the selected data lets the called run find the Key that the caller picked
			// under 'picked'.
			start.machineStart.shareSelectedData = true;
			SelectGameObjectsNode pick = new SelectGameObjectsNode();
			pick.dataChange.selectedData.origin = SelectedDataOrigin.Local;
			pick.dataChange.selectedData.key = new SchematicString("picked");
			// Stores actor 2 (Key) in the caller's local selected data under 'picked', then links
			// to the start node.
			pick.usedObject = ActorObject(2);
			pick.next = 1;
			Schematic schematic = new Schematic();
			// Three actors found by name, at indices 0, 1 and 2 for Lever, Door and Key.
			schematic.actor = new SchematicActor[] { Actor(FindObjectType.Name, "Lever"), Actor(FindObjectType.Name, "Door"), Actor(FindObjectType.Name, "Key") };
			schematic.node = new BaseSchematicNode[] { pick, start };

			TestHost.Boot(null, Asset(schematic));
			Assert.True(TestHost.RunMachines(10));

			Assert.Equal("machine", lever.name);
			Assert.Equal("starting", door.name);
			Assert.Equal("Picked", key.tag);
		}

		[Fact]
		public void CallerGoingOnWithoutWaitingEndsAndDestroysItsPrefabsOnlyAfterTheCalledRun()
		{
			GameObject coin = new GameObject("Coin");
			Resources.Register("Coin", coin);
			StartMachineNode start = Call(TestHost.Schematic(Wait(0.5f), Log("called done")));
			// Without waitBetween, the caller goes on to its next node right after starting the
			// called run.
			start.waitBetween = false;
			MakinomSchematicAsset caller = TestHost.WithPrefab(coin, new SpawnPrefabNode(), start, Log("caller on"));
			Schematic settings = new Schematic(caller);
			// destroyPrefabs asks for the caller's spawned prefab instances to be destroyed when
			// it ends.
			settings.destroyPrefabs = true;
			TestHost.Boot(null, Asset(settings));

			// After five steps the caller has logged, but both machines remain and the coin clone
			// still exists: the caller's end is held while the called run is still waiting.
			TestHost.Step(5);
			Assert.Equal(new string[] { "caller on" }, Texts());
			Assert.Equal(2, Maki.MachineHandler.Count);
			Assert.NotNull(GameObject.Find("Coin(Clone)"));
			Assert.True(TestHost.RunMachines(60));
			Assert.Equal(new string[] { "caller on", "called done" }, Texts());
			TestHost.Step(1);
			// Once the called run has finished, one more step ends the caller and its coin clone
			// is gone.
			Assert.Null(GameObject.Find("Coin(Clone)"));
		}

		// a called run that ends at once, within the start, still lets the caller end
		[Fact]
		public void CallerGoingOnWithoutWaitingEndsWhenTheCalledRunEndsAtOnce()
		{
			// The called schematic has no wait, so its run finishes inside the start node.
			StartMachineNode start = Call(TestHost.Schematic(Log("called done")));
			start.waitBetween = false;
			TestHost.Boot(null, TestHost.Schematic(start, Log("caller on")));

			Assert.True(TestHost.RunMachines(10));
			// "called done" comes before "caller on", and the caller still ends within the allowed
			// runs.
			Assert.Equal(new string[] { "called done", "caller on" }, Texts());
		}

		[Fact]
		public void UnknownCommentAndDisabledNodesPassTheFlowOnToTheirNext()
		{
			// 0 comment, 1 a node of a removed class, 2 a disabled check that would fail, 3 or 4 log
			CommentNode comment = new CommentNode();
			comment.comment = "start";
			CheckVariablesNode check = new CheckVariablesNode();
			SchematicCheckVariable condition = new SchematicCheckVariable();
			condition.checkVariable.type = VariableType.Bool;
			condition.checkVariable.variable.key = new SchematicString("never set");
			check.condition.variable = new SchematicCheckVariable[] { condition };
			// The inactive check is passed over along its next link (3) rather than evaluated, so
			// its failed link 4 is never taken.
			check.active = false;
			check.nextFail = 4;
			Schematic schematic = new Schematic();
			schematic.node = new BaseSchematicNode[] { comment, Log("removed", 2), check, Log("success"), Log("failed") };
			comment.next = 1;
			check.next = 3;
			// The data is edited as XML so one node's type name no longer matches any class.
			string xml = schematic.GetData().GetDataFile("schematic", false).GetXML();
			int console = xml.IndexOf("Makinom.Schematics.Nodes.UnityConsoleNode");
			// The first console node in the XML is node 1, since node 0 is the comment, so only
			// the "removed" log gets the unknown type name.
			xml = xml.Substring(0, console) + "Makinom.Schematics.Nodes.RemovedNode" + xml.Substring(console + "Makinom.Schematics.Nodes.UnityConsoleNode".Length);
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.SetData(new DataFile("schematic", xml));

			TestHost.Boot(null, asset);

			// Node 0 passes to 1, the unknown node 1 passes to 2, and the disabled check passes to
			// 3, so only "success" is logged.
			Assert.Equal(new string[] { "success" }, Texts());
		}

		[Fact]
		public void ActorsFoundAtTheStartMissLaterMatchesUntilFindActorObjectsSearchesAgain()
		{
			// 0 tag 'Late' as Gate, 1 name the Gate actor "seen", 2 find actors again, 3 tag the Gate actor "Found"
			new GameObject("Early").tag = "Gate";
			GameObject late = new GameObject("Late");
			FindActorObjectsNode find = new FindActorObjectsNode();
			Schematic schematic = new Schematic();
			// Actor 0 is looked up by the Gate tag and actor 1 by the name "Late".
			schematic.actor = new SchematicActor[] { Actor(FindObjectType.Tag, "Gate", true), Actor(FindObjectType.Name, "Late") };
			SetObjectNameNode gate = Name(ActorObject(1), "Gate", true);
			SetObjectNameNode seen = Name(ActorObject(0), "seen");
			SetObjectNameNode found = Name(ActorObject(0), "Found", true);
			schematic.node = new BaseSchematicNode[] { gate, seen, find, found };
			for(int i = 0; i < 3; i++)
			{
				schematic.node[i].next = i + 1;
			}

			TestHost.Boot(null, Asset(schematic));

			// Late keeps its name because node 1 reached only Early, the object actor 0 held from
			// the start. After node 2 searches again, actor 0 also holds Late, so both objects get
			// the Found tag.
			Assert.Equal("Late", late.name);
			Assert.Equal("Found", late.tag);
			Assert.Equal("Found", GameObject.Find("seen").tag);
		}

		// the actor name code writes the actor's object's name, the short name falls back to it
		[Fact]
		public void ActorNameCodesWriteTheActorsObjectName()
		{
			new GameObject("Hero");
			Schematic schematic = new Schematic();
			schematic.actor = new SchematicActor[] { Actor(FindObjectType.Name, "Hero") };
			schematic.node = new BaseSchematicNode[] { Log("<actor.name=0>/<actor.shortname=0>") };

			TestHost.Boot(null, Asset(schematic));

			// Both codes write "Hero", the name of the object found for actor 0.
			Assert.Contains("Hero/Hero@0", Logged());
		}

		[Fact]
		public void InitialLocalVariablesAreSetOnTheFirstRunOrOnEachRestart()
		{
			// 0 log n (initially 3), 1 n = 7 and runs + 1, 2 runs == 2? ends, else 3 restarts
			foreach(bool eachRun in new bool[] { false, true })
			{
				// Each pass boots its own engine, so the second pass doesn't see the first pass's
				// messages or variables.
				EngineHost.Reset();
				Schematic schematic = new Schematic();
				schematic.initVarsEachRun = eachRun;
				schematic.initialVariables.variable = new SchematicChangeVariable[] { Local("n", VariableType.Int, 3) };
				// Sets n to 7 and adds 1 to 'runs'. 'runs' isn't an initial variable, so its count
				// survives a restart.
				ChangeVariablesNode change = Change(Local("n", VariableType.Int, 7), Local("runs", VariableType.Float, 1, FloatOperator.Add));
				change.next = 2;
				CheckValueNode check = new CheckValueNode();
				check.value = new SchematicFloat(typeof(SchematicFloat_FloatVariableType));
				SchematicVariableGet runs = ((SchematicFloat_FloatVariableType)check.value.settings).variable;
				runs.origin = ListVariableOrigin.Local;
				runs.key = new SchematicString("runs");
				// The check compares local 'runs' to 2; a failure links to node 3, which restarts
				// the schematic.
				check.check.value = new SchematicFloat(2);
				check.nextFail = 3;
				schematic.node = new BaseSchematicNode[] { LogLocal("n <var.int=n>", 1), change, check, new RestartSchematicNode() };

				TestHost.Boot(null, Asset(schematic));
				Assert.True(TestHost.RunMachines(10));

				// The first run logs 3, sets n to 7 and has runs = 1, so it restarts. With
				// initVarsEachRun the restart resets n and logs "n 3"; without it n stays 7. At
				// runs = 2 the check passes and the flow ends.
				Assert.Equal(eachRun ? new string[] { "n 3", "n 3" } : new string[] { "n 3", "n 7" }, Texts());
			}
		}

		[Fact]
		public void StartMachineNodeCountsItsStartsIntoTheVariableEachCalledRunGetsACopyOf()
		{
			new GameObject("Gate A").tag = "Gate";
			new GameObject("Gate B").tag = "Gate";
			StartMachineNode start = Call(TestHost.Schematic(LogLocal("gate <var.int=i>")));
			start.usedObject = ActorObject(0);
			// Two objects are tagged Gate, and the asserts show one called run started for each
			// object of actor 0.
			start.useSameObject = true;
			// The start count is written to local 'i' before each start, so the copied locals give
			// the first run 0 and the second run 1.
			start.setCounter = true;
			start.variableCounter = new SchematicVariableSet();
			start.variableCounter.origin = ListVariableOrigin.Local;
			start.variableCounter.key = new SchematicString("i");
			start.machineStart.shareVariables = true;
			start.machineStart.copyVariables = true;
			start.next = 1;
			Schematic schematic = new Schematic();
			schematic.actor = new SchematicActor[] { Actor(FindObjectType.Tag, "Gate", true) };
			schematic.node = new BaseSchematicNode[] { start, LogLocal("counted <var.int=i>") };

			TestHost.Boot(null, Asset(schematic));
			Assert.True(TestHost.RunMachines(10));

			// The caller itself is left with the last count, 1.
			Assert.Equal(new string[] { "gate 0", "gate 1", "counted 1" }, Texts());
		}

		[Fact]
		public void MachineComponentsRunKeepsItsLocalVariablesForTheNextRunUnlessItClearsThem()
		{
			// each run logs n, then adds 1 to it
			foreach(bool clear in new bool[] { false, true })
			{
				EngineHost.Reset();
				Schematic schematic = new Schematic();
				schematic.clearVariables = clear;
				// Each run logs n and then adds 1 to it.
				schematic.node = new BaseSchematicNode[] { LogLocal("n <var.int=n>", 1), Change(Local("n", VariableType.Int, 1, FloatOperator.Add)) };
				TestHost.Boot(null);
				GameObject gameObject = new GameObject("Ticking");
				gameObject.SetActive(false);
				TickMachineComponent tick = gameObject.AddComponent<TickMachineComponent>();
				tick.assetSetting.schematicAsset = Asset(schematic);
				// isUpdate starts the schematic from the component's update, so three steps give
				// three runs.
				tick.startSetting.isUpdate = true;
				gameObject.SetActive(true);
				TestHost.Step(3);

				// With clearVariables each run begins without n, which reads as 0; without it the
				// locals carry over as 0, 1, 2.
				Assert.Equal(clear ? new string[] { "n 0", "n 0", "n 0" } : new string[] { "n 0", "n 1", "n 2" }, Texts());
			}
		}

		[Fact]
		public void StoppedLoopTakesTheStoppedBranchOfANodeExecutingOnStop()
		{
			// 0 stopped? to 2, else 1; 1 wait, back to 0; 2 log (executes on stop)
			IsSchematicStoppedNode stopped = new IsSchematicStoppedNode();
			// While the schematic isn't stopped, the failed link goes to the wait, which loops
			// back to 0.
			stopped.next = 2;
			stopped.nextFail = 1;
			WaitNode wait = Wait(0.1f);
			wait.next = 0;
			UnityConsoleNode log = Log("stopped");
			// executeOnStop lets this log run even though the schematic is being stopped.
			log.executeOnStop = true;
			Schematic schematic = new Schematic();
			schematic.node = new BaseSchematicNode[] { stopped, wait, log };
			AutoMachineComponent machine = Auto("Looping", Asset(schematic));
			StopMachineComponentNode stop = new StopMachineComponentNode();
			stop.usedObject.type = SchematicObjectType.Player;
			// The booted schematic waits 0.5 s and then stops the machine component on the
			// player's object.
			TestHost.Boot(null, TestHost.Schematic(Wait(0.5f), stop));
			// Makes the looping machine's object the player, so the stop node reaches it.
			Maki.Game.Player.SetPlayer(machine.gameObject, false, false, false, false);
			machine.gameObject.SetActive(true);

			TestHost.Step(25);
			// Before the stop nothing is logged, because the loop only waits and checks.
			Assert.Empty(Texts());
			TestHost.Step(15);
			Assert.Equal(new string[] { "stopped" }, Texts());
			// After the stop, the stopped branch led to the log, and the machine is no longer
			// running.
			Assert.False(machine.IsRunning);
		}

		[Fact]
		public void WaitingForASingleGlobalMachineThatIsStillRunningGoesOnAtOnce()
		{
			GlobalMachinesSettings machines = CallMachine("Global Schematic", TestHost.Schematic(Wait(0.5f), Log("global done")));
			StartGlobalMachineNode first = new StartGlobalMachineNode();
			StartGlobalMachineNode again = new StartGlobalMachineNode();
			// The second start waits, but the global machine from the first start is still
			// running.
			again.wait = true;

			TestHost.Boot(TestHost.Project(machines), TestHost.Schematic(first, again, Log("after")));
			Assert.True(TestHost.RunMachines(60));

			// "after" is logged first, so the waiting start went on at once instead of holding
			// until "global done".
			Assert.Equal(new string[] { "after", "global done" }, Texts());
		}

		[Fact]
		public void ChanceOutsideEveryRangeTakesTheFailedLink()
		{
			ChanceNode chance = new ChanceNode();
			// A range of 101 to 200 lies above the chance values, so its link 1 is never taken.
			chance.range[0].minimum = new SchematicFloat(101);
			chance.range[0].maximum = new SchematicFloat(200);
			chance.range[0].next = 1;
			// chance.next serves as the failed link when no range matches.
			chance.next = 2;

			TestHost.Boot(null, Linked(chance, Log("in range"), Log("failed")));

			Assert.Equal(new string[] { "failed" }, Texts());
		}

		[Fact]
		public void MachineSetsItsEnabledStartVariablesAndThoseOfItsVariableSetter()
		{
			TestHost.Boot(null);
			AutoMachineComponent machine = Auto("Machine", TestHost.Schematic(LogLocal("<var.int=off> <var.int=on> <var.int=set>")));
			// A disabled start variable isn't set, so 'off' reads as 0.
			MachineIntStartVariable off = new MachineIntStartVariable("off", 1);
			off.enabled = false;
			machine.startVariableSetting.startVariable = new MachineBaseStartVariable[] { off, new MachineIntStartVariable("on", 2) };
			machine.startVariableSetting.setStartVariables = true;
			machine.startVariableSetting.variableSetter = new SimpleVariableSetter();
			SimpleChangeVariable set = new SimpleChangeVariable();
			set.key = new StringValue("set");
			set.type = VariableType.Int;
			set.floatValue = new FloatValue(3);
			// The variable setter adds 'set' = 3 next to the enabled 'on' = 2.
			machine.startVariableSetting.variableSetter.variable = new SimpleChangeVariable[] { set };
			machine.gameObject.SetActive(true);
			TestHost.Step(1);

			Assert.Equal(new string[] { "0 2 3" }, Texts());
		}

		[Fact]
		public void SchematicBlockingThePlayerLiftsItsOwnAndItsNodesLeftBlocksAtTheEnd()
		{
			BlockPlayerControlNode block = new BlockPlayerControlNode();
			block.block = true;
			BlockPlayerControlNode again = new BlockPlayerControlNode();
			again.block = true;
			Schematic schematic = new Schematic(TestHost.Schematic(Wait(0.1f), block, again, Wait(0.2f)));
			// The schematic blocks the player itself, and its nodes add two more blocks during the
			// run.
			schematic.blockPlayer = true;
			// clearBlocks lifts the blocks the nodes left at the end, so control isn't left
			// blocked by the two block nodes.
			schematic.clearBlocks = true;

			TestHost.Boot(null, Asset(schematic));
			TestHost.Step(2);
			// Two steps in, the schematic is still running and control is blocked.
			Assert.True(Maki.Control.Blocked);
			Assert.True(TestHost.RunMachines(30));
			// After all machines have ended, control is no longer blocked.
			Assert.False(Maki.Control.Blocked);
		}
	}
}
