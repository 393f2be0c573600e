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
	[Collection("Engine")]
	public class MachineTests
	{
		public MachineTests()
		{
			EngineHost.Reset();
		}

		private static MakinomSchematicAsset Logging(string name, string text)
		{
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = text;
			MakinomSchematicAsset asset = TestHost.Schematic(log);
			asset.name = name;
			Resources.Register(name, asset);
			return asset;
		}

		[Fact]
		public void AutoMachineAddedFromATemplateByTheStartSchematicPlaysOnStart()
		{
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

		[Fact]
		public void TriggerMachinePlaysOnlyForTheObjectsItsStartSettingAllows()
		{
			TestHost.Boot(null);
			GameObject door = new GameObject("Door");
			door.AddComponent<BoxCollider>().isTrigger = true;
			TriggerMachineComponent machine = door.AddComponent<TriggerMachineComponent>();
			machine.assetSetting.schematicAsset = Logging("Door Schematic", "door opened");
			machine.startSetting.isTriggerEnter = true;
			machine.startSetting.startByOther = true;
			MachineStartObjectCheck check = new MachineStartObjectCheck();
			check.type = FindObjectTypeSimple.Tag;
			check.name = "Hero";
			machine.startSetting.startObjectCheck = new MachineStartObjectCheck[] { check };

			GameObject stranger = Mover("Stranger", "Untagged", -3);
			TestHost.Step(30);
			Assert.True(stranger.transform.position.x > 0.5f);
			Assert.False(Logged("door opened"));

			Mover("Hero", "Hero", -3);
			TestHost.Step(30);
			Assert.True(Logged("door opened"));
		}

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
			machine.startSetting.layerMask = new LayerMask() { value = 1 << 8 };
			GameObject player = Mover("Player", "Untagged", -3);
			Maki.Game.Player.SetPlayer(player, false, false, false, false);

			TestHost.Step(60);
			Assert.False(Logged("door left"));

			player.layer = 8;
			player.GetComponent<Rigidbody>().velocity = new Vector3(-10, 0, 0);
			TestHost.Step(60);
			Assert.Single(Debug.Messages, m => m.text == "door left");
		}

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
			body.useGravity = false;
			body.velocity = new Vector3(10, 0, 0);
			return mover;
		}

		// An auto machine on a new inactive object, playing a schematic that waits, then logs.
		private static AutoMachineComponent Waiting(float time, string text)
		{
			WaitNode wait = new WaitNode();
			wait.time = new SchematicFloat(time);
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = text;
			GameObject gameObject = new GameObject("Machine");
			gameObject.SetActive(false);
			AutoMachineComponent machine = gameObject.AddComponent<AutoMachineComponent>();
			machine.assetSetting.schematicAsset = TestHost.Schematic(wait, log);
			machine.startSetting.isStart = true;
			return machine;
		}

		private static int Count(string text)
		{
			return Debug.Messages.Count(m => m.text == text);
		}

		[Fact]
		public void SingleMachineRefusesToStartWhileRunningAndMultiMachineRunsInParallel()
		{
			TestHost.Boot(null);
			AutoMachineComponent single = Waiting(0.5f, "single");
			AutoMachineComponent multi = Waiting(0.5f, "multi");
			multi.assetSetting.executionType = MachineExecutionType.Multi;
			single.gameObject.SetActive(true);
			multi.gameObject.SetActive(true);
			TestHost.Step(2);

			Assert.False(single.StartMachine(null, null));
			Assert.True(multi.StartMachine(null, null));
			Assert.True(multi.StartMachine(null, null));
			TestHost.Step(60);
			Assert.Equal(1, Count("single"));
			Assert.Equal(3, Count("multi"));
			Assert.True(single.StartMachine(null, null));
			TestHost.Step(60);
			Assert.Equal(2, Count("single"));
		}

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
			Assert.False(machine.gameObject.activeSelf);
		}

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
			CheckVariable open = new CheckVariable();
			open.checkVariable.type = VariableType.Bool;
			open.checkVariable.variable.key = new StringValue("open");
			VariableCondition condition = new VariableCondition();
			condition.variable = new CheckVariable[] { open };
			return condition;
		}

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

			TestHost.Step(2);
			Assert.False(chest.activeSelf);

			Maki.Game.Variables.Set("open", true);
			TestHost.Step(20);
			Assert.True(chest.activeSelf);
		}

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

			Maki.Networking.Machines.OnServerSceneChanged();
			TestHost.Step(2);
			Assert.True(machine.IsRunning);

			Object.Destroy(gameObject);
			TestHost.Step(90);
			Assert.False(Logged("after wait"));
			Assert.Equal(0, Maki.MachineHandler.Count);
			Maki.Networking.Machines.OnServerSceneChanged();
		}
	}
}
