/*
 * Exercises machine components and machine-related schematic nodes end to end. Each test resets
 * the engine and boots a game, with an optional project and start schematic. It then builds
 * machines or linked node chains, advances simulated frames, and asserts on logged console
 * messages, component state and handler registries. The private helpers build shared pieces:
 * logging schematics registered as resources, moving physics objects, waiting auto machines, a
 * bool variable condition, stack-adding nodes and self-looping ticking schematics. Most assertions
 * filter Debug.Messages by exact text, so the order and count of logged strings is the observable
 * result.
 */
using System.Linq;
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;
using Xunit;
using static Makinom.Tests.TestHost;

namespace Makinom.Tests
{
	/// <summary>
	/// xUnit never runs tests of one collection in parallel, which these tests need because they
	/// all share the engine's static state through Maki and EngineHost.
	/// </summary>
	[Collection("Engine")]
	public class MachineTests
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so this reset runs before each one and no
		/// test sees machines, variables or messages left by another.
		/// </summary>
		public MachineTests()
		{
			EngineHost.Reset();
		}

		/// <summary>
		/// Builds a one-node schematic that logs the given text, names it, and registers it in
		/// Resources under that same name before returning it.
		/// </summary>
		private static MakinomSchematicAsset Logging(string name, string text)
		{
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = text;
			MakinomSchematicAsset asset = TestHost.Schematic(log);
			asset.name = name;
			Resources.Register(name, asset);
			return asset;
		}

		/// <summary>
		/// Template 0 is set up as an auto machine that plays on start. The start schematic's
		/// AddMachineComponentNode must put that machine on the starter object, and the added
		/// machine must then play its logging schematic.
		/// </summary>
		[Fact]
		public void AutoMachineAddedFromATemplateByTheStartSchematicPlaysOnStart()
		{
			// The test relies on a freshly built settings object already holding at least one
			// template at index 0.
			MachineTemplatesSettings templates = new MachineTemplatesSettings(null);
			MachineComponentSetup setup = templates.data[0].machineSetup;
			setup.type = MachineComponentType.Auto;
			setup.auto = new AutoMachineStartSetting();
			setup.auto.isStart = true;
			setup.assetSetting.schematicAsset = Logging("Auto Schematic", "auto played");
			AddMachineComponentNode add = new AddMachineComponentNode();
			GameStarter starter = TestHost.Boot(TestHost.Project(templates), TestHost.Schematic(add));

			TestHost.Step(5);

			Assert.NotNull(starter.GetComponent<AutoMachineComponent>());
			Assert.True(Logged("auto played"));
		}

		/// <summary>
		/// The door's trigger only starts for objects tagged Hero. An untagged object first passes
		/// through it without effect, and then a Hero-tagged one crosses and starts the machine.
		/// </summary>
		[Fact]
		public void TriggerMachinePlaysOnlyForTheObjectsItsStartSettingAllows()
		{
			TestHost.Boot(null);
			GameObject door = new GameObject("Door");
			door.AddComponent<BoxCollider>().isTrigger = true;
			TriggerMachineComponent machine = door.AddComponent<TriggerMachineComponent>();
			machine.assetSetting.schematicAsset = Logging("Door Schematic", "door opened");
			machine.startSetting.isTriggerEnter = true;
			// With startByOther set, the object entering the trigger, not the door, is what the
			// start object check is applied to.
			machine.startSetting.startByOther = true;
			MachineStartObjectCheck check = new MachineStartObjectCheck();
			check.type = FindObjectTypeSimple.Tag;
			check.name = "Hero";
			machine.startSetting.startObjectCheck = new MachineStartObjectCheck[] { check };

			GameObject stranger = Mover("Stranger", "Untagged", -3);
			TestHost.Step(30);
			// Each mover starts at x = -3 moving at 10 along x. A position past 0.5 proves the
			// stranger really crossed the door at the origin, so the missing log is due to the tag
			// check and not to a missed collision.
			Assert.True(stranger.transform.position.x > 0.5f);
			Assert.False(Logged("door opened"));

			Mover("Hero", "Hero", -3);
			TestHost.Step(30);
			Assert.True(Logged("door opened"));
		}

		/// <summary>
		/// Only objects on layer 8 may start this exit trigger. The player first crosses on the
		/// default layer and must not start it, then crosses back on layer 8 and must start it
		/// exactly once.
		/// </summary>
		[Fact]
		public void TriggerMachineLimitedToLayersPlaysWhenThePlayerOfALayerLeaves()
		{
			TestHost.Boot(null);
			GameObject door = new GameObject("Door");
			door.AddComponent<BoxCollider>().isTrigger = true;
			TriggerMachineComponent machine = door.AddComponent<TriggerMachineComponent>();
			machine.assetSetting.schematicAsset = Logging("Exit Schematic", "door left");
			machine.startSetting.isTriggerExit = true;
			machine.startSetting.limitLayers = true;
			// 1 << 8 is 256, a mask that selects layer 8 alone.
			machine.startSetting.layerMask = new LayerMask() { value = 1 << 8 };
			GameObject player = Mover("Player", "Untagged", -3);
			Maki.Game.Player.SetPlayer(player, false, false, false, false);

			TestHost.Step(60);
			Assert.False(Logged("door left"));

			// Moving the player to layer 8 and reversing its velocity sends it back through the
			// door, so it leaves the trigger a second time, now on an allowed layer.
			player.layer = 8;
			player.GetComponent<Rigidbody>().velocity = new Vector3(-10, 0, 0);
			TestHost.Step(60);
			// Single, rather than True, also proves the first exit on layer 0 did not play the
			// machine.
			Assert.Single(Debug.Messages, m => m.text == "door left");
		}

		/// <summary>
		/// The chest carries only the tag "open". The node that needs all of "open" and "lock"
		/// should not start it, while the node left on its default need does. The log placed after
		/// both nodes must come after the chest's log.
		/// </summary>
		[Fact]
		public void StartTaggedMachineNodeStartsTheMachinesWhoseTagsMatchAndWaitsForThem()
		{
			GameObject chest = new GameObject("Chest");
			TaggedMachineComponent machine = chest.AddComponent<TaggedMachineComponent>();
			machine.assetSetting.schematicAsset = Logging("Chest Schematic", "chest opened");
			machine.startSetting.startTag = new string[] { "open" };
			StartTaggedMachineNode allTags = new StartTaggedMachineNode();
			allTags.all = true;
			allTags.needed = Needed.All;
			allTags.tag = new string[] { "open", "lock" };
			StartTaggedMachineNode oneTag = new StartTaggedMachineNode();
			oneTag.all = true;
			oneTag.tag = new string[] { "open", "lock" };
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = "after tagged";
			TestHost.Boot(null, TestHost.Schematic(allTags, oneTag, log));

			TestHost.Step(5);
			// Exactly one "chest opened" followed by "after tagged" is expected, so the chest
			// played once and the starter did not go on before it.
			Assert.Equal(new string[] { "chest opened", "after tagged" },
				Debug.Messages.Select(m => m.text).Where(t => t == "chest opened" || t == "after tagged"));
		}

		// An object with a collider and a rigidbody moving along x through the origin.
		private static GameObject Mover(string name, string tag, float x)
		{
			GameObject mover = new GameObject(name);
			mover.tag = tag;
			mover.transform.position = new Vector3(x, 0, 0);
			mover.AddComponent<BoxCollider>();
			Rigidbody body = mover.AddComponent<Rigidbody>();
			// Gravity is off so the mover stays on the x axis and its path keeps passing through
			// the origin.
			body.useGravity = false;
			body.velocity = new Vector3(10, 0, 0);
			return mover;
		}

		// An auto machine on a new inactive object, playing a schematic that waits, then logs.
		private static AutoMachineComponent Waiting(float time, string text)
		{
			// The object is returned inactive, so callers can still change the machine's settings
			// before SetActive(true) starts it.
			return Auto("Machine", TestHost.Schematic(Wait(time), Log(text)));
		}

		/// <summary>
		/// Counts messages whose text matches exactly, so longer messages containing the text are
		/// not counted.
		/// </summary>
		private static int Count(string text)
		{
			return Debug.Messages.Count(m => m.text == text);
		}

		/// <summary>
		/// A single machine refuses a second start while its wait is running, whereas a multi
		/// machine accepts extra starts and runs them side by side.
		/// </summary>
		[Fact]
		public void SingleMachineRefusesToStartWhileRunningAndMultiMachineRunsInParallel()
		{
			TestHost.Boot(null);
			AutoMachineComponent single = Waiting(0.5f, "single");
			AutoMachineComponent multi = Waiting(0.5f, "multi");
			// The single machine keeps the default execution type, which the asserts show refuses
			// a start while running.
			multi.assetSetting.executionType = MachineExecutionType.Multi;
			single.gameObject.SetActive(true);
			multi.gameObject.SetActive(true);
			TestHost.Step(2);

			// After two steps both machines are still inside their 0.5 second wait, so the single
			// one is busy.
			Assert.False(single.StartMachine(null, null));
			Assert.True(multi.StartMachine(null, null));
			Assert.True(multi.StartMachine(null, null));
			TestHost.Step(60);
			Assert.Equal(1, Count("single"));
			// The multi machine logs 3 times: once from its automatic start and once for each of
			// the two accepted StartMachine calls.
			Assert.Equal(3, Count("multi"));
			// Once its first run has ended, the single machine accepts a new start, raising its
			// count to 2.
			Assert.True(single.StartMachine(null, null));
			TestHost.Step(60);
			Assert.Equal(2, Count("single"));
		}

		/// <summary>
		/// A start delay of 0.5 seconds must hold back the zero-time schematic. The Disable end
		/// action must deactivate the machine's own object after the run.
		/// </summary>
		[Fact]
		public void MachineWaitsItsStartDelayAndDisablesItsObjectAtTheEnd()
		{
			TestHost.Boot(null);
			AutoMachineComponent machine = Waiting(0, "delayed");
			machine.assetSetting.startDelayTime = 0.5f;
			machine.assetSetting.endAction = MachineConditionFailType.Disable;
			machine.gameObject.SetActive(true);

			TestHost.Step(20);
			Assert.Equal(0, Count("delayed"));
			TestHost.Step(20);
			Assert.Equal(1, Count("delayed"));
			// activeSelf checks the object's own flag, which the end action cleared.
			Assert.False(machine.gameObject.activeSelf);
		}

		/// <summary>
		/// The machine's variable condition is false at first, so nothing may play. After the
		/// global bool "open" turns true, the repeating start must play it, and exactly once within
		/// the following 60 steps.
		/// </summary>
		[Fact]
		public void RepeatingAutoMachineStartsOnceItsConditionsHold()
		{
			TestHost.Boot(null);
			AutoMachineComponent machine = Waiting(0, "opened");
			machine.conditionSetting.variableCondition = OpenCondition();
			machine.conditionSetting.checkVariables = true;
			machine.startSetting.repeatExecution = true;
			machine.startSetting.repeatDelay = 1;
			machine.gameObject.SetActive(true);

			TestHost.Step(10);
			Assert.Equal(0, Count("opened"));
			Maki.Game.Variables.Set("open", true);
			TestHost.Step(60);
			Assert.Equal(1, Count("opened"));
		}

		// The global bool variable 'open' must be true.
		private static VariableCondition OpenCondition()
		{
			// A bool check on the global variable keyed "open"; with no value set, the condition
			// does not hold, as the first asserts of the tests using it show.
			CheckVariable open = new CheckVariable();
			open.checkVariable.type = VariableType.Bool;
			open.checkVariable.variable.key = new StringValue("open");
			VariableCondition condition = new VariableCondition();
			condition.variable = new CheckVariable[] { open };
			return condition;
		}

		/// <summary>
		/// The object fails its condition in Start and is disabled. The repeat check must keep
		/// running on the inactive object and re-enable it once "open" becomes true.
		/// </summary>
		[Fact]
		public void ConditionComponentDisabledOnStartIsEnabledAgainByItsRepeatCheck()
		{
			TestHost.Boot(null);
			GameObject chest = new GameObject("Chest");
			SceneObjectComponent component = chest.AddComponent<SceneObjectComponent>();
			component.conditionSetting.variableCondition = OpenCondition();
			component.conditionSetting.checkVariables = true;
			component.conditionSetting.autoCheckType = ConditionAutoCheckType.Start;
			component.conditionSetting.conditionFail = MachineConditionFailType.Disable;
			component.conditionSetting.repeatCheck = true;
			component.conditionSetting.destroyCheckDelay = 0.1f;

			// Two steps are enough for the Start check to fail and disable the chest.
			TestHost.Step(2);
			Assert.False(chest.activeSelf);

			Maki.Game.Variables.Set("open", true);
			TestHost.Step(20);
			Assert.True(chest.activeSelf);
		}

		/// <summary>
		/// A server scene change starts the network machine. Destroying its object must end the run
		/// before its log node and remove the machine from the machine handler.
		/// </summary>
		[Fact]
		public void DestroyedNetworkMachineStopsItsRunAndLeavesTheRegistry()
		{
			TestHost.Boot(null);
			WaitNode wait = new WaitNode();
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = "after wait";
			GameObject gameObject = new GameObject("Network Machine");
			NetworkMachineComponent machine = gameObject.AddComponent<NetworkMachineComponent>();
			machine.assetSetting.schematicAsset = TestHost.Schematic(wait, log);
			machine.startSetting.isServerSceneChanged = true;

			// Only machines with isServerSceneChanged set react to this call, which is how this
			// run starts without a start schematic.
			Maki.Networking.Machines.OnServerSceneChanged();
			TestHost.Step(2);
			Assert.True(machine.IsRunning);

			Object.Destroy(gameObject);
			TestHost.Step(90);
			Assert.False(Logged("after wait"));
			// The handler count of 0 shows the destroyed machine no longer appears in the
			// registry.
			Assert.Equal(0, Maki.MachineHandler.Count);
			// Any exception here would fail the test, so a scene change after the object is gone
			// must not reach the destroyed machine.
			Maki.Networking.Machines.OnServerSceneChanged();
		}

		/// <summary>
		/// The template component must wait its 0.5 second delay, then add the auto machine from
		/// template 0, which plays on start.
		/// </summary>
		[Fact]
		public void TemplateMachineComponentAddsItsTemplatesMachineAfterItsDelay()
		{
			MachineTemplatesSettings templates = new MachineTemplatesSettings(null);
			MachineComponentSetup setup = templates.data[0].machineSetup;
			setup.type = MachineComponentType.Auto;
			setup.auto = new AutoMachineStartSetting();
			setup.auto.isStart = true;
			setup.assetSetting.schematicAsset = Logging("Template Schematic", "template played");
			TestHost.Boot(TestHost.Project(templates));
			GameObject gameObject = new GameObject("Templated");
			// Unity runs a component's Awake and OnEnable only while its object is active. Keeping
			// the object inactive lets templateID and delayTime be set before the component starts
			// counting.
			gameObject.SetActive(false);
			TemplateMachineComponent template = gameObject.AddComponent<TemplateMachineComponent>();
			template.templateID = 0;
			template.delayTime = 0.5f;
			gameObject.SetActive(true);

			TestHost.Step(20);
			Assert.Null(gameObject.GetComponent<AutoMachineComponent>());
			TestHost.Step(20);
			Assert.NotNull(gameObject.GetComponent<AutoMachineComponent>());
			Assert.Equal(1, Count("template played"));
		}

		/// <summary>
		/// Only the door carries the "door" tag, so the lamp's machine must never be started, found
		/// or stopped. The door's one second wait must be cut short by the stop node.
		/// </summary>
		[Fact]
		public void TaggedMachinesAreSearchedCheckedAndStoppedByTheirTags()
		{
			GameObject door = new GameObject("Door");
			TaggedMachineComponent opening = door.AddComponent<TaggedMachineComponent>();
			opening.assetSetting.schematicAsset = TestHost.Schematic(Wait(1), Log("door opened"));
			opening.startSetting.startTag = new string[] { "door" };
			GameObject lamp = new GameObject("Lamp");
			TaggedMachineComponent lighting = lamp.AddComponent<TaggedMachineComponent>();
			lighting.assetSetting.schematicAsset = Logging("Lamp Schematic", "lamp lit");
			lighting.startSetting.startTag = new string[] { "lamp" };
			// 0 start the door's machine, 1 search it into 'found', 2 has 'found' a door machine? (to 3, else 5),
			// 3 stop the door machines, 4 log "stopped", 5 log "wrong"
			StartTaggedMachineNode start = new StartTaggedMachineNode();
			start.all = true;
			// Without waiting, the chain goes on to the search while the door's machine is still
			// in its wait.
			start.wait = false;
			start.tag = new string[] { "door" };
			start.next = 1;
			SearchTaggedMachinesNode search = new SearchTaggedMachinesNode();
			search.tag = new string[] { "door" };
			search.dataChange.selectedData.key = new SchematicString("found");
			search.next = 2;
			HasTaggedMachineNode has = new HasTaggedMachineNode();
			has.usedObject.type = SchematicObjectType.SelectedData;
			has.usedObject.selectedData = new SchematicSelectedData();
			has.usedObject.selectedData.key = new SchematicString("found");
			has.tag = new string[] { "door" };
			has.next = 3;
			has.nextFail = 5;
			StopTaggedMachineNode stop = new StopTaggedMachineNode();
			stop.all = true;
			stop.tag = new string[] { "door" };
			stop.next = 4;
			TestHost.Boot(null, Linked(start, search, has, stop, Log("stopped"), Log("wrong")));

			TestHost.Step(90);
			// The search must store exactly the door object under the selected data key "found".
			Assert.Equal(new GameObject[] { door }, Maki.Game.SelectedData.GetGameObjects("found"));
			Assert.True(Logged("stopped"));
			Assert.False(Logged("wrong") || Logged("door opened") || Logged("lamp lit"));
			// The stopped door machine must be idle and must never have reached its "door opened"
			// log.
			Assert.False(opening.IsRunning);
		}

		/// <summary>
		/// The cast throws InvalidCastException if the node's schematic source is not a
		/// ReferenceAssetSource, so this helper depends on that being the default.
		/// </summary>
		private static AddMachineToStackNode AddToStack(string key, MakinomSchematicAsset asset)
		{
			AddMachineToStackNode add = new AddMachineToStackNode();
			add.key = new SchematicString(key);
			((ReferenceAssetSource<MakinomSchematicAsset>)add.schematicAsset.settings).asset = asset;
			return add;
		}

		/// <summary>
		/// Entries a, b and c are added in that order. Reversing makes the stack play c, b, a. The
		/// starter waits, so "stack done" must come last.
		/// </summary>
		[Fact]
		public void ReversedMachineStackRunsItsMachinesOneAfterAnotherAndTheStarterWaits()
		{
			ReverseMachineStackNode reverse = new ReverseMachineStackNode();
			reverse.key = new SchematicString("ordered");
			StartMachineStackNode start = new StartMachineStackNode();
			start.key = new SchematicString("ordered");
			start.wait = true;
			start.timeBetweenValue = new SchematicFloat(0.1f);
			TestHost.Boot(null, TestHost.Schematic(AddToStack("ordered", Logging("Stack A", "a")),
				AddToStack("ordered", Logging("Stack B", "b")), AddToStack("ordered", Logging("Stack C", "c")),
				reverse, start, Log("stack done")));

			TestHost.Step(3);
			// Length 1 picks the single-letter logs. After 3 steps only "c" appears, because the
			// 0.1 second time between machines still holds back "b".
			Assert.Equal(new string[] { "c" }, Debug.Messages.Select(m => m.text).Where(t => t.Length == 1 || t == "stack done"));
			Assert.True(TestHost.RunMachines(60));
			Assert.Equal(new string[] { "c", "b", "a", "stack done" },
				Debug.Messages.Select(m => m.text).Where(t => t.Length == 1 || t == "stack done"));
		}

		/// <summary>
		/// The first stacked machine waits 0.5 seconds before logging, so it is still running when
		/// the stop node removes it. Only the second entry remains, and the count of 1 leads to
		/// "one left".
		/// </summary>
		[Fact]
		public void StoppedMachineStackStopsItsRunningMachineAndKeepsTheRest()
		{
			// 0, 1 add, 2 start, 3 running? (to 4, else 7), 4 stop, 5 one machine left? (to 6, else 7)
			StartMachineStackNode start = new StartMachineStackNode();
			start.key = new SchematicString("stopped");
			start.next = 3;
			IsMachineStackRunningNode running = new IsMachineStackRunningNode();
			running.key = new SchematicString("stopped");
			running.next = 4;
			running.nextFail = 7;
			StopMachineStackNode stop = new StopMachineStackNode();
			stop.key = new SchematicString("stopped");
			stop.stopRunningMachine = true;
			stop.next = 5;
			MachineStackCountNode count = new MachineStackCountNode();
			count.key = new SchematicString("stopped");
			count.check = new SchematicValueCheck(1);
			count.next = 6;
			count.nextFail = 7;
			MakinomSchematicAsset waiting = TestHost.Schematic(Wait(0.5f), Log("first"));
			waiting.name = "First Stacked";
			// This asset is built directly, so it is named and registered by hand the way Logging
			// does for its assets.
			Resources.Register(waiting.name, waiting);
			AddMachineToStackNode first = AddToStack("stopped", waiting);
			first.next = 1;
			AddMachineToStackNode second = AddToStack("stopped", Logging("Second Stacked", "second"));
			second.next = 2;
			TestHost.Boot(null, Linked(first, second, start, running, stop, count, Log("one left"), Log("wrong")));

			TestHost.Step(60);
			Assert.True(Logged("one left"));
			Assert.False(Logged("wrong") || Logged("first") || Logged("second"));
			// Stopping with stopRunningMachine leaves the stack not executing, even though one
			// entry remains.
			Assert.False(Maki.MachineHandler.GetStack("stopped").Executing);
			// Removing the stack keeps the "stopped" key from lingering in the machine handler.
			Maki.MachineHandler.RemoveStack("stopped");
		}

		[Fact]
		public void MachineStackNodesRemoveMachinesByObjectAndBySchematic()
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			// The stack checks and removals below refer to this object through
			// SchematicObjectType.Camera.
			camera.AddComponent<Camera>();
			MakinomSchematicAsset b = Logging("Stack Removed B", "b");
			// 0-2 add a, b and c (c on the camera), 3 has camera? (to 4), 4 remove camera, 5 has camera? (else 6),
			// 6 remove b, 7 has b? (else 8), 8 one left? (to 9), 9 start and wait, 10 log "done", 11 log "wrong"
			AddMachineToStackNode addC = AddToStack("removing", Logging("Stack Removed C", "c"));
			addC.usedObject.type = SchematicObjectType.Camera;
			StackContainsObjectNode hasCamera = new StackContainsObjectNode();
			hasCamera.key = new SchematicString("removing");
			hasCamera.usedObject.type = SchematicObjectType.Camera;
			hasCamera.next = 4;
			hasCamera.nextFail = 11;
			RemoveObjectFromStackNode removeCamera = new RemoveObjectFromStackNode();
			removeCamera.key = new SchematicString("removing");
			removeCamera.usedObject.type = SchematicObjectType.Camera;
			StackContainsObjectNode stillCamera = new StackContainsObjectNode();
			stillCamera.key = new SchematicString("removing");
			stillCamera.usedObject.type = SchematicObjectType.Camera;
			stillCamera.next = 11;
			stillCamera.nextFail = 6;
			RemoveSchematicFromStackNode removeB = new RemoveSchematicFromStackNode();
			removeB.key = new SchematicString("removing");
			((ReferenceAssetSource<MakinomSchematicAsset>)removeB.schematicAsset.settings).asset = b;
			StackContainsSchematicNode hasB = new StackContainsSchematicNode();
			hasB.key = new SchematicString("removing");
			((ReferenceAssetSource<MakinomSchematicAsset>)hasB.schematicAsset.settings).asset = b;
			hasB.next = 11;
			hasB.nextFail = 8;
			MachineStackCountNode count = new MachineStackCountNode();
			count.key = new SchematicString("removing");
			count.check = new SchematicValueCheck(1);
			count.next = 9;
			count.nextFail = 11;
			StartMachineStackNode start = new StartMachineStackNode();
			start.key = new SchematicString("removing");
			start.wait = true;
			BaseSchematicNode[] nodes = new BaseSchematicNode[] { AddToStack("removing", Logging("Stack Removed A", "a")),
				AddToStack("removing", b), addC, hasCamera, removeCamera, stillCamera, removeB, hasB, count, start, Log("done"), Log("wrong") };
			// Fills the plain forward links. For example, i = 4 gives removeCamera the next node
			// 5, stillCamera. Nodes 3, 5, 7 and 8 are branches with their own next and nextFail.
			foreach(int i in new int[] { 0, 1, 2, 4, 6, 9 })
			{
				nodes[i].next = i + 1;
			}
			TestHost.Boot(null, Linked(nodes));

			Assert.True(TestHost.RunMachines(60));
			// Only "a" may play: c was removed by its camera object, b by its schematic, and
			// "wrong" must never be reached by any failed check.
			Assert.Equal(new string[] { "a", "done" }, Debug.Messages.Select(m => m.text).Where(t => t.Length == 1 || t == "done" || t == "wrong"));
		}

		/// <summary>
		/// The same stack schematic runs on ten machines, each after seeding Unity's random
		/// generator with 1 to 10. Every run must play x, y and z once each, and the runs must not
		/// all use the same order.
		/// </summary>
		[Fact]
		public void ShuffledMachineStackRunsAllItsMachinesInChangingOrders()
		{
			ShuffleMachineStackNode shuffle = new ShuffleMachineStackNode();
			shuffle.key = new SchematicString("shuffled");
			StartMachineStackNode start = new StartMachineStackNode();
			start.key = new SchematicString("shuffled");
			start.wait = true;
			MakinomSchematicAsset asset = TestHost.Schematic(AddToStack("shuffled", Logging("Stack X", "x")),
				AddToStack("shuffled", Logging("Stack Y", "y")), AddToStack("shuffled", Logging("Stack Z", "z")),
				shuffle, start, Log("|"));
			TestHost.Boot(null);

			for(int seed = 1; seed <= 10; seed++)
			{
				Random.InitState(seed);
				Auto("Shuffling", asset).gameObject.SetActive(true);
				TestHost.Step(1);
			}
			// Joins the single-letter x, y, z and bar logs and splits on the bar, so a log of
			// "xzy|yxz|" gives ["xzy", "yxz"]. This only works if each run logs its letters and
			// bar before the next run logs.
			string[] orders = string.Concat(Debug.Messages.Select(m => m.text).Where(t => "xyz|".Contains(t) && t.Length == 1))
				.Split('|', System.StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal(10, orders.Length);
			// Sorting each order's letters must give "xyz", which holds only when every letter
			// appears exactly once.
			Assert.All(orders, o => Assert.Equal("xyz", string.Concat(o.OrderBy(c => c))));
			// More than one distinct order shows the shuffle changed the order for at least one
			// seed.
			Assert.True(orders.Distinct().Count() > 1);
		}

		// A schematic asset of the given schematic's settings and nodes, keeping the links they hold.
		private static MakinomSchematicAsset Built(Schematic schematic, params BaseSchematicNode[] nodes)
		{
			// Node links must already be set on the nodes, since the asset is loaded from the data
			// file taken from the schematic at this point.
			schematic.node = nodes;
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.SetData(schematic.GetData().GetDataFile("schematic", false));
			return asset;
		}

		// Logs the text in each tick.
		private static MakinomSchematicAsset Ticking(string text)
		{
			WaitNode wait = Wait(0);
			// Pointing the zero wait back at node 0, the log, makes the run loop forever instead
			// of ending.
			wait.next = 0;
			return Linked(Log(text, 1), wait);
		}

		private static string[] Texts(params string[] texts)
		{
			// Keeps the matching messages in log order, which the priority test reads as tick
			// order.
			return Debug.Messages.Select(m => m.text).Where(t => texts.Contains(t)).ToArray();
		}

		/// <summary>
		/// In each tick, a machine with priority 5 must run before one with priority 1, and both
		/// before a machine without priority.
		/// </summary>
		[Fact]
		public void PriorityMachinesTickBeforeTheOthersTheHighestFirst()
		{
			TestHost.Boot(null);
			AutoMachineComponent plain = Auto("Plain", Ticking("plain"));
			AutoMachineComponent low = Auto("Low", Ticking("low"));
			low.assetSetting.setPriority = true;
			low.assetSetting.priority = 1;
			AutoMachineComponent high = Auto("High", Ticking("high"));
			high.assetSetting.setPriority = true;
			high.assetSetting.priority = 5;
			plain.gameObject.SetActive(true);
			low.gameObject.SetActive(true);
			high.gameObject.SetActive(true);
			TestHost.Step(3);

			string[] texts = Texts("plain", "low", "high");
			// Skip keeps the last three messages, the final tick; with 9 matching messages it
			// skips 6 and compares the rest.
			Assert.Equal(new string[] { "high", "low", "plain" }, texts.Skip(texts.Length - 3));
		}

		/// <summary>
		/// The middle machine ends after its 0.1 second wait while the machines are being ticked.
		/// The machines around it tick every frame, so if its end made the walk skip the machine
		/// after it, "next" would log fewer times than "first".
		/// </summary>
		[Fact]
		public void MachineEndingInTheTickWalkLeavesTheNextOneItsTick()
		{
			TestHost.Boot(null);
			AutoMachineComponent first = Auto("First", Ticking("first"));
			AutoMachineComponent ending = Auto("Ending", TestHost.Schematic(Wait(0.1f)));
			AutoMachineComponent next = Auto("Next", Ticking("next"));
			first.gameObject.SetActive(true);
			ending.gameObject.SetActive(true);
			next.gameObject.SetActive(true);
			TestHost.Step(20);

			Assert.False(ending.IsRunning);
			Assert.Equal(Count("first"), Count("next"));
		}
		/// <summary>
		/// The same machine runs once with priority and then once without. Both runs must let
		/// RunMachines report true, so the first run has to leave the handler even though the
		/// second run is handled without priority.
		/// </summary>
		[Fact]
		public void MachinePlayedWithPriorityThenWithoutLeavesTheHandlerAtItsEnd()
		{
			TestHost.Boot(null);
			AutoMachineComponent machine = Auto("Switched", TestHost.Schematic(Wait(0.1f)));
			machine.assetSetting.setPriority = true;
			machine.gameObject.SetActive(true);
			Assert.True(TestHost.RunMachines(30));

			machine.assetSetting.setPriority = false;
			Assert.True(machine.StartMachine(null, null));
			Assert.True(TestHost.RunMachines(30));
		}

		[Fact]
		public void FrozenPauseHaltsTheWaitsOnGameTimeButNotThoseOnRealTime()
		{
			// freezePause on the game controls, together with the start schematic's pause node,
			// pauses the game.
			GameControlsSettings controls = new GameControlsSettings(null);
			controls.freezePause = true;
			PauseGameNode pause = new PauseGameNode();
			((SchematicBool_ValueType)pause.pause.settings).value = true;
			TestHost.Boot(TestHost.Project(controls), TestHost.Schematic(pause));
			Schematic realTime = new Schematic();
			// With both time scales turned off, this schematic's wait runs on real time and must
			// finish while the game is paused.
			realTime.useUnityTimeScale = false;
			realTime.useMakinomTimeScale = false;
			WaitNode realWait = Wait(0.2f);
			realWait.next = 1;
			Auto("Real Time", Built(realTime, realWait, Log("real time"))).gameObject.SetActive(true);
			Auto("Game Time", TestHost.Schematic(Wait(0.2f), Log("game time"))).gameObject.SetActive(true);

			TestHost.Step(30);
			Assert.True(Maki.Game.Paused);
			Assert.True(Logged("real time"));
			// The game-time wait of the same 0.2 seconds must still be pending because of the
			// frozen pause.
			Assert.False(Logged("game time"));
			Maki.Game.PauseGame(false, true, true);
			TestHost.Step(30);
			Assert.True(Logged("game time"));
		}

		/// <summary>
		/// With end slots enabled, stopIndex 2 sends a stopped run to node 2, the "stopped" log,
		/// instead of simply ending it. The wait's next of 1 makes the regular path end at
		/// "opened".
		/// </summary>
		[Fact]
		public void StopMachineComponentNodeStopsTheObjectsRunIntoItsStopSlot()
		{
			Schematic door = new Schematic();
			door.useEndSlots = true;
			door.stopIndex = 2;
			WaitNode wait = Wait(1);
			wait.next = 1;
			AutoMachineComponent machine = Auto("Hero", Built(door, wait, Log("opened"), Log("stopped")));
			StopMachineComponentNode stop = new StopMachineComponentNode();
			stop.usedObject.type = SchematicObjectType.Player;
			TestHost.Boot(null, TestHost.Schematic(Wait(0.2f), stop));
			// Making the machine's object the player is what lets the stop node, which targets the
			// player, find this machine.
			Maki.Game.Player.SetPlayer(machine.gameObject, false, false, false, false);
			machine.gameObject.SetActive(true);

			TestHost.Step(90);
			Assert.True(Logged("stopped"));
			Assert.False(Logged("opened"));
			Assert.False(machine.IsRunning);
		}

		/// <summary>
		/// The machine starts while "open" is true. Auto stop checks the condition every 0.1
		/// seconds, so clearing "open" must end the run before its one second wait logs. The
		/// Destroy end action must then remove the object.
		/// </summary>
		[Fact]
		public void AutoStopEndsTheRunWhenItsConditionsFailAndTheEndActionDestroysTheObject()
		{
			TestHost.Boot(null);
			Maki.Game.Variables.Set("open", true);
			AutoMachineComponent machine = Auto("Auto Stopped", TestHost.Schematic(Wait(1), Log("finished")));
			machine.conditionSetting.variableCondition = OpenCondition();
			machine.conditionSetting.checkVariables = true;
			machine.assetSetting.autoStop = true;
			machine.assetSetting.autoStopCheckTime = 0.1f;
			machine.assetSetting.endAction = MachineConditionFailType.Destroy;
			GameObject gameObject = machine.gameObject;
			gameObject.SetActive(true);

			TestHost.Step(10);
			Assert.True(machine.IsRunning);
			Maki.Game.Variables.Set("open", false);
			TestHost.Step(10);
			Assert.False(Logged("finished"));
			// Unity overloads == on objects so that a destroyed object compares equal to null.
			Assert.True(gameObject == null);
		}

		/// <summary>
		/// With checkConditions set, the restart node replays the schematic while "open" holds.
		/// </summary>
		[Fact]
		public void RestartSchematicNodeRunsAgainUntilTheMachinesConditionsFail()
		{
			TestHost.Boot(null);
			Maki.Game.Variables.Set("open", true);
			RestartSchematicNode restart = new RestartSchematicNode();
			restart.checkConditions = true;
			AutoMachineComponent machine = Auto("Restarting", TestHost.Schematic(Log("run"), restart));
			machine.conditionSetting.variableCondition = OpenCondition();
			machine.conditionSetting.checkVariables = true;
			machine.gameObject.SetActive(true);

			TestHost.Step(5);
			int runs = Count("run");
			Assert.True(runs > 1);
			Maki.Game.Variables.Set("open", false);
			TestHost.Step(5);
			// The test expects exactly one more "run" after "open" is cleared: the pass already
			// under way logs, then the restart's condition check fails and the machine stops.
			Assert.Equal(runs + 1, Count("run"));
			Assert.False(machine.IsRunning);
		}
		/// <summary>
		/// The start schematic calls the global machine and waits for it. A separate auto machine
		/// stops the global run after 0.2 seconds, so the waiting starter must go on and log while
		/// the global machine never logs.
		/// </summary>
		[Fact]
		public void StopGlobalMachineNodeStopsTheRunAndTheWaitingStarterGoesOn()
		{
			GlobalMachinesSettings machines = CallMachine("Stopped Global", TestHost.Schematic(Wait(1), Log("global done")));
			StartGlobalMachineNode call = new StartGlobalMachineNode();
			call.wait = true;
			TestHost.Boot(TestHost.Project(machines), TestHost.Schematic(call, Log("after global")));
			Auto("Stopper", TestHost.Schematic(Wait(0.2f), new StopGlobalMachineNode())).gameObject.SetActive(true);

			TestHost.Step(30);
			Assert.True(Logged("after global"));
			Assert.False(Logged("global done"));
		}
		/// <summary>
		/// A priority global machine is started without waiting and stopped by the very next node,
		/// before it ever ticks. RunMachines must still report true, so the stop has to end the
		/// machine even though it never ran.
		/// </summary>
		[Fact]
		public void PriorityGlobalMachineStoppedBeforeItsFirstTickStillEnds()
		{
			GlobalMachinesSettings machines = CallMachine("Early Stopped Global", TestHost.Schematic(Log("global ran")));
			machines.data[0].setPriority = true;
			StartGlobalMachineNode call = new StartGlobalMachineNode();
			call.wait = false;
			TestHost.Boot(TestHost.Project(machines), TestHost.Schematic(call, new StopGlobalMachineNode()));

			Assert.True(TestHost.RunMachines(30));
		}
		/// <summary>
		/// The start schematic sets the Makinom time scale to 0.5. The unscaled wait and the wait
		/// in a schematic with its own scale of 2 are expected to finish within 40 steps. The plain
		/// 0.5 second wait, slowed by the Makinom scale, must only finish in the later steps.
		/// </summary>
		[Fact]
		public void WaitsFollowTheMakinomTimeScaleUnlessTheSchematicIgnoresItAndTheSchematicsOwnScale()
		{
			ChangeTimeScaleNode slow = new ChangeTimeScaleNode();
			slow.origin = SchematicTimeOriginType.Makinom;
			slow.scaleValue = new SchematicFloat(0.5f);
			TestHost.Boot(null, TestHost.Schematic(slow));
			Schematic unscaled = new Schematic();
			unscaled.useMakinomTimeScale = false;
			WaitNode wait = Wait(0.5f);
			wait.next = 1;
			Auto("Unscaled", Built(unscaled, wait, Log("unscaled"))).gameObject.SetActive(true);
			ChangeTimeScaleNode fast = new ChangeTimeScaleNode();
			fast.origin = SchematicTimeOriginType.Schematic;
			fast.scaleValue = new SchematicFloat(2);
			Auto("Own Scale", TestHost.Schematic(fast, Wait(0.5f), Log("own scale"))).gameObject.SetActive(true);
			Auto("Scaled", TestHost.Schematic(Wait(0.5f), Log("scaled"))).gameObject.SetActive(true);

			TestHost.Step(40);
			Assert.True(Logged("unscaled") && Logged("own scale"));
			Assert.False(Logged("scaled"));
			TestHost.Step(30);
			Assert.True(Logged("scaled"));
			// Restoring the time scale leaves the engine at its normal speed after this test.
			Maki.Game.ResetTimeScale();
		}
	}
}
