using System;
using System.Collections.Generic;
using System.Linq;
using Makinom;
using Makinom.Behaviours;
using Makinom.Networking;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Makinom.Tests
{
	// Server and clients run in this one process over the stand-in's in-process transport, and the
	// server and the client that Maki holds share the one Maki: a value the server sends is already
	// in the store the client applies it to. So the tests either blank the receiving side's value
	// after the message was written and before the next frame reads it, or connect a second client
	// that Maki doesn't hold and read what reaches it with the program's message classes: either
	// way, what is checked came through the NetworkWriter/NetworkReader bytes.
	[Collection("Engine")]
	public class NetworkTests
	{
		public NetworkTests()
		{
			EngineHost.Reset();
		}

		private static ProjectAsset Project(int port)
		{
			NetworkingSettings networking = new NetworkingSettings(null);
			networking.serverIP = new StringValue("localhost");
			networking.serverPort = new FloatValue(port);
			networking.syncVariableKey = new string[] { "secret" };
			GameStatesSettings states = new GameStatesSettings(null);
			GameState day = new GameState("Day");
			day.initialState = true;
			day.networkSynchronize = true;
			states.data = new GameState[] { day };
			return TestHost.Project(networking, states);
		}

		private static UnityConsoleNode LogNode(string text)
		{
			UnityConsoleNode log = new UnityConsoleNode();
			log.text = text;
			return log;
		}

		private static bool StepUntil(Func<bool> done, int maxFrames)
		{
			for(int i = 0; i < maxFrames; i++)
			{
				TestHost.Step(1);
				if(done())
				{
					return true;
				}
			}
			return false;
		}

		private static bool ClientConnected()
		{
			return Maki.Networking.Client != null && Maki.Networking.Client.isConnected;
		}

		// A second client, as another game would connect to the project's server address: it reads
		// what arrives with the program's message classes.
		private static List<string> ConnectSecondClient()
		{
			List<string> received = new List<string>();
			NetworkClient second = new NetworkClient();
			second.RegisterHandler(NetMsgType.GameStateSync, m => received.Add("Day " + m.ReadMessage<GameStateSyncNetMsg>().state[0]));
			second.RegisterHandler(NetMsgType.GameStateChanged, m => received.Add("Day " + m.ReadMessage<GameStateChangedNetMsg>().isActive));
			second.RegisterHandler(NetMsgType.IntVariable, m =>
			{
				IntVariableNetMsg msg = m.ReadMessage<IntVariableNetMsg>();
				received.Add(msg.key + " " + msg.value);
			});
			DataCall call = new DataCall();
			second.Connect(Maki.Networking.serverIP.GetValue(call), (int)Maki.Networking.serverPort.GetValue(call));
			return received;
		}

		[Fact]
		public void ClientStartedByTheNodesGetsTheServersStateAndSendsItsChanges()
		{
			SynchronizeGameStatesNode syncStates = new SynchronizeGameStatesNode();
			syncStates.all = true;
			TestHost.Boot(Project(7781), TestHost.Schematic(new StartServerNode(), new StartClientNode(), syncStates, LogNode("states synced")));
			Maki.Game.Variables.Set("gold", 100);
			GameObject lobby = new GameObject("Lobby");
			NetworkMachineComponent machine = lobby.AddComponent<NetworkMachineComponent>();
			machine.startSetting.isServerConnect = true;
			machine.assetSetting.schematicAsset = TestHost.Schematic(LogNode("server connect"));
			GameState day = Maki.GameStates.Get(0);
			Assert.True(NetworkServer.active);

			// the frame the client connects the server writes the sync; the next frame reads it
			Assert.True(StepUntil(ClientConnected, 10));
			Maki.Game.Variables.SetWithoutNotify("gold", 0);
			day.SetStateNoNotify(false);
			TestHost.Step(1);
			Assert.Equal(100, Maki.Game.Variables.GetInt("gold"));
			Assert.True(day.IsActive);
			Assert.Contains(Debug.Messages, m => m.text == "server connect");
			// the client asked for the states and goes on when the server's answer arrives
			Assert.DoesNotContain(Debug.Messages, m => m.text == "states synced");
			Assert.True(StepUntil(() => Debug.Messages.Any(m => m.text == "states synced"), 5));

			// the client's change goes to the server
			Maki.Game.Variables.Set("gold", 250);
			Maki.Game.Variables.SetWithoutNotify("gold", 100);
			TestHost.Step(1);
			Assert.Equal(250, Maki.Game.Variables.GetInt("gold"));
		}

		[Fact]
		public void NetworkManagerHostSyncsASecondClientAndRelaysTheHostsChanges()
		{
			TestHost.Boot(Project(7782));
			Maki.Game.Variables.Set("gold", 100);
			Maki.Game.Variables.Set("secret", 7);
			MakinomNetworkManager manager = new GameObject("Network Manager").AddComponent<MakinomNetworkManager>();
			manager.networkPort = 7782;
			manager.StartHost();
			TestHost.Step(2);

			List<string> received = ConnectSecondClient();
			Assert.True(StepUntil(() => received.Count == 2, 5));
			Assert.Equal(new string[] { "Day True", "gold 100" }, received);

			// the host's changes go from its local client to the server, which passes them on to
			// the others ("secret" is a key the project keeps out of the sync)
			Maki.Game.Variables.Set("secret", 8);
			Maki.Game.Variables.Set("gold", 250);
			Maki.GameStates.Get(0).IsActive = false;
			TestHost.Step(3);
			Assert.Equal(new string[] { "Day True", "gold 100", "gold 250", "Day False" }, received);
		}

		[Fact]
		public void DedicatedServerSendsItsOwnChangesToItsClients()
		{
			TestHost.Boot(Project(7785), TestHost.Schematic(new StartServerNode()));
			Maki.Game.Variables.Set("gold", 100);
			List<string> received = ConnectSecondClient();
			Assert.True(StepUntil(() => received.Count == 2, 5));

			Maki.Game.Variables.Set("gold", 250);
			Maki.GameStates.Get(0).IsActive = false;
			TestHost.Step(2);
			Assert.Equal(new string[] { "Day True", "gold 100", "gold 250", "Day False" }, received);
		}

		[Fact]
		public void StartClientNodeTakesTheFailedBranchAndStopsTheClientWhenNoServerListens()
		{
			StartClientNode startClient = new StartClientNode();
			startClient.time = new SchematicFloat(0.5f);
			startClient.nextFail = 2;
			TestHost.Boot(Project(7783), TestHost.Schematic(startClient, LogNode("connected"), LogNode("failed")));

			Assert.True(TestHost.RunMachines(60));
			Assert.Contains(Debug.Messages, m => m.text == "failed");
			Assert.DoesNotContain(Debug.Messages, m => m.text == "connected");
			Assert.Null(Maki.Networking.Client);
		}

		[Fact]
		public void ForwardComponentPlaysTheAutoMachineWhenTheHostSpawnsItsObject()
		{
			TestHost.Boot(Project(7784));
			GameObject door = new GameObject("Door");
			door.AddComponent<NetworkIdentity>();
			door.AddComponent<MakinomNetworkForwardComponent>();
			AutoMachineComponent machine = door.AddComponent<AutoMachineComponent>();
			machine.startSetting.isStartServer = true;
			machine.assetSetting.schematicAsset = TestHost.Schematic(LogNode("door on server"));
			MakinomNetworkManager manager = new GameObject("Network Manager").AddComponent<MakinomNetworkManager>();
			manager.networkPort = 7784;
			TestHost.Step(2);
			Assert.DoesNotContain(Debug.Messages, m => m.text == "door on server");

			manager.StartHost();
			TestHost.Step(2);
			Assert.Contains(Debug.Messages, m => m.text == "door on server");
		}
	}
}
