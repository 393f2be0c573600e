/*
 * Drives the engine's game flow through TestHost and checks the results. Each test builds
 * settings, schematics and scene objects in code, boots the engine, and advances it by frames with
 * Step or RunMachines. It then reads the outcome from Debug's logged messages and from Maki's
 * game, state, control and machine objects. Most schematics end in log nodes whose text marks the
 * path that ran, so counting a text by exact match shows which branch ran and how often. The
 * engine is static state shared by every test, so it is reset before each test, and the Engine
 * collection keeps these tests from running in parallel.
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
	// The game's flow: starting and stopping the game, machines started by component events,
	// interaction, global machines, the random and chance nodes, blocking machines, local start
	// variables, actors and spawned prefabs.
	[Collection("Engine")]
	public class GameFlowTests
	{
		/// <summary>
		/// xUnit creates a new instance of the class for every test, so this Reset runs before each
		/// one. A test that loops over several setups has to call it again itself.
		/// </summary>
		public GameFlowTests()
		{
			EngineHost.Reset();
		}

		/// <summary>
		/// Builds a schematic whose only node logs text, names the asset and registers it in
		/// Resources under that same name. A machine component or global machine can then use it,
		/// and its runs can be counted with Count.
		/// </summary>
		private static MakinomSchematicAsset Logging(string name, string text)
		{
			MakinomSchematicAsset asset = TestHost.Schematic(Log(text));
			asset.name = name;
			Resources.Register(name, asset);
			return asset;
		}

		/// <summary>
		/// Counts logged messages whose text equals the given text exactly. Earlier messages from
		/// the same test are included, so the asserts compare running totals.
		/// </summary>
		private static int Count(string text)
		{
			return Debug.Messages.Count(m => m.text == text);
		}

		/// <summary>
		/// One Step runs the whole chain: start game, the running check passes to the "running"
		/// log, and the stop game node runs. The second check then fails to node 6, which logs
		/// "stopped". The "wrong" log at node 5 is reached only if either check takes its other
		/// exit, so the filtered list must be exactly "running" then "stopped". Both states are
		/// expected to be active afterwards: "playing" switched on by the new game and "over" by
		/// the stop.
		/// </summary>
		[Fact]
		public void StartGameAndStopGameNodesSetTheGameRunningAndItsStates()
		{
			GameStatesSettings states = new GameStatesSettings(null);
			states.data = new GameState[]
			{
				new GameState("playing", false, new GameStateChangeType[] { GameStateChangeType.NewGame }, new GameStateChangeType[0]),
				new GameState("over", false, new GameStateChangeType[] { GameStateChangeType.GameOver }, new GameStateChangeType[0])
			};
			// 0 start game, 1 running? (fails to 5), 2 log, 3 stop game,
			// 4 running? (succeeds to 5, fails to 6), 5 log "wrong", 6 log "stopped"
			StartGameNode start = new StartGameNode();
			start.next = 1;
			IsGameRunningNode running = new IsGameRunningNode();
			running.next = 2;
			// A failure here goes to "wrong": the game was just started, so this check should
			// pass.
			running.nextFail = 5;
			UnityConsoleNode log = Log("running");
			log.next = 3;
			StopGameNode stop = new StopGameNode();
			stop.next = 4;
			IsGameRunningNode stopped = new IsGameRunningNode();
			// The exits are reversed from the first check: success goes to "wrong" and failure to
			// "stopped", because after the stop node the game should no longer run.
			stopped.next = 5;
			stopped.nextFail = 6;
			TestHost.Boot(TestHost.Project(states), Linked(start, running, log, stop, stopped, Log("wrong"), Log("stopped")));

			TestHost.Step(1);
			// Running is already false because the stop node ran within this same single step.
			Assert.False(Maki.Game.Running);
			Assert.Equal(new string[] { "running", "stopped" }, Debug.Messages.Select(m => m.text).Where(t => t == "running" || t == "stopped" || t == "wrong"));
			Assert.True(Maki.GameStates.Get(0).IsActive);
			Assert.True(Maki.GameStates.Get(1).IsActive);
		}

		// without game states data, the default 'Game Running' state follows the new game and its stop
		[Fact]
		public void DefaultGameRunningStateFollowsNewGameAndStopGame()
		{
			// Project() gets no GameStatesSettings here, so index 0 holds the default state named
			// "Game Running".
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(new StartGameNode()));
			TestHost.Step(1);
			Assert.Equal("Game Running", Maki.GameStates.Get(0).name);
			Assert.True(Maki.GameStates.Get(0).IsActive);

			// Calling StopGame directly, outside any schematic, switches that state off without
			// another Step.
			Maki.Game.StopGame(false);
			Assert.False(Maki.GameStates.Get(0).IsActive);
		}

		[Fact]
		public void ComponentEventsStartTheirMachines()
		{
			TestHost.Boot(null);
			GameObject gameObject = new GameObject("Machines");
			// The object stays inactive while the components are added. On an active object, Unity
			// would run OnEnable as each AddComponent returns, before its schematic and start
			// settings are set.
			gameObject.SetActive(false);
			AutoMachineComponent enable = gameObject.AddComponent<AutoMachineComponent>();
			enable.assetSetting.schematicAsset = Logging("Enable Schematic", "enabled");
			enable.startSetting.isEnable = true;
			AutoMachineComponent destroy = gameObject.AddComponent<AutoMachineComponent>();
			destroy.assetSetting.schematicAsset = Logging("Destroy Schematic", "destroyed");
			destroy.startSetting.isDestroy = true;
			TickMachineComponent tick = gameObject.AddComponent<TickMachineComponent>();
			tick.assetSetting.schematicAsset = Logging("Tick Schematic", "tick");
			tick.startSetting.isUpdate = true;
			ApplicationMachineComponent quit = gameObject.AddComponent<ApplicationMachineComponent>();
			quit.assetSetting.schematicAsset = Logging("Quit Schematic", "quit");
			quit.startSetting.isQuit = true;
			// The ball hits this collider. Each machine component uses its own schematic and log
			// text, so the five events can be counted apart.
			gameObject.AddComponent<BoxCollider>();
			CollisionMachineComponent collision = gameObject.AddComponent<CollisionMachineComponent>();
			collision.assetSetting.schematicAsset = Logging("Collision Schematic", "hit");
			collision.startSetting.isCollisionEnter = true;
			collision.startSetting.startByOther = true;

			gameObject.SetActive(true);
			// Five steps give five "tick" runs, one per update. The enable machine ran once on
			// activation, and nothing has touched the collider yet.
			TestHost.Step(5);
			Assert.Equal(1, Count("enabled"));
			Assert.Equal(5, Count("tick"));
			Assert.Equal(0, Count("hit"));

			GameObject ball = new GameObject("Ball");
			// The ball starts 3 units left of the object and moves right at 10 units per second
			// without gravity. Its Rigidbody is what lets Unity report the collision. The 30 steps
			// must bring exactly one collision enter.
			ball.transform.position = new Vector3(-3, 0, 0);
			ball.AddComponent<BoxCollider>();
			Rigidbody body = ball.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.velocity = new Vector3(10, 0, 0);
			TestHost.Step(30);
			Assert.Equal(1, Count("hit"));

			Assert.Equal(0, Count("quit"));
			// Quit delivers the application quit event immediately, so the count changes without a
			// Step.
			EngineHost.Quit();
			Assert.Equal(1, Count("quit"));
			Assert.Equal(0, Count("destroyed"));
			// Unity's Object.Destroy takes effect later in the frame, so the destroy machine's log
			// appears only after the following steps.
			Object.Destroy(gameObject);
			TestHost.Step(2);
			Assert.Equal(1, Count("destroyed"));
		}

		[Fact]
		public void InteractionKeyStartsTheNearestMachineInTheControllersRange()
		{
			// The player gets a trigger sphere of radius 2 at the origin and a kinematic
			// Rigidbody, which Unity needs for trigger events. The controller picks the nearest
			// machine. The boxes at x = 1.5 and x = -0.5 are in range, and the one at x = 10 is
			// not. So the box at distance 0.5 must win over the one at 1.5.
			TestHost.Boot(null, null, true);
			GameObject player = new GameObject("Player");
			SphereCollider range = player.AddComponent<SphereCollider>();
			range.isTrigger = true;
			range.radius = 2;
			player.AddComponent<Rigidbody>().isKinematic = true;
			player.AddComponent<InteractionController>().interactWithNearest = true;
			Maki.Game.Player.SetPlayer(player, false, false, false, false);
			// the middle one enters the controller's trigger first, the near one is nearer
			Interactive("Middle", 1.5f, "middle");
			Interactive("Near", -0.5f, "near");
			Interactive("Far", 10, "far");
			// Three steps let the trigger entries register. No key is down yet, so nothing may
			// run.
			TestHost.Step(3);
			Assert.Equal(0, Count("near"));

			// Return is held for two steps and then released. The near box's machine must start
			// exactly once, and neither other machine may run.
			Input.SetKey(KeyCode.Return, true);
			TestHost.Step(2);
			Input.SetKey(KeyCode.Return, false);
			TestHost.Step(2);
			Assert.Equal(1, Count("near"));
			Assert.Equal(0, Count("middle") + Count("far"));
		}

		// without a range limit the nearest selection key selects the nearest object at any distance
		[Fact]
		public void NearestSelectionKeyWithoutARangeSelectsTheNearestObject()
		{
			// The first Boot gives a running project, so the key and control settings can be
			// built. The second Boot then uses them. nearestKey = 2 refers to the third InputKey,
			// "Select" on Tab.
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			keys.data = new InputKey[] { new InputKey("Pause", KeyCode.Escape, KeyCode.None),
				new InputKey("Interact", KeyCode.Return, KeyCode.None), new InputKey("Select", KeyCode.Tab, KeyCode.None) };
			GameControlsSettings controls = new GameControlsSettings(null);
			controls.objectSelection.useNearestKey = true;
			controls.objectSelection.nearestKey = 2;
			TestHost.Boot(TestHost.Project(keys, controls), null, true);
			Maki.Game.Player.SetPlayer(new GameObject("Player"), false, false, false, false);
			// Both selectable objects lie on the z axis, 40 and 20 units from the player at the
			// origin. With no range limit, the one at 20, named "Near", must be selected after one
			// step with Tab down.
			new GameObject("Far", typeof(SelectableObject)).transform.position = new Vector3(0, 0, 40);
			new GameObject("Near", typeof(SelectableObject)).transform.position = new Vector3(0, 0, 20);
			TestHost.Step(1);

			Input.SetKey(KeyCode.Tab, true);
			TestHost.Step(1);

			Assert.Equal("Near", Maki.Game.Interactions.Selected.name);
		}

		[Fact]
		public void MouseDownOnTheObjectUnderTheMouseStartsItsInteractionMachine()
		{
			TestHost.Boot(null, null, true);
			GameObject camera = new GameObject("Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			GameObject button = new GameObject("Button");
			// A new camera at the origin looks along +z, so the button at z = 10 lies straight
			// ahead of it.
			button.transform.position = new Vector3(0, 0, 10);
			button.AddComponent<BoxCollider>();
			InteractionMachineComponent machine = button.AddComponent<InteractionMachineComponent>();
			machine.assetSetting.schematicAsset = Logging("Button Schematic", "clicked");
			machine.startSetting.isMouseDown = true;
			// a click beside the object, then one on it
			Input.SetMouseButton(0, true);
			TestHost.Step(2);
			// The button is released before the pointer moves onto the object. Moving the pointer
			// alone must start nothing; only the next press, made over the object, may start the
			// machine.
			Input.SetMouseButton(0, false);
			// WorldToScreenPoint gives the screen point where the button's centre is drawn, so the
			// pointer now lies over its collider.
			Input.SetMousePosition(Camera.main.WorldToScreenPoint(button.transform.position));
			TestHost.Step(2);
			Assert.Equal(0, Count("clicked"));
			Input.SetMouseButton(0, true);
			TestHost.Step(2);
			Assert.Equal(1, Count("clicked"));
		}

		private static void Interactive(string name, float x, string text)
		{
			// Places a box collider at x on the x axis, with a machine started by interaction that
			// logs text. Each call registers its own schematic under the name plus " Schematic".
			GameObject gameObject = new GameObject(name);
			gameObject.transform.position = new Vector3(x, 0, 0);
			gameObject.AddComponent<BoxCollider>();
			InteractionMachineComponent machine = gameObject.AddComponent<InteractionMachineComponent>();
			machine.assetSetting.schematicAsset = Logging(name + " Schematic", text);
			machine.startSetting.isInteract = true;
		}

		private static GlobalMachine Global(GlobalMachineType type, MakinomSchematicAsset asset)
		{
			// Builds a global machine of the given type, taking its schematic from a reference
			// asset source. The cast throws InvalidCastException if the machine's schematic
			// settings are of another source type.
			GlobalMachine machine = new GlobalMachine();
			machine.type = type;
			((ReferenceAssetSource<MakinomSchematicAsset>)machine.schematicAsset.settings).asset = asset;
			return machine;
		}

		[Fact]
		public void AutoGlobalMachineWaitsItsTimeoutAndConditionAndANodeCallsAnotherAndWaits()
		{
			// Index 0 is an auto machine with a 0.5 second timeout and a bool condition on the
			// variable "open". Index 1 is a call machine that waits 0.25 seconds and logs
			// "called". The main schematic calls id 1 with wait set, so "after call" must follow
			// "called". "auto" stays silent while "open" is unset, and is still silent three steps
			// after it turns true; only after 30 more steps has it run.
			GlobalMachine auto = Global(GlobalMachineType.Auto, Logging("Auto Global", "auto"));
			auto.timeout = 0.5f;
			CheckVariable open = new CheckVariable();
			open.checkVariable.type = VariableType.Bool;
			open.checkVariable.variable.key = new StringValue("open");
			auto.variables.variable = new CheckVariable[] { open };
			WaitNode wait = new WaitNode();
			wait.time = new SchematicFloat(0.25f);
			MakinomSchematicAsset called = TestHost.Schematic(wait, Log("called"));
			called.name = "Called Global";
			Resources.Register(called.name, called);
			GlobalMachinesSettings machines = new GlobalMachinesSettings(null);
			machines.data = new GlobalMachine[] { auto, Global(GlobalMachineType.Call, called) };
			StartGlobalMachineNode call = new StartGlobalMachineNode();
			call.id = 1;
			call.wait = true;
			TestHost.Boot(TestHost.Project(machines), TestHost.Schematic(call, Log("after call")));

			TestHost.Step(45);
			Assert.Equal(new string[] { "called", "after call" },
				Debug.Messages.Select(m => m.text).Where(t => t == "called" || t == "after call"));
			Assert.Equal(0, Count("auto"));
			Maki.Game.Variables.Set("open", true);
			TestHost.Step(3);
			Assert.Equal(0, Count("auto"));
			TestHost.Step(30);
			Assert.True(Count("auto") > 0);
		}

		// the caller goes on from the first run's end straight into a second call of the same
		// machine, and waits for that run's end too
		[Fact]
		public void GlobalMachineCalledAgainFromTheEndOfItsRunReportsTheSecondEnd()
		{
			// The called machine waits 0.1 seconds and logs "called". Two start nodes in a row
			// call it with wait on, so the second call starts just as the first run ends and must
			// still hold the caller until its own end. RunMachines must report true within 60
			// steps, with two "called" logs and the final log.
			WaitNode wait = new WaitNode();
			wait.time = new SchematicFloat(0.1f);
			GlobalMachinesSettings machines = new GlobalMachinesSettings(null);
			machines.data = new GlobalMachine[] { Global(GlobalMachineType.Call, TestHost.Schematic(wait, Log("called"))) };
			StartGlobalMachineNode first = new StartGlobalMachineNode();
			first.wait = true;
			StartGlobalMachineNode second = new StartGlobalMachineNode();
			second.wait = true;
			TestHost.Boot(TestHost.Project(machines), TestHost.Schematic(first, second, Log("after calls")));

			Assert.True(TestHost.RunMachines(60));
			Assert.Equal(2, Count("called"));
			Assert.True(Logged("after calls"));
		}

		[Fact]
		public void RandomAndChanceNodesReachEachOfTheirOutputs()
		{
			// 0 random to 1, 2 or 3; 1-3 log, then 4 chance: 0-50 to 5, 50-100 to 6
			RandomNode random = new RandomNode();
			// The random node picks one of these node indices, which are the logs "r0" to "r2".
			random.random = new int[] { 1, 2, 3 };
			ChanceNode chance = new ChanceNode();
			SchematicChanceNextNode low = new SchematicChanceNextNode();
			low.minimum = new SchematicFloat(0);
			low.maximum = new SchematicFloat(50);
			low.next = 5;
			SchematicChanceNextNode high = new SchematicChanceNextNode();
			high.minimum = new SchematicFloat(50);
			high.maximum = new SchematicFloat(100);
			high.next = 6;
			// The two ranges split 0 to 100 at 50, so any roll in that span falls into a range.
			chance.range = new SchematicChanceNextNode[] { low, high };
			BaseSchematicNode[] nodes = new BaseSchematicNode[] { random, Log("r0"), Log("r1"), Log("r2"), chance, Log("low"), Log("high") };
			// Each random target continues to the chance node at index 4.
			for(int i = 1; i < 4; i++)
			{
				nodes[i].next = 4;
			}
			MakinomSchematicAsset asset = Linked(nodes);
			TestHost.Boot(null);

			// Seeds 1 to 20 make the picks repeatable. Each pass activates a new auto machine with
			// the same schematic, which runs within one step. The sums show that each run took
			// exactly one random exit and one chance exit. The positive counts show that every
			// exit was taken across these 20 seeds.
			for(int seed = 1; seed <= 20; seed++)
			{
				Random.InitState(seed);
				Auto("Random", asset).gameObject.SetActive(true);
				TestHost.Step(1);
			}
			Assert.Equal(20, Count("r0") + Count("r1") + Count("r2"));
			Assert.True(Count("r0") > 0 && Count("r1") > 0 && Count("r2") > 0);
			Assert.Equal(20, Count("low") + Count("high"));
			Assert.True(Count("low") > 0 && Count("high") > 0);
		}

		[Fact]
		public void ABlockingMachineStartedByANodeBlocksOtherBlockingMachinesUntilItEnds()
		{
			// The blocker waits 0.5 seconds before logging. Both it and the tick machine run as
			// blocking machines, so a tick cannot start while the blocker runs.
			WaitNode wait = new WaitNode();
			wait.time = new SchematicFloat(0.5f);
			MakinomSchematicAsset blocker = TestHost.Schematic(wait, Log("blocker done"));
			blocker.name = "Blocker Schematic";
			Resources.Register(blocker.name, blocker);
			StartMachineNode start = new StartMachineNode();
			((ReferenceAssetSource<MakinomSchematicAsset>)start.machineStart.schematicAsset.settings).asset = blocker;
			start.machineStart.executionType = MachineExecutionType.Blocking;
			TestHost.Boot(null, TestHost.Schematic(start, Log("after start")));
			GameObject gameObject = new GameObject("Ticking");
			gameObject.SetActive(false);
			TickMachineComponent tick = gameObject.AddComponent<TickMachineComponent>();
			tick.assetSetting.schematicAsset = Logging("Tick Schematic", "tick");
			tick.assetSetting.executionType = MachineExecutionType.Blocking;
			tick.startSetting.isUpdate = true;
			gameObject.SetActive(true);

			TestHost.Step(10);
			// After 10 steps the handler reports blocked and state index 3 is active. The start
			// node still holds the main schematic, and no tick has run. After 40 more steps the
			// blocker is done, the main schematic has moved on, state 3 is off again and ticks
			// resume.
			Assert.True(Maki.MachineHandler.IsBlocked);
			Assert.True(Maki.GameStates.Get(3).IsActive);
			Assert.Equal(0, Count("after start"));
			Assert.Equal(0, Count("tick"));
			TestHost.Step(40);
			Assert.Equal(1, Count("blocker done"));
			Assert.Equal(1, Count("after start"));
			Assert.False(Maki.GameStates.Get(3).IsActive);
			Assert.True(Count("tick") > 0);
		}

		// StartMachineNode on two gates (an actor found by tag): single runs one machine after the
		// other, multi runs both at once; either way the node waits for them all.
		[Fact]
		public void StartMachineNodeRunsSingleMachinesInTurnAndMultiMachinesTogether()
		{
			// The same setup runs for Single and then Multi. Reset is called on each pass, because
			// the constructor reset only before the first.
			foreach(MachineExecutionType type in new MachineExecutionType[] { MachineExecutionType.Single, MachineExecutionType.Multi })
			{
				EngineHost.Reset();
				new GameObject("Gate A").tag = "Gate";
				new GameObject("Gate B").tag = "Gate";
				StartMachineNode start = new StartMachineNode();
				((ReferenceAssetSource<MakinomSchematicAsset>)start.machineStart.schematicAsset.settings).asset = TestHost.Schematic(Wait(0.2f), Log("gate"));
				start.machineStart.executionType = type;
				// The machine starts on the actor's objects, the two "Gate" objects found by tag.
				start.usedObject = new SchematicObjectSelection(SchematicObjectType.Actor);
				start.useSameObject = true;
				// The schematic is built by hand so it can have an actor. SetData with the data
				// file from GetData gives the asset that content.
				Schematic schematic = new Schematic();
				schematic.actor = new SchematicActor[] { Actor(FindObjectType.Tag, "Gate", true) };
				schematic.node = new BaseSchematicNode[] { start, Log("all") };
				start.next = 1;
				MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
				asset.SetData(schematic.GetData().GetDataFile("schematic", false));
				TestHost.Boot(null, asset);

				// After 6 steps the node has not finished, so "all" is absent. After 12 more,
				// Multi has run both gates, while Single has finished one and is in the second.
				// RunMachines then lets every run end, giving two "gate" logs and one "all".
				TestHost.Step(6);
				Assert.Equal(0, Count("all"));
				TestHost.Step(12);
				Assert.Equal(type == MachineExecutionType.Multi ? 2 : 1, Count("gate"));
				Assert.True(TestHost.RunMachines(60));
				Assert.Equal(2, Count("gate"));
				Assert.Equal(1, Count("all"));
			}
		}

		[Fact]
		public void CheckValueNodeBranchesOnALocalStartVariableHandedInByTheMachineComponent()
		{
			// 0 speed == 3? to 1 ("three"), else to 2 ("other")
			CheckValueNode check = new CheckValueNode();
			// The compared value is read from a float variable, and its settings are fetched
			// through a cast to set the key. Local origin reads the machine's local variables,
			// which the start variable below fills.
			check.value = new SchematicFloat(typeof(SchematicFloat_FloatVariableType));
			SchematicVariableGet speed = ((SchematicFloat_FloatVariableType)check.value.settings).variable;
			speed.origin = ListVariableOrigin.Local;
			speed.key = new SchematicString("speed");
			check.check.value = new SchematicFloat(3);
			check.next = 1;
			check.nextFail = 2;
			MakinomSchematicAsset asset = Linked(check, Log("three"), Log("other"));
			TestHost.Boot(null);
			// Each value gets a new auto machine with start variable "speed", activated and
			// stepped once. 3 must take the success branch and 5 the fail branch, in that order.
			foreach(float value in new float[] { 3, 5 })
			{
				AutoMachineComponent machine = Auto("Machine", asset);
				machine.startVariableSetting.startVariable = new MachineBaseStartVariable[] { new MachineFloatStartVariable("speed", value) };
				machine.gameObject.SetActive(true);
				TestHost.Step(1);
			}
			Assert.Equal(new string[] { "three", "other" }, Debug.Messages.Select(m => m.text).Where(t => t == "three" || t == "other"));
		}

		[Fact]
		public void ActorsFoundByNameAndTagGetPrefabsThatAreDestroyedAtTheSchematicsEnd()
		{
			GameObject coin = new GameObject("Coin");
			// The registered "Coin" object is the prefab. Its own name has no "(", so Coins()
			// finds only copies of it. "Hero" is found by name at x = 1, and the "Enemy"-tagged
			// "Foe" by tag at x = 2.
			Resources.Register("Coin", coin);
			GameObject hero = new GameObject("Hero");
			hero.transform.position = new Vector3(1, 0, 0);
			GameObject enemy = new GameObject("Foe");
			enemy.tag = "Enemy";
			enemy.transform.position = new Vector3(2, 0, 0);
			Schematic schematic = new Schematic();
			schematic.actor = new SchematicActor[] { Actor(FindObjectType.Name, "Hero"), Actor(FindObjectType.Tag, "Enemy") };
			SchematicPrefab prefab = new SchematicPrefab();
			((ReferenceAssetSource<GameObject>)prefab.prefab[0].prefab.settings).asset = coin;
			schematic.prefab = new SchematicPrefab[] { prefab };
			// destroyPrefabs removes the schematic's spawned prefabs when it ends. The closing 0.5
			// second wait keeps the schematic running so the coins can be checked first.
			schematic.destroyPrefabs = true;
			WaitNode wait = new WaitNode();
			wait.time = new SchematicFloat(0.5f);
			// Spawn(0, 1) spawns at actor 0 and goes on to node 1. Spawn(1, 2) spawns at actor 1
			// and goes on to the wait at node 2.
			schematic.node = new BaseSchematicNode[] { Spawn(0, 1), Spawn(1, 2), wait };
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.SetData(schematic.GetData().GetDataFile("schematic", false));
			TestHost.Boot(null, asset);

			TestHost.Step(5);
			// The sorted x positions are 1 and 2, the hero's and the foe's, so each coin was
			// placed at its own actor.
			Assert.Equal(new float[] { 1, 2 }, Coins().Select(c => c.transform.position.x).OrderBy(x => x));
			TestHost.Step(40);
			// Forty steps later the wait is over, the schematic has ended and no copy remains.
			Assert.Empty(Coins());
		}

		private static SpawnPrefabNode Spawn(int actor, int next)
		{
			SpawnPrefabNode spawn = new SpawnPrefabNode();
			spawn.useObject.type = SchematicObjectType.Actor;
			spawn.useObject.actorID = actor;
			spawn.next = next;
			return spawn;
		}

		private static GameObject[] Coins()
		{
			// Unity names an instantiated copy of "Coin" as "Coin(Clone)", which this prefix
			// matches, while the prefab itself does not.
			return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name.StartsWith("Coin(")).ToArray();
		}

		[Fact]
		public void RepeatingAutoMachineWaitsForItsGameStateAndRepeatsAfterItsDelay()
		{
			GameStatesSettings states = new GameStatesSettings(null);
			states.data = new GameState[] { new GameState("playing", false, new GameStateChangeType[] { GameStateChangeType.NewGame }, new GameStateChangeType[0]) };
			// The main schematic starts the game only after a 0.5 second wait. The machine checks
			// one default game state condition, and the test expects it to fail until the new game
			// activates "playing".
			TestHost.Boot(TestHost.Project(states), TestHost.Schematic(Wait(0.5f), new StartGameNode()));
			GameObject gameObject = new GameObject("Repeating");
			gameObject.SetActive(false);
			AutoMachineComponent machine = gameObject.AddComponent<AutoMachineComponent>();
			machine.assetSetting.schematicAsset = Logging("Repeat Schematic", "repeat");
			machine.startSetting.isStart = true;
			machine.startSetting.repeatExecution = true;
			machine.startSetting.repeatDelay = 0.25f;
			machine.startSetting.checkGameStates = true;
			machine.startSetting.gameStates = new GameStateCondition();
			machine.startSetting.gameStates.gameState = new GameStateConditionCheck[] { new GameStateConditionCheck() };
			gameObject.SetActive(true);

			// No run occurs in the first 25 steps. The loop then steps, at most 60 times, until
			// the first run. After that, 10 steps stay inside the 0.25 second repeat delay and 20
			// do not, giving counts of 1 and then 2.
			TestHost.Step(25);
			Assert.Equal(0, Count("repeat"));
			for(int i = 0; i < 60 && Count("repeat") == 0; i++)
			{
				TestHost.Step(1);
			}
			Assert.Equal(1, Count("repeat"));
			TestHost.Step(10);
			Assert.Equal(1, Count("repeat"));
			TestHost.Step(10);
			Assert.Equal(2, Count("repeat"));
		}

		[Fact]
		public void RenderMachinesStartWhenTheirRendererEntersAndLeavesTheMainCamerasView()
		{
			TestHost.Boot(null);
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			GameObject box = new GameObject("Box");
			// A new camera looks along +z, so at z = -10 the box is behind it. The test expects no
			// event while the box has never been in view.
			box.transform.position = new Vector3(0, 0, -10);
			box.AddComponent<MeshRenderer>();
			RenderMachineComponent visible = box.AddComponent<RenderMachineComponent>();
			visible.assetSetting.schematicAsset = Logging("Visible Schematic", "visible");
			visible.startSetting.isBecameVisible = true;
			RenderMachineComponent invisible = box.AddComponent<RenderMachineComponent>();
			invisible.assetSetting.schematicAsset = Logging("Invisible Schematic", "invisible");
			invisible.startSetting.isBecameInvisible = true;

			TestHost.Step(3);
			Assert.Equal(0, Count("visible") + Count("invisible"));
			// At z = 10 the box is in front of the camera, so "visible" starts once. Moving it
			// back starts "invisible" once and leaves "visible" at 1.
			box.transform.position = new Vector3(0, 0, 10);
			TestHost.Step(2);
			Assert.Equal(1, Count("visible"));
			Assert.Equal(0, Count("invisible"));
			box.transform.position = new Vector3(0, 0, -10);
			TestHost.Step(2);
			Assert.Equal(1, Count("visible"));
			Assert.Equal(1, Count("invisible"));
		}

		[Fact]
		public void ApplicationMachinesStartOnLosingTheFocusAndOnPausing()
		{
			TestHost.Boot(null);
			GameObject gameObject = new GameObject("Application");
			ApplicationMachineComponent focus = gameObject.AddComponent<ApplicationMachineComponent>();
			focus.assetSetting.schematicAsset = Logging("Focus Schematic", "focus lost");
			focus.startSetting.isFocusLost = true;
			ApplicationMachineComponent pause = gameObject.AddComponent<ApplicationMachineComponent>();
			pause.assetSetting.schematicAsset = Logging("Pause Schematic", "paused");
			pause.startSetting.isPaused = true;
			TestHost.Step(1);

			// Gaining focus and unpausing start nothing. Losing focus and pausing each start their
			// own machine immediately, without a Step, and neither starts the other's machine.
			EngineHost.Focus(true);
			EngineHost.Pause(false);
			Assert.Equal(0, Count("focus lost") + Count("paused"));
			EngineHost.Focus(false);
			Assert.Equal(1, Count("focus lost"));
			Assert.Equal(0, Count("paused"));
			EngineHost.Pause(true);
			Assert.Equal(1, Count("paused"));
		}

		[Fact]
		public void AnimationMachineStartsOnAnAnimationEventWhoseStringParameterMatches()
		{
			TestHost.Boot(null);
			GameObject gameObject = new GameObject("Animated");
			AnimationMachineComponent machine = gameObject.AddComponent<AnimationMachineComponent>();
			machine.assetSetting.schematicAsset = Logging("Animation Schematic", "event");
			machine.startSetting.isAnimationEventString = true;
			machine.startSetting.checkStringParameter = true;
			machine.startSetting.stringParameterValue = new StringValue("open");
			TestHost.Step(1);

			// an animation event calls its function by name with its parameter on the object's scripts
			gameObject.SendMessage("StartAnimationEvent", "close");
			Assert.Equal(0, Count("event"));
			gameObject.SendMessage("StartAnimationEvent", "open");
			Assert.Equal(1, Count("event"));

			// an event without a parameter calls the function without one
			AnimationMachineComponent plain = gameObject.AddComponent<AnimationMachineComponent>();
			plain.assetSetting.schematicAsset = Logging("Plain Schematic", "plain event");
			plain.startSetting.isAnimationEvent = true;
			TestHost.Step(1);
			gameObject.SendMessage("StartAnimationEvent");
			Assert.Equal(1, Count("plain event"));
		}

		[Fact]
		public void KeyGlobalMachineStartsWhenItsInputKeyIsPressed()
		{
			// the keys' names are language data, made with a running project as the editor does
			TestHost.Boot(null);
			// The only key is "Jump" on Space. The Key global machine's settings are left as
			// built. One step with Space down, then release, must start it exactly once.
			InputKeysSettings keys = new InputKeysSettings(null);
			keys.data = new InputKey[] { new InputKey("Jump", KeyCode.Space, KeyCode.None) };
			GlobalMachinesSettings machines = new GlobalMachinesSettings(null);
			machines.data = new GlobalMachine[] { Global(GlobalMachineType.Key, Logging("Key Global", "jumped")) };
			TestHost.Boot(TestHost.Project(keys, machines));

			TestHost.Step(3);
			Assert.Equal(0, Count("jumped"));
			Input.SetKey(KeyCode.Space, true);
			TestHost.Step(1);
			Input.SetKey(KeyCode.Space, false);
			TestHost.Step(3);
			Assert.Equal(1, Count("jumped"));
		}

		[Fact]
		public void SceneGlobalMachinesRunInTheOldSceneAndInTheLoadedOne()
		{
			// Registering "Level 2" makes it loadable, with its builder creating a "Floor" object.
			// "leaving" runs in the old scene before the fade, and "arrived" runs with default
			// settings. So the filtered log must read "leaving" then "arrived", and the active
			// scene must be "Level 2".
			UnityEngine.SceneManagement.SceneManager.RegisterScene("Level 2", () => new GameObject("Floor"));
			GlobalMachine leaving = Global(GlobalMachineType.Scene, Logging("Leaving Global", "leaving"));
			leaving.inOldScene = true;
			leaving.beforeFade = true;
			GlobalMachine arrived = Global(GlobalMachineType.Scene, Logging("Arrived Global", "arrived"));
			GlobalMachinesSettings machines = new GlobalMachinesSettings(null);
			machines.data = new GlobalMachine[] { leaving, arrived };
			LoadSceneNode load = new LoadSceneNode();
			load.useFadeIn = false;
			load.target[0].sceneName = new SchematicString("Level 2");
			TestHost.Boot(TestHost.Project(machines), TestHost.Schematic(load));

			Assert.True(TestHost.RunMachines(120));
			Assert.Equal("Level 2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.Equal(new string[] { "leaving", "arrived" },
				Debug.Messages.Select(m => m.text).Where(t => t == "leaving" || t == "arrived"));
		}

		private static PauseGameNode Pause(bool pause)
		{
			PauseGameNode node = new PauseGameNode();
			((SchematicBool_ValueType)node.pause.settings).value = pause;
			return node;
		}

		// a new game resets the game time; pausing (default controls: pause time) stops the game
		// time, blocks the controls and activates the default "Game Paused" state until unpaused
		[Fact]
		public void PauseGameNodeStopsTheGameTimeBlocksControlsAndSetsThePausedState()
		{
			// The game time is set to 100 before StartGameNode runs. The later range checks near
			// 0.5 and 1 hold only if the new game reset it.
			SetGameTimeNode time = new SetGameTimeNode();
			time.value = new SchematicFloat(100);
			TestHost.Boot(TestHost.Project(), TestHost.Schematic(time, new StartGameNode(), Wait(0.5f),
				Pause(true), Wait(0.5f), Pause(false), Wait(0.5f), Log("done")));

			// Forty-five steps reach the pause between two 0.5 second waits. State 1 is active,
			// controls are blocked and state 4 is off. The game time, about 0.5 since the new
			// game, does not move over 5 more steps.
			TestHost.Step(45);
			Assert.True(Maki.GameStates.Get(1).IsActive);
			Assert.True(Maki.Control.Blocked);
			Assert.False(Maki.GameStates.Get(4).IsActive);
			float paused = Maki.Game.GameTime;
			Assert.InRange(paused, 0.4f, 0.6f);
			TestHost.Step(5);
			Assert.Equal(paused, Maki.Game.GameTime);
			// After the run the pause is undone. The game time is near 1: 0.5 before the pause
			// plus the 0.5 wait after it, with the paused 0.5 left out.
			Assert.True(TestHost.RunMachines(120));
			Assert.True(Logged("done"));
			Assert.False(Maki.GameStates.Get(1).IsActive);
			Assert.False(Maki.Control.Blocked);
			Assert.True(Maki.GameStates.Get(4).IsActive);
			Assert.InRange(Maki.Game.GameTime, 0.9f, 1.2f);
		}

		private static void Press(KeyCode key)
		{
			// One step with the key down and one with it up form a single press.
			Input.SetKey(key, true);
			TestHost.Step(1);
			Input.SetKey(key, false);
			TestHost.Step(1);
		}

		// the pause key toggles the pause only while the game runs; a freeze pause without pause
		// time stops Unity's time while the game time goes on
		[Fact]
		public void PauseKeyTogglesAFreezePauseOnlyWhileTheGameRuns()
		{
			TestHost.Boot(null);
			InputKeysSettings keys = new InputKeysSettings(null);
			keys.data = new InputKey[] { new InputKey("Pause", KeyCode.Escape, KeyCode.None) };
			GameControlsSettings controls = new GameControlsSettings(null);
			controls.pauseTime = false;
			controls.freezePause = true;
			// The schematic stops the game, waits 0.2 seconds and starts it again. The first press
			// falls while the game is stopped and must not pause. After RunMachines the game runs,
			// so the next press pauses. With freezePause, Unity's timeScale drops to 0, yet with
			// pauseTime off GameTime still grows. A third press unpauses and restores timeScale to
			// 1.
			TestHost.Boot(TestHost.Project(keys, controls), TestHost.Schematic(new StopGameNode(), Wait(0.2f), new StartGameNode()));

			TestHost.Step(2);
			Press(KeyCode.Escape);
			Assert.False(Maki.Game.Paused);
			Assert.True(TestHost.RunMachines(30));
			Press(KeyCode.Escape);
			Assert.True(Maki.Game.Paused);
			Assert.Equal(0, Time.timeScale);
			float time = Maki.Game.GameTime;
			TestHost.Step(10);
			Assert.True(Maki.Game.GameTime > time);
			Press(KeyCode.Escape);
			Assert.False(Maki.Game.Paused);
			Assert.Equal(1, Time.timeScale);
		}

		private static ChangeGameStateNode Day(ActiveType change)
		{
			// Builds a change node holding a single state change of the given kind, leaving the
			// targeted state at the change's default.
			ChangeGameStateNode node = new ChangeGameStateNode();
			GameStateChange day = new GameStateChange();
			day.change = change;
			node.stateChange = new GameStateChange[] { day };
			return node;
		}

		// an auto global machine's game state condition (a template checking a state inactive) is
		// checked anew at each timeout, following the state's changes
		[Fact]
		public void AutoGlobalMachineFollowsItsGameStateTemplateAsTheStateChanges()
		{
			// "day" is the only state. The template "night" requires a state to be Inactive, and
			// the auto machine's condition refers to a template. The schematic turns day on, off
			// 0.5 seconds later, then on again. With a 0.1 second timeout, the machine must not
			// run in the first 25 steps while day is on. It must run at least once in the next 40
			// steps while day is off, and must add no runs in the last 20 after day is back.
			GameStatesSettings states = new GameStatesSettings(null);
			states.data = new GameState[] { new GameState("day") };
			GameStateConditionTemplatesSettings templates = new GameStateConditionTemplatesSettings(null);
			templates.data = new GameStateConditionTemplate[] { new GameStateConditionTemplate("night") };
			GameStateConditionCheck night = new GameStateConditionCheck();
			night.gameState.check = ActiveType.Inactive;
			templates.data[0].condition.gameState = new GameStateConditionCheck[] { night };
			GameStateConditionCheck template = new GameStateConditionCheck();
			template.conditionType = GameStateConditionType.Template;
			GlobalMachine auto = Global(GlobalMachineType.Auto, Logging("Night Global", "night"));
			auto.timeout = 0.1f;
			auto.gameState.gameState = new GameStateConditionCheck[] { template };
			GlobalMachinesSettings machines = new GlobalMachinesSettings(null);
			machines.data = new GlobalMachine[] { auto };
			TestHost.Boot(TestHost.Project(states, templates, machines),
				TestHost.Schematic(Day(ActiveType.Active), Wait(0.5f), Day(ActiveType.Inactive), Wait(0.5f), Day(ActiveType.Active)));

			TestHost.Step(25);
			Assert.Equal(0, Count("night"));
			TestHost.Step(40);
			int nights = Count("night");
			Assert.True(nights > 0);
			TestHost.Step(20);
			Assert.Equal(nights, Count("night"));
		}

		private static SetGameTimeNode GameTime(float time)
		{
			SetGameTimeNode node = new SetGameTimeNode();
			node.value = new SchematicFloat(time);
			return node;
		}

		// loading a save game brings back its game time (saved by default)
		[Fact]
		public void LoadingASaveGameBringsBackItsGameTime()
		{
			// A new folder under the temp path, named with a GUID, holds this test's save files.
			// The persistent data path points there, and auto saves use slot 0.
			string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "makinom-time-" + System.Guid.NewGuid().ToString("N"));
			System.IO.Directory.CreateDirectory(folder);
			Application.SetPersistentDataPath(folder);
			Maki.Game.AutoSaveSlot = 0;
			UnityEngine.SceneManagement.SceneManager.RegisterScene("Level", () => new GameObject("Level Ground"));
			UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
			TestHost.Step(1);
			ProjectAsset project = TestHost.Project();
			DataObject save = new DataObject();
			// Save game type "File" is stored as the project's "saveGameMenu" data before Boot.
			save.Set<string>("saveGameType", "File");
			project.SetData("saveGameMenu", save.GetDataFile("saveGameMenu", false));
			AutoSaveNode autoSave = new AutoSaveNode();
			autoSave.showMessage = false;
			// The schematic sets the game time to 100, auto saves, sets it to 5, then auto loads.
			// If the load restores the saved time, the clock reads from 100 up to 102 after the
			// further steps; a time of 5 would fail the range.
			TestHost.Boot(project, TestHost.Schematic(GameTime(100), autoSave, GameTime(5), new AutoLoadNode()));

			Assert.True(TestHost.RunMachines(200));
			TestHost.Step(30);
			Assert.InRange(Maki.Game.GameTime, 100, 102);
		}
	}
}
