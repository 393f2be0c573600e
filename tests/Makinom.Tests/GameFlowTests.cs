using System.Linq;
using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;
using Xunit;

namespace Makinom.Tests
{
	// The game's flow: starting and stopping the game, machines started by component events,
	// interaction, global machines, and the random and chance nodes.
	[Collection("Engine")]
	public class GameFlowTests
	{
		public GameFlowTests()
		{
			EngineHost.Reset();
		}

		private static UnityConsoleNode Log(string text)
		{
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = text;
			return log;
		}

		private static MakinomSchematicAsset Logging(string name, string text)
		{
			MakinomSchematicAsset asset = TestHost.Schematic(Log(text));
			asset.name = name;
			Resources.Register(name, asset);
			return asset;
		}

		// A schematic asset whose nodes keep the links they were given.
		private static MakinomSchematicAsset Linked(params BaseSchematicNode[] nodes)
		{
			Schematic schematic = new Schematic();
			schematic.node = nodes;
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.name = "Linked Schematic";
			asset.SetData(schematic.GetData().GetDataFile("schematic", false));
			return asset;
		}

		private static int Count(string text)
		{
			return Debug.Messages.Count(m => m.text == text);
		}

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
			running.nextFail = 5;
			UnityConsoleNode log = Log("running");
			log.next = 3;
			StopGameNode stop = new StopGameNode();
			stop.next = 4;
			IsGameRunningNode stopped = new IsGameRunningNode();
			stopped.next = 5;
			stopped.nextFail = 6;
			TestHost.Boot(TestHost.Project(states), Linked(start, running, log, stop, stopped, Log("wrong"), Log("stopped")));

			TestHost.Step(1);
			Assert.False(Maki.Game.Running);
			Assert.Equal(new string[] { "running", "stopped" }, Debug.Messages.Select(m => m.text).Where(t => t == "running" || t == "stopped" || t == "wrong"));
			Assert.True(Maki.GameStates.Get(0).IsActive);
			Assert.True(Maki.GameStates.Get(1).IsActive);
		}

		[Fact]
		public void ComponentEventsStartTheirMachines()
		{
			TestHost.Boot(null);
			GameObject gameObject = new GameObject("Machines");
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
			gameObject.AddComponent<BoxCollider>();
			CollisionMachineComponent collision = gameObject.AddComponent<CollisionMachineComponent>();
			collision.assetSetting.schematicAsset = Logging("Collision Schematic", "hit");
			collision.startSetting.isCollisionEnter = true;
			collision.startSetting.startByOther = true;

			gameObject.SetActive(true);
			TestHost.Step(5);
			Assert.Equal(1, Count("enabled"));
			Assert.Equal(5, Count("tick"));
			Assert.Equal(0, Count("hit"));

			GameObject ball = new GameObject("Ball");
			ball.transform.position = new Vector3(-3, 0, 0);
			ball.AddComponent<BoxCollider>();
			Rigidbody body = ball.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.velocity = new Vector3(10, 0, 0);
			TestHost.Step(30);
			Assert.Equal(1, Count("hit"));

			Assert.Equal(0, Count("quit"));
			EngineHost.Quit();
			Assert.Equal(1, Count("quit"));
			Assert.Equal(0, Count("destroyed"));
			Object.Destroy(gameObject);
			TestHost.Step(2);
			Assert.Equal(1, Count("destroyed"));
		}

		[Fact]
		public void InteractionKeyStartsTheNearestMachineInTheControllersRange()
		{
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
			TestHost.Step(3);
			Assert.Equal(0, Count("near"));

			Input.SetKey(KeyCode.Return, true);
			TestHost.Step(2);
			Input.SetKey(KeyCode.Return, false);
			TestHost.Step(2);
			Assert.Equal(1, Count("near"));
			Assert.Equal(0, Count("middle") + Count("far"));
		}

		private static void Interactive(string name, float x, string text)
		{
			GameObject gameObject = new GameObject(name);
			gameObject.transform.position = new Vector3(x, 0, 0);
			gameObject.AddComponent<BoxCollider>();
			InteractionMachineComponent machine = gameObject.AddComponent<InteractionMachineComponent>();
			machine.assetSetting.schematicAsset = Logging(name + " Schematic", text);
			machine.startSetting.isInteract = true;
		}

		private static GlobalMachine Global(GlobalMachineType type, MakinomSchematicAsset asset)
		{
			GlobalMachine machine = new GlobalMachine();
			machine.type = type;
			((ReferenceAssetSource<MakinomSchematicAsset>)machine.schematicAsset.settings).asset = asset;
			return machine;
		}

		[Fact]
		public void AutoGlobalMachineWaitsItsTimeoutAndConditionAndANodeCallsAnotherAndWaits()
		{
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

		[Fact]
		public void RandomAndChanceNodesReachEachOfTheirOutputs()
		{
			// 0 random to 1, 2 or 3; 1-3 log, then 4 chance: 0-50 to 5, 50-100 to 6
			RandomNode random = new RandomNode();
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
			chance.range = new SchematicChanceNextNode[] { low, high };
			BaseSchematicNode[] nodes = new BaseSchematicNode[] { random, Log("r0"), Log("r1"), Log("r2"), chance, Log("low"), Log("high") };
			for(int i = 1; i < 4; i++)
			{
				nodes[i].next = 4;
			}
			MakinomSchematicAsset asset = Linked(nodes);
			TestHost.Boot(null);

			for(int seed = 1; seed <= 20; seed++)
			{
				Random.InitState(seed);
				GameObject gameObject = new GameObject("Random");
				gameObject.SetActive(false);
				AutoMachineComponent machine = gameObject.AddComponent<AutoMachineComponent>();
				machine.assetSetting.schematicAsset = asset;
				machine.startSetting.isStart = true;
				gameObject.SetActive(true);
				TestHost.Step(1);
			}
			Assert.Equal(20, Count("r0") + Count("r1") + Count("r2"));
			Assert.True(Count("r0") > 0 && Count("r1") > 0 && Count("r2") > 0);
			Assert.Equal(20, Count("low") + Count("high"));
			Assert.True(Count("low") > 0 && Count("high") > 0);
		}
	}
}
