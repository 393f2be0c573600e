using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Makinom;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;
using Xunit;

namespace Makinom.Tests
{
	// The start: GameStarter boots the runtime from a project and plays the start schematic;
	// Maki.Initialize with another project reloads its settings, and the ticks and state events
	// hooked up at the first start reach the new project's global machines and game states.
	[Collection("Engine")]
	public class StartTests
	{
		public StartTests()
		{
			EngineHost.Reset();
		}

		// game settings whose initial global variables set the float 'score'
		private static GameSettings Game(float score, float maxRandom)
		{
			GameSettings game = new GameSettings(null);
			SimpleChangeVariable initial = new SimpleChangeVariable();
			initial.key = new StringValue("score");
			initial.type = VariableType.Float;
			initial.floatValue = new FloatValue(score);
			game.initialVariables.variable = new SimpleChangeVariable[] { initial };
			game.maxRandomRange = maxRandom;
			return game;
		}

		[Fact]
		public void GameStarterPlaysTheStartSchematic()
		{
			ChangeVariablesNode change = new ChangeVariablesNode();
			SchematicChangeVariable add = new SchematicChangeVariable();
			add.variable.variable.key = new SchematicString("score");
			add.variable.type = VariableType.Float;
			add.variable.floatOperator = FloatOperator.Add;
			add.variable.floatValue = new SchematicFloat(5);
			change.change.variable = new SchematicChangeVariable[] { add };
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = "Score: <var.float=score>";

			TestHost.Boot(TestHost.Project(Game(10, 100)), TestHost.Schematic(change, log), true);

			Assert.True(TestHost.RunMachines(60));
			Assert.Contains(Debug.Messages, m => m.text == "Score: 15");
		}

		// the example host steps its frames in real time, so a start schematic waiting for a web
		// request (here answered after 0.3 s) ends before the frame limit
		[Fact]
		public void ExampleHostRunsAStartSchematicWaitingForAWebRequest()
		{
			string server;
			HttpListener listener = CallTests.Serve(url => { Thread.Sleep(300); return Encoding.UTF8.GetBytes("ok"); }, out server);
			WWWCallNode call = new WWWCallNode();
			call.url = new SchematicString(server + "slow");
			string folder = Path.Combine(Path.GetTempPath(), "makinom-example-" + System.Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "project.xml"), "<project/>");
			File.WriteAllText(Path.Combine(folder, "start.xml"), TestHost.Schematic(call).GetData().GetXML());

			int result = Makinom.Example.Program.Main(new string[] { Path.Combine(folder, "project.xml"), Path.Combine(folder, "start.xml") });
			listener.Stop();

			Assert.Equal(0, result);
		}

		[Fact]
		public void InitializeAgainReloadsTheSecondProject()
		{
			TestHost.Boot(TestHost.Project(Game(10, 100)));
			TestHost.Step(1);
			Assert.Equal(100, Maki.GameSettings.maxRandomRange);

			// the second project's game states: one active from the start, one that a new game activates
			GameStatesSettings states = new GameStatesSettings(null);
			states.data = new GameState[]
			{
				new GameState("loaded", true, new GameStateChangeType[0], new GameStateChangeType[0]),
				new GameState("playing", false, new GameStateChangeType[] { GameStateChangeType.NewGame }, new GameStateChangeType[0])
			};
			// and an auto global machine that logs
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = "auto";
			MakinomSchematicAsset auto = TestHost.Schematic(log);
			Resources.Register(auto.name, auto);
			GlobalMachinesSettings machines = new GlobalMachinesSettings(null);
			GlobalMachine machine = new GlobalMachine();
			machine.type = GlobalMachineType.Auto;
			machine.timeout = 0;
			((ReferenceAssetSource<MakinomSchematicAsset>)machine.schematicAsset.settings).asset = auto;
			machines.data = new GlobalMachine[] { machine };
			Maki.Initialize(TestHost.Project(Game(20, 50), states, machines));
			TestHost.Step(1);

			Assert.Equal(50, Maki.GameSettings.maxRandomRange);
			Assert.Equal(20, Maki.Game.Variables.GetFloat("score"));
			Assert.Contains(Debug.Messages, m => m.text == "auto");
			Assert.True(Maki.GameStates.Get(0).IsActive);
			Assert.False(Maki.GameStates.Get(1).IsActive);
			Maki.Game.NewGame(true);
			Assert.True(Maki.GameStates.Get(1).IsActive);
		}
	}
}
