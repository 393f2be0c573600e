/*
 * Integration tests that boot a project with networking and game-state settings, run a server and
 * clients in one process, and check that variables, game states, scenes, spawned objects and
 * machine starts cross the connection. Project and SyncProject build the project data, and
 * BootWithPrefab adds a prefab registered for network spawning. StepUntil advances frames until a
 * condition holds. ConnectSecondClient and Listen attach an extra client that turns each received
 * message into a text line, so a test can compare the exact sequence. These two read the server
 * address from Maki.Networking, so they must run after TestHost.Boot.
 */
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
using UnityEngine.SceneManagement;
using Xunit;
using static Makinom.Tests.TestHost;
using SyncType = Makinom.Networking.VariableBaseType;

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
		/// <summary>
		/// The engine is reset before every test, so no server, client, variable or log message
		/// carries over from an earlier test.
		/// </summary>
		public NetworkTests()
		{
			EngineHost.Reset();
		}

		/// <summary>
		/// The project has the one game state "Day", active at start and marked for network sync,
		/// and a server address of localhost on the given port.
		/// </summary>
		private static ProjectAsset Project(int port)
		{
			NetworkingSettings networking = new NetworkingSettings(null);
			networking.serverIP = new StringValue("localhost");
			networking.serverPort = new FloatValue(port);
			// The tests expect "secret" never to arrive at another client, while "gold" does.
			networking.syncVariableKey = new string[] { "secret" };
			GameStatesSettings states = new GameStatesSettings(null);
			GameState day = new GameState("Day");
			day.initialState = true;
			day.networkSynchronize = true;
			states.data = new GameState[] { day };
			return TestHost.Project(networking, states);
		}

		/// <summary>
		/// Steps one frame and only then checks the condition, so at least one frame always runs
		/// when maxFrames is above zero. It returns true on the first frame where the condition
		/// holds and false once maxFrames frames have passed; a maxFrames of 0 returns false
		/// without stepping.
		/// </summary>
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
			// Client is null until a start-client node has run and again after the client stops,
			// so it is checked before isConnected is read.
			return Maki.Networking.Client != null && Maki.Networking.Client.isConnected;
		}

		// A second client, as another game would connect to the project's server address: it reads
		// what arrives with the program's message classes.
		private static List<string> ConnectSecondClient()
		{
			// Records lines in arrival order, and the list keeps filling on later frames. Only
			// game-state sync, game-state change and int variable messages have handlers here; any
			// other message type is not recorded.
			List<string> received = new List<string>();
			NetworkClient second = new NetworkClient();
			// The full sync and a single change are both written as "Day <bool>", so one expected
			// array can cover the connect sync and later changes. state[0] is the entry for game
			// state 0.
			second.RegisterHandler(NetMsgType.GameStateSync, m => received.Add("Day " + m.ReadMessage<GameStateSyncNetMsg>().state[0]));
			second.RegisterHandler(NetMsgType.GameStateChanged, m => received.Add("Day " + m.ReadMessage<GameStateChangedNetMsg>().isActive));
			second.RegisterHandler(NetMsgType.IntVariable, m =>
			{
				IntVariableNetMsg msg = m.ReadMessage<IntVariableNetMsg>();
				received.Add(msg.key + " " + msg.value);
			});
			DataCall call = new DataCall();
			// The port setting is read as a float value and cast to int for Connect.
			second.Connect(Maki.Networking.serverIP.GetValue(call), (int)Maki.Networking.serverPort.GetValue(call));
			return received;
		}

		[Fact]
		public void ClientStartedByTheNodesGetsTheServersStateAndSendsItsChanges()
		{
			// all = true has the client ask for every synced game state, and the schematic goes on
			// to "states synced" only after the answer.
			SynchronizeGameStatesNode syncStates = new SynchronizeGameStatesNode();
			syncStates.all = true;
			TestHost.Boot(Project(7781), TestHost.Schematic(new StartServerNode(), new StartClientNode(), syncStates, Log("states synced")));
			// Set after boot, so the value is in the store when the client connects and the server
			// writes its sync.
			Maki.Game.Variables.Set("gold", 100);
			GameObject lobby = new GameObject("Lobby");
			NetworkMachineComponent machine = lobby.AddComponent<NetworkMachineComponent>();
			// The lobby machine starts when a client connects to the server, which the "server
			// connect" log checks below.
			machine.startSetting.isServerConnect = true;
			machine.assetSetting.schematicAsset = TestHost.Schematic(Log("server connect"));
			GameState day = Maki.GameStates.Get(0);
			Assert.True(NetworkServer.active);

			// the frame the client connects the server writes the sync; the next frame reads it
			Assert.True(StepUntil(ClientConnected, 10));
			// Blanked quietly after the server wrote the sync. Only the message read on the next
			// frame can bring back 100 and the active state.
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
			// No start schematic: here the network manager starts the host, not a node.
			TestHost.Boot(Project(7782));
			Maki.Game.Variables.Set("gold", 100);
			Maki.Game.Variables.Set("secret", 7);
			MakinomNetworkManager manager = new GameObject("Network Manager").AddComponent<MakinomNetworkManager>();
			manager.networkPort = 7782;
			manager.StartHost();
			// Two frames let the host's server and local client come up before the second client
			// connects.
			TestHost.Step(2);

			List<string> received = ConnectSecondClient();
			// The expected two lines are the "Day" sync and "gold"; "secret" is set with notify
			// yet never arrives.
			Assert.True(StepUntil(() => received.Count == 2, 5));
			Assert.Equal(new string[] { "Day True", "gold 100" }, received);

			// the host's changes go from its local client to the server, which passes them on to
			// the others ("secret" is a key the project keeps out of the sync)
			Maki.Game.Variables.Set("secret", 8);
			Maki.Game.Variables.Set("gold", 250);
			Maki.GameStates.Get(0).IsActive = false;
			// Three frames cover the hop from the host's local client to the server and the
			// server's relay to the second client. The expected order follows the order of the
			// changes, and "secret" 8 adds nothing.
			TestHost.Step(3);
			Assert.Equal(new string[] { "Day True", "gold 100", "gold 250", "Day False" }, received);
		}

		[Fact]
		public void DedicatedServerSendsItsOwnChangesToItsClients()
		{
			// Only a server is started and no local client exists, so the changes below go
			// straight from the server to the connected client.
			TestHost.Boot(Project(7785), TestHost.Schematic(new StartServerNode()));
			Maki.Game.Variables.Set("gold", 100);
			List<string> received = ConnectSecondClient();
			Assert.True(StepUntil(() => received.Count == 2, 5));

			Maki.Game.Variables.Set("gold", 250);
			Maki.GameStates.Get(0).IsActive = false;
			// Two frames are enough here because there is no hop from a local client to the
			// server.
			TestHost.Step(2);
			Assert.Equal(new string[] { "Day True", "gold 100", "gold 250", "Day False" }, received);
		}

		[Fact]
		public void StartClientNodeTakesTheFailedBranchAndStopsTheClientWhenNoServerListens()
		{
			StartClientNode startClient = new StartClientNode();
			// No server is started in this test, so the connection attempt can only fail.
			startClient.time = new SchematicFloat(0.5f);
			// nextFail 2 points at Log("failed") and skips Log("connected"), so the logs show
			// which branch the node took.
			startClient.nextFail = 2;
			TestHost.Boot(Project(7783), TestHost.Schematic(startClient, Log("connected"), Log("failed")));

			Assert.True(TestHost.RunMachines(60));
			Assert.Contains(Debug.Messages, m => m.text == "failed");
			Assert.DoesNotContain(Debug.Messages, m => m.text == "connected");
			// After the failure the node has also stopped and cleared the client, not just
			// branched.
			Assert.Null(Maki.Networking.Client);
		}

		[Fact]
		public void ForwardComponentPlaysTheAutoMachineWhenTheHostSpawnsItsObject()
		{
			TestHost.Boot(Project(7784));
			GameObject door = new GameObject("Door");
			door.AddComponent<NetworkIdentity>();
			// The object gets a network identity and the forward component, and the auto machine
			// on it starts with the server.
			door.AddComponent<MakinomNetworkForwardComponent>();
			AutoMachineComponent machine = door.AddComponent<AutoMachineComponent>();
			machine.startSetting.isStartServer = true;
			machine.assetSetting.schematicAsset = TestHost.Schematic(Log("door on server"));
			MakinomNetworkManager manager = new GameObject("Network Manager").AddComponent<MakinomNetworkManager>();
			// Must match the project port, since the manager's own port setting is what StartHost
			// listens on.
			manager.networkPort = 7784;
			TestHost.Step(2);
			// Two frames without a host: the machine must not run merely because the object
			// exists.
			Assert.DoesNotContain(Debug.Messages, m => m.text == "door on server");

			manager.StartHost();
			TestHost.Step(2);
			Assert.Contains(Debug.Messages, m => m.text == "door on server");
		}

		/// <summary>
		/// Sets the node's next index and, for check nodes only, the failed-branch index. Non-check
		/// nodes ignore nextFail, and the tests pass -1 as next on the final nodes.
		/// </summary>
		private static BaseSchematicNode Go(BaseSchematicNode node, int next, int nextFail = -1)
		{
			node.next = next;
			if(node is BaseSchematicCheckNode check)
			{
				check.nextFail = nextFail;
			}
			return node;
		}

		private static WaitNode Wait()
		{
			// A 0.1 second wait, used to give network messages a few frames between nodes.
			return TestHost.Wait(0.1f);
		}

		[Fact]
		public void ServerAndClientNodesBranchOnTheirStateAndEndThem()
		{
			// Index of Log("wrong"), the target for every check result that should not happen.
			const int W = 16;
			// Trace of the chain: nodes 0 to 4 go on only if the server and client start and
			// report active and connected, so any failure there lands on W. After
			// DisconnectAllClients, node 10 must fail to reach 11, node 12 must fail after
			// StopClient to reach 13, and node 14 must fail after StopServer to reach "down" at
			// 15.
			TestHost.Boot(Project(7786), Linked(
				Go(new StartServerNode(), 1, W),
				Go(new StartClientNode(), 2, W),
				Go(new IsServerActiveNode(), 3, W),
				Go(new IsClientActiveNode(), 4, W),
				Go(new IsClientConnectedNode(), 5, W),
				Go(new SetClientReadyNode(), 6),
				Go(Log("up"), 7),
				Go(Wait(), 8),
				Go(new DisconnectAllClientsNode(), 9),
				Go(Wait(), 10),
				Go(new IsClientConnectedNode(), W, 11),
				Go(new StopClientNode(), 12),
				Go(new IsClientActiveNode(), W, 13),
				Go(new StopServerNode(), 14),
				Go(new IsServerActiveNode(), W, 15),
				Go(Log("down"), -1),
				Go(Log("wrong"), -1)));

			// "up" is logged once the client was set ready. One more frame lets the server
			// register that ready state before the connection list is checked.
			Assert.True(StepUntil(() => Debug.Messages.Any(m => m.text == "up"), 10));
			TestHost.Step(1);
			Assert.Contains(NetworkServer.connections, c => c != null && c.isReady);
			// The remaining nodes run until the schematic ends at "down" or "wrong".
			Assert.True(TestHost.RunMachines(60));
			Assert.Contains(Debug.Messages, m => m.text == "down");
			Assert.DoesNotContain(Debug.Messages, m => m.text == "wrong");
			Assert.Null(Maki.Networking.Client);
			Assert.False(NetworkServer.active);
		}

		[Fact]
		public void SynchronizeVariablesNodeSendsTheClientsVariablesOnAndWaitsForTheServer()
		{
			SynchronizeVariablesNode sync = new SynchronizeVariablesNode();
			// ToServer sends the client's own variables to the server rather than asking for the
			// server's.
			sync.route = NetworkSendRoute.ToServer;
			sync.all = true;
			TestHost.Boot(Project(7787), TestHost.Schematic(new StartServerNode(), new StartClientNode(), Wait(), sync, Log("vars synced")));
			Maki.Game.Variables.Set("gold", 100);
			Maki.Game.Variables.Set("secret", 7);
			List<string> received = ConnectSecondClient();
			Assert.True(StepUntil(() => received.Count == 2, 5));

			// the server takes the client's variables, passes them on to the others and answers
			Assert.True(StepUntil(() => Debug.Messages.Any(m => m.text == "vars synced"), 20));
			// The first two lines come from the connect sync. The third "gold 100" is the client's
			// sent variable, which the server relayed to the second client and which came back as
			// "vars synced"; "secret" is not among them.
			Assert.Equal(new string[] { "Day True", "gold 100", "gold 100" }, received);
		}

		// the state is sent when selected, or with all game states
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void SynchronizeGameStatesNodeSendsTheClientsStateToTheServerWhichPassesItOn(bool all)
		{
			SynchronizeGameStatesNode sync = new SynchronizeGameStatesNode();
			sync.route = NetworkSendRoute.ToServer;
			sync.all = all;
			// With all set, the ID list is left empty, so both cases test that state 0 is sent:
			// once by selection and once through all.
			sync.gameStateID = all ? new int[0] : new int[] { 0 };
			WaitNode wait = new WaitNode();
			// The 0.3 second wait keeps the sync node from running until after the quiet state
			// change below.
			wait.time = new SchematicFloat(0.3f);
			TestHost.Boot(Project(7794), TestHost.Schematic(new StartServerNode(), new StartClientNode(), wait, sync, Log("states sent")));
			List<string> received = ConnectSecondClient();
			Assert.True(StepUntil(() => received.Contains("Day True"), 5));
			// the client's state changed without a message of its own
			Maki.GameStates.Get(0).SetStateNoNotify(false);

			Assert.True(StepUntil(() => Debug.Messages.Any(m => m.text == "states sent"), 30));
			// The second client only sees "Day False" if the node sent it, because the change
			// itself raised no message.
			Assert.Equal("Day False", received.Last());
		}

		[Fact]
		public void LoadServerSceneNodeOnAClientChangesTheSceneOnTheServerAndTellsTheClients()
		{
			// Loading "Arena" builds a ground object, which shows that the scene really loaded on
			// this process.
			SceneManager.RegisterScene("Arena", () => new GameObject("Arena Ground"));
			LoadServerSceneNode load = new LoadServerSceneNode();
			load.sceneName = new SchematicString("Arena");
			load.useFadeOut = false;
			load.useFadeIn = false;
			TestHost.Boot(Project(7788), TestHost.Schematic(new StartServerNode(), new StartClientNode(), load));
			List<string> received = ConnectSecondClient();
			// The client just connected is the last in allClients. Its scene-change handler reads
			// the scene name straight from the message reader and adds it to the same list.
			NetworkClient.allClients.Last().RegisterHandler(NetMsgType.SceneChange, m => received.Add(m.reader.ReadString()));

			Assert.True(StepUntil(() => received.Contains("Arena"), 20));
			TestHost.Step(2);
			// Two more frames after the message let the scene load finish before the active scene
			// is checked.
			Assert.Equal("Arena", SceneManager.GetActiveScene().name);
			Assert.NotNull(GameObject.Find("Arena Ground"));
		}

		[Fact]
		public void NetworkSpawnPrefabNodeHasTheServerSpawnForAllAndGoesOnWithTheSpawnedObject()
		{
			GameObject crate = EngineHost.CreatePrefab("Crate");
			crate.AddComponent<NetworkIdentity>();
			// Registered under the name the data uses to find the prefab.
			Resources.Register("Crate", crate);
			SpawnPrefabNode spawn = new SpawnPrefabNode();
			spawn.networkSpawn = true;
			spawn.targetType = SpawnTarget.Position;
			spawn.position = new SchematicVector3(new Vector3(1, 2, 3));
			StartClientNode startClient = new StartClientNode();
			startClient.setReady = true;
			// The schematic's prefab 0 is the crate, which the spawn node uses.
			MakinomSchematicAsset asset = TestHost.WithPrefab(crate, new StartServerNode(), startClient, Wait(), spawn, Log("spawned"));
			ProjectAsset project = Project(7789);
			// Settings built on the booted project data so the registered prefab can be written
			// back into it. The second Boot below uses that updated project.
			NetworkingSettings networking = new NetworkingSettings(project);
			NetworkPrefab registered = new NetworkPrefab();
			((ReferenceAssetSource<GameObject>)registered.prefab.settings).asset = crate;
			networking.registerPrefab = new NetworkPrefab[] { registered };
			project.SetData(networking.Filename, networking.GetData().GetDataFile(networking.Filename, false));
			TestHost.Boot(project, asset);
			ConnectSecondClient();
			NetworkClient second = NetworkClient.allClients.Last();
			Assert.True(StepUntil(() => second.isConnected, 5));
			// The second client is set ready by hand, since only ready connections receive spawned
			// objects.
			ClientScene.Ready(second.connection);

			Assert.True(StepUntil(() => Debug.Messages.Any(m => m.text == "spawned"), 30));
			// the server's crate, the one of the client that ran the node (its callback resolved it)
			// and the one of the second client
			GameObject[] crates = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == "Crate(Clone)").ToArray();
			// Three copies: the server's, the one of the client that ran the node, and the one of
			// the second client, all at the node's position.
			Assert.Equal(3, crates.Length);
			Assert.All(crates, c => Assert.Equal(new Vector3(1, 2, 3), c.transform.position));
			// No logged message starts with "ReadGameObject", so the spawned object's reference
			// was read without an error being logged.
			Assert.DoesNotContain(Debug.Messages, m => m.text.StartsWith("ReadGameObject"));
		}

		[Fact]
		public void NetworkMachineComponentGetsTheReadyConnectionInItsStartVariables()
		{
			TestHost.Boot(Project(7790), TestHost.Schematic(new StartServerNode()));
			// The log text reads the local variables connectionId and isReady that the
			// server-ready event passes into the machine.
			UnityConsoleNode log = Log("ready <var.int=connectionId> <var.bool=isReady>");
			log.variable.origin = VariableOrigin.Local;
			NetworkMachineComponent machine = new GameObject("Lobby").AddComponent<NetworkMachineComponent>();
			machine.startSetting.isServerReady = true;
			machine.assetSetting.schematicAsset = TestHost.Schematic(log);
			ConnectSecondClient();
			NetworkClient second = NetworkClient.allClients.Last();
			Assert.True(StepUntil(() => second.isConnected, 5));
			ClientScene.Ready(second.connection);

			Assert.True(StepUntil(() => Debug.Messages.Any(m => m.text.StartsWith("ready")), 5));
			// The logged ID must equal the ID of the newest server connection, which belongs to
			// the second client.
			Assert.Contains(Debug.Messages, m => m.text == "ready " + NetworkServer.connections.Last().connectionId + " True");
		}

		// A network machine whose schematic logs the text (with the local variables the event gave it).
		private static NetworkMachineStartSetting On(string text)
		{
			// Each machine gets its own game object named after its text and logs that text with
			// the event's local variables. The caller picks the event by setting a flag on the
			// returned start setting.
			UnityConsoleNode log = Log(text);
			log.variable.origin = VariableOrigin.Local;
			NetworkMachineComponent machine = new GameObject(text).AddComponent<NetworkMachineComponent>();
			machine.assetSetting.schematicAsset = TestHost.Schematic(log);
			return machine.startSetting;
		}

		[Fact]
		public void NetworkMachinesStartOnTheClientsAndServersEventsAsTheNodesRaiseThem()
		{
			SetClientReadyNode notReady = new SetClientReadyNode();
			notReady.isReady = false;
			StartClientNode startClient = new StartClientNode();
			startClient.setReady = true;
			// The waits space out the steps so that each network event is raised and its machine
			// started before the next node runs.
			TestHost.Boot(Project(7793), TestHost.Schematic(Wait(), new StartServerNode(), startClient, Wait(), notReady, Wait(),
				new StopClientNode(), Wait(), new StopServerNode()));
			On("start server").isStartServer = true;
			On("start client").isStartClient = true;
			On("client connect <var.int=connectionId>").isClientConnect = true;
			On("client not ready <var.int=connectionId>").isClientNotReady = true;
			On("server disconnect <var.int=connectionId>").isServerDisconnect = true;
			On("stop client").isStopClient = true;
			On("stop server").isStopServer = true;

			Assert.True(TestHost.RunMachines(60));
			// The expected order also pins down that stopping the client raises "stop client"
			// before the server notices the disconnect. The only connection in this test has ID 1.
			Assert.Equal(new string[] { "start server", "start client", "client connect 1", "client not ready 1",
				"stop client", "server disconnect 1", "stop server" }, Debug.Messages.Select(m => m.text).ToArray());
		}

		[Fact]
		public void NetworkMachinesStartWhenTheServerAddsTheClientsPlayerAndWhenItDropsTheClient()
		{
			StartClientNode startClient = new StartClientNode();
			startClient.setReady = true;
			// Starting the client with setReady has the server add the client's player, and
			// DisconnectAllClients then drops the client.
			TestHost.Boot(Project(7795), TestHost.Schematic(Wait(), new StartServerNode(), startClient, Wait(), new DisconnectAllClientsNode(), Wait()));
			On("server add player <var.int=playerControllerId>").isServerAddPlayer = true;
			On("client disconnect <var.int=connectionId>").isClientDisconnect = true;

			Assert.True(TestHost.RunMachines(60));
			Assert.Equal(new string[] { "server add player 0", "client disconnect 1" }, Debug.Messages.Select(m => m.text).ToArray());
			// The dropped client is cleared as well as reported.
			Assert.Null(Maki.Networking.Client);
		}

		[Fact]
		public void TaggedMachineStartedOverTheNetworkRunsAndReportsBack()
		{
			StartTaggedMachineNode startTagged = new StartTaggedMachineNode();
			startTagged.networkStart = true;
			startTagged.all = true;
			startTagged.useSameObject = true;
			startTagged.tag = new string[] { "door" };
			// An empty list: no variables are forwarded with the start.
			startTagged.networkVariable = new NetworkSyncVariable[0];
			TestHost.Boot(Project(7791), TestHost.Schematic(new StartServerNode(), new StartClientNode(), startTagged, Log("tagged done")));
			TaggedMachineComponent door = new GameObject("Door").AddComponent<TaggedMachineComponent>();
			door.startSetting.startTag = new string[] { "door" };
			door.assetSetting.schematicAsset = TestHost.Schematic(Log("door opened"));

			Assert.True(StepUntil(() => Debug.Messages.Any(m => m.text == "tagged done"), 30));
			// Only door and tagged lines are kept. The order shows that the node waited until the
			// door's machine had run before going on.
			Assert.Equal(new string[] { "door opened", "tagged done" }, Debug.Messages.Select(m => m.text).Where(t => t.Contains("door") || t.Contains("tagged")).ToArray());
		}

		[Fact]
		public void NetworkSpawnPlayerNodeSpawnsThePlayerForTheConnectionAndSetsIt()
		{
			GameObject hero = EngineHost.CreatePrefab("Hero");
			hero.AddComponent<NetworkIdentity>();
			Resources.Register("Hero", hero);
			ProjectAsset project = Project(7792);
			// The player prefab is set in the game settings and written back into the project data
			// before booting.
			GameSettings game = new GameSettings(project);
			((ReferenceAssetSource<GameObject>)game.player.prefab.settings).asset = hero;
			project.SetData(game.Filename, game.GetData().GetDataFile(game.Filename, false));
			SpawnPlayerNode spawn = new SpawnPlayerNode();
			spawn.networkSpawn = true;
			spawn.targetType = SpawnTarget.Position;
			spawn.position = new SchematicVector3(new Vector3(4, 0, 2));
			StartClientNode startClient = new StartClientNode();
			startClient.setReady = true;
			TestHost.Boot(project, TestHost.Schematic(new StartServerNode(), startClient, Wait(), spawn, Log("player spawned")));

			Assert.True(StepUntil(() => Debug.Messages.Any(m => m.text == "player spawned"), 30));
			// the server spawned it as the connection's player, the client got its copy and made it the player
			Assert.Single(NetworkServer.connections.Last().playerControllers);
			Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<GameObject>().Count(g => g.name == "Hero(Clone)"));
			Assert.Equal(new Vector3(4, 0, 2), Maki.Game.Player.GameObject.transform.position);
			// The client's player is its own copy, not the server's object, even though both are
			// at the same position.
			Assert.NotSame(NetworkServer.connections.Last().playerControllers[0].gameObject, Maki.Game.Player.GameObject);
		}

		// A project that syncs only the variable keys it marks ("secret" stays local) and two game
		// states, "Day" marked for sync and "Storm" not.
		private static ProjectAsset SyncProject(int port, bool sync = true)
		{
			NetworkingSettings networking = new NetworkingSettings(null);
			// All four sync switches follow the one flag, so passing false turns off both start
			// and change sync of states and variables.
			networking.syncStartGameStates = sync;
			networking.syncChangeGameStates = sync;
			networking.syncStartGlobalVariables = sync;
			networking.syncChangeGlobalVariables = sync;
			networking.serverPort = new FloatValue(port);
			// Include makes the key list a whitelist, the reverse of Project, where the list names
			// a key kept out.
			networking.variableSelector = InclusionType.Include;
			networking.syncVariableKey = new string[] { "name", "alive", "lives", "speed", "spot", "bag" };
			GameStatesSettings states = new GameStatesSettings(null);
			GameState day = new GameState("Day");
			day.initialState = true;
			day.networkSynchronize = true;
			// "Storm" has no network flag, so it must never appear in a sync or a change.
			states.data = new GameState[] { day, new GameState("Storm") };
			return TestHost.Project(networking, states);
		}

		private static string Text(FormattableString text)
		{
			// Formats with the invariant culture, so a float prints as "2.5" and a vector as
			// "1,2,3" on any machine.
			return FormattableString.Invariant(text);
		}

		// A client that another game would connect: it notes what arrives, read with the program's
		// message classes.
		private static List<string> Listen(out NetworkClient client)
		{
			// Every handled message becomes one line starting with its type. List lines give key,
			// index, value and insert flag, and a synced callback gives its ID. The client comes
			// back through the out parameter so tests can wait on isConnected or set it ready.
			List<string> got = new List<string>();
			client = new NetworkClient();
			client.RegisterHandler(NetMsgType.StringVariable, m => { StringVariableNetMsg v = m.ReadMessage<StringVariableNetMsg>(); got.Add(Text($"String {v.key} {v.value}")); });
			client.RegisterHandler(NetMsgType.BoolVariable, m => { BoolVariableNetMsg v = m.ReadMessage<BoolVariableNetMsg>(); got.Add(Text($"Bool {v.key} {v.value}")); });
			client.RegisterHandler(NetMsgType.IntVariable, m => { IntVariableNetMsg v = m.ReadMessage<IntVariableNetMsg>(); got.Add(Text($"Int {v.key} {v.value}")); });
			client.RegisterHandler(NetMsgType.FloatVariable, m => { FloatVariableNetMsg v = m.ReadMessage<FloatVariableNetMsg>(); got.Add(Text($"Float {v.key} {v.value}")); });
			client.RegisterHandler(NetMsgType.Vector3Variable, m => { Vector3VariableNetMsg v = m.ReadMessage<Vector3VariableNetMsg>(); got.Add(Text($"Vector3 {v.key} {v.value.x},{v.value.y},{v.value.z}")); });
			client.RegisterHandler(NetMsgType.StringVariableList, m => { StringVariableListNetMsg v = m.ReadMessage<StringVariableListNetMsg>(); got.Add(Text($"StringList {v.key} {v.index} {v.value} {v.insert}")); });
			client.RegisterHandler(NetMsgType.BoolVariableList, m => { BoolVariableListNetMsg v = m.ReadMessage<BoolVariableListNetMsg>(); got.Add(Text($"BoolList {v.key} {v.index} {v.value} {v.insert}")); });
			client.RegisterHandler(NetMsgType.IntVariableList, m => { IntVariableListNetMsg v = m.ReadMessage<IntVariableListNetMsg>(); got.Add(Text($"IntList {v.key} {v.index} {v.value} {v.insert}")); });
			client.RegisterHandler(NetMsgType.FloatVariableList, m => { FloatVariableListNetMsg v = m.ReadMessage<FloatVariableListNetMsg>(); got.Add(Text($"FloatList {v.key} {v.index} {v.value} {v.insert}")); });
			client.RegisterHandler(NetMsgType.Vector3VariableList, m => { Vector3VariableListNetMsg v = m.ReadMessage<Vector3VariableListNetMsg>(); got.Add(Text($"Vector3List {v.key} {v.index} {v.value.x},{v.value.y},{v.value.z} {v.insert}")); });
			client.RegisterHandler(NetMsgType.RemoveVariable, m => { RemoveVariableNetMsg v = m.ReadMessage<RemoveVariableNetMsg>(); got.Add(Text($"Remove {v.key} {v.type}")); });
			client.RegisterHandler(NetMsgType.RemoveVariableList, m => { RemoveVariableListNetMsg v = m.ReadMessage<RemoveVariableListNetMsg>(); got.Add(Text($"RemoveList {v.key} {v.changeType} {v.index} {v.type}")); });
			client.RegisterHandler(NetMsgType.VariableSynced, m => got.Add(Text($"Synced {m.ReadMessage<CallbackNetMsg>().callbackID}")));
			// All entries of the state sync are joined as "id=bool", so a state that should not be
			// sent would show up as an extra entry.
			client.RegisterHandler(NetMsgType.GameStateSync, m => got.Add("States " + string.Join(",", m.ReadMessage<GameStateSyncNetMsg>().state.Select(s => s.Key + "=" + s.Value))));
			client.RegisterHandler(NetMsgType.GameStateChanged, m => { GameStateChangedNetMsg v = m.ReadMessage<GameStateChangedNetMsg>(); got.Add(Text($"State {v.gameStateID} {v.isActive}")); });
			DataCall call = new DataCall();
			client.Connect(Maki.Networking.serverIP.GetValue(call), (int)Maki.Networking.serverPort.GetValue(call));
			return got;
		}

		// One value of each type under the marked keys, a list of each type, and an unmarked value.
		private static void SetEveryType(VariableHandler vars)
		{
			vars.Set("name", "Ann");
			vars.Set("alive", true);
			vars.Set("lives", 3);
			vars.Set("speed", 2.5f);
			vars.Set("spot", new Vector3(1, 2, 3));
			// The one key "bag" holds a separate list for each of the five types, and the int list
			// has two values so a second index is covered.
			vars.Lists.SetList("bag", new List<string> { "a" });
			vars.Lists.SetList("bag", new List<bool> { true });
			vars.Lists.SetList("bag", new List<int> { 5, 6 });
			vars.Lists.SetList("bag", new List<float> { 1.5f });
			vars.Lists.SetList("bag", new List<Vector3> { new Vector3(4, 5, 6) });
			// Not in SyncProject's key list, so it must stay at whatever the receiving side holds.
			vars.Set("secret", 7);
		}

		// Blanks what SetEveryType stored without a message of its own.
		private static void BlankEveryType(VariableHandler vars)
		{
			// One value is changed per list, and the int list is changed at index 1. Index 0 of
			// the int list keeps 5, so restoring 6 at index 1 proves the second element arrived.
			vars.SetWithoutNotify("name", "");
			vars.SetWithoutNotify("alive", false);
			vars.SetWithoutNotify("lives", 0);
			vars.SetWithoutNotify("speed", 0f);
			vars.SetWithoutNotify("spot", Vector3.zero);
			vars.Lists.SetWithoutNotify("bag", 0, "", false);
			vars.Lists.SetWithoutNotify("bag", 0, false, false);
			vars.Lists.SetWithoutNotify("bag", 1, 0, false);
			vars.Lists.SetWithoutNotify("bag", 0, 0f, false);
			vars.Lists.SetWithoutNotify("bag", 0, Vector3.zero, false);
			vars.SetWithoutNotify("secret", 0);
		}

		private static void AssertEveryType(VariableHandler vars)
		{
			// "secret" is expected to be 0: the blank set it to 0 and no message restores it.
			Assert.Equal(new object[] { "Ann", true, 3, 2.5f, new Vector3(1, 2, 3), 0 },
				new object[] { vars.GetString("name"), vars.GetBool("alive"), vars.GetInt("lives"), vars.GetFloat("speed"), vars.GetVector3("spot"), vars.GetInt("secret") });
			Assert.Equal(new object[] { "a", true, 5, 6, 1.5f, new Vector3(4, 5, 6) },
				new object[] { vars.Lists.GetString("bag")[0], vars.Lists.GetBool("bag")[0], vars.Lists.GetInt("bag")[0], vars.Lists.GetInt("bag")[1], vars.Lists.GetFloat("bag")[0], vars.Lists.GetVector3("bag")[0] });
		}

		[Fact]
		public void ConnectingClientGetsTheServersMarkedVariablesOfEveryTypeAndNotTheUnmarkedOnes()
		{
			TestHost.Boot(SyncProject(7801), TestHost.Schematic(new StartServerNode(), new StartClientNode()));
			VariableHandler vars = Maki.Game.Variables;
			SetEveryType(vars);

			// the server writes its variables the frame the client connects; the client reads them
			// the next frame
			Assert.True(StepUntil(ClientConnected, 10));
			BlankEveryType(vars);
			TestHost.Step(1);
			AssertEveryType(vars);
		}

		[Fact]
		public void ClientSendsItsMarkedVariableChangesAndRemovalsToTheServerWhichPassesThemOn()
		{
			TestHost.Boot(SyncProject(7802), TestHost.Schematic(new StartServerNode(), new StartClientNode()));
			List<string> got = Listen(out NetworkClient other);
			// Waits for both the program's client and the listening client before anything is
			// sent.
			Assert.True(StepUntil(() => ClientConnected() && other.isConnected, 10));
			TestHost.Step(2);
			// Clears the connect-time sync lines so that only relayed changes are compared.
			got.Clear();

			VariableHandler vars = Maki.Game.Variables;
			SetEveryType(vars);
			BlankEveryType(vars);
			// One frame lets the server read the client's messages; since it shares the store,
			// that restores the blanked values.
			TestHost.Step(1);
			AssertEveryType(vars);
			// A second frame lets the relayed messages reach the listening client. The int list
			// appears as two lines, one per element, and "secret" is absent.
			TestHost.Step(1);
			Assert.Equal(new string[] { "String name Ann", "Bool alive True", "Int lives 3", "Float speed 2.5", "Vector3 spot 1,2,3",
				"StringList bag 0 a False", "BoolList bag 0 True False", "IntList bag 0 5 False", "IntList bag 1 6 False",
				"FloatList bag 0 1.5 False", "Vector3List bag 0 4,5,6 False" }, got);

			got.Clear();
			// These two removals send messages. The quiet calls that follow rebuild the local
			// values before the server reads them.
			vars.Remove("lives", VariableRemoveType.Int);
			vars.Lists.Remove("bag", VariableListChangeType.Set, 0, VariableRemoveType.Int);
			vars.SetWithoutNotify("lives", 9);
			vars.Lists.SetWithoutNotify("bag", 0, 5, true);
			// an inserted list value goes as an insert
			vars.Lists.ChangeInt("bag", VariableListChangeType.Insert, 0, 4, FloatOperator.Set);
			vars.Lists.RemoveWithoutNotify("bag", VariableListChangeType.Set, 0, VariableRemoveType.Int);
			// The server applies the three messages in order to the int list 5, 6: the removal at
			// index 0 leaves 6 and the insert of 4 at index 0 gives 4, 6. The "lives" removal
			// deletes the quietly restored 9.
			TestHost.Step(2);
			Assert.False(vars.KeyExistsInt("lives"));
			Assert.Equal(new List<int> { 4, 6 }, vars.Lists.GetInt("bag"));
			Assert.Equal(new string[] { "Remove lives Int", "RemoveList bag Set 0 Int", "IntList bag 0 4 True" }, got);
		}

		[Fact]
		public void OnlyGameStatesMarkedForSyncGoBetweenServerAndClients()
		{
			SynchronizeGameStatesNode ask = new SynchronizeGameStatesNode();
			ask.gameStateID = new int[] { 0, 1 };
			// Both states are asked for, but the answer may carry only "Day", the marked one.
			TestHost.Boot(SyncProject(7803), TestHost.Schematic(new StartServerNode(), new StartClientNode(), TestHost.Wait(0.5f), Log("asking"), ask, Log("states got")));
			List<string> got = Listen(out NetworkClient other);
			Assert.True(StepUntil(() => ClientConnected() && other.isConnected, 10));
			TestHost.Step(2);
			// The connect sync holds only "Day"; "Storm" is left out.
			Assert.Equal(new string[] { "States 0=True" }, got);

			// the client's change of the marked state reaches the server and the other client
			GameState day = Maki.GameStates.Get(0);
			day.IsActive = false;
			// Turning on "Storm" sends nothing, so only "State 0 False" follows.
			Maki.GameStates.Get(1).IsActive = true;
			// The quiet reset means the inactive state seen two frames later was applied from the
			// message.
			day.SetStateNoNotify(true);
			TestHost.Step(2);
			Assert.False(day.IsActive);
			Assert.Equal(new string[] { "States 0=True", "State 0 False" }, got);

			// asked for both states, the server answers with the marked one and the node goes on
			Assert.True(StepUntil(() => TestHost.Logged("asking"), 40));
			// One frame carries the request, then the state is set back quietly. The node must
			// still be waiting, and the answer arriving on the next frame sets "Day" inactive
			// again.
			TestHost.Step(1);
			day.SetStateNoNotify(true);
			Assert.False(TestHost.Logged("states got"));
			TestHost.Step(1);
			Assert.False(day.IsActive);
			Assert.True(TestHost.Logged("states got"));
		}

		private static NetworkSyncVariable SyncVariable(string key, SyncType type, bool isList = false)
		{
			NetworkSyncVariable variable = new NetworkSyncVariable();
			variable.key = new SchematicString(key);
			variable.type = type;
			variable.isList = isList;
			return variable;
		}

		[Fact]
		public void SynchronizeVariablesNodeGetsTheListedMarkedVariablesOfTheirTypeFromTheServer()
		{
			SynchronizeVariablesNode sync = new SynchronizeVariablesNode();
			// Each single value and each list of "bag" is asked for by its type. "secret" is asked
			// for too, but it is not marked, so AssertEveryType expects 0.
			sync.variable = new NetworkSyncVariable[] {
				SyncVariable("name", SyncType.String), SyncVariable("alive", SyncType.Bool),
				SyncVariable("lives", SyncType.Int), SyncVariable("speed", SyncType.Float),
				SyncVariable("spot", SyncType.Vector3), SyncVariable("bag", SyncType.String, true),
				SyncVariable("bag", SyncType.Bool, true), SyncVariable("bag", SyncType.Int, true),
				SyncVariable("bag", SyncType.Float, true), SyncVariable("bag", SyncType.Vector3, true),
				SyncVariable("secret", SyncType.Int) };
			TestHost.Boot(SyncProject(7804), TestHost.Schematic(new StartServerNode(), new StartClientNode(), Wait(), Log("asking"), sync, Log("vars got")));
			VariableHandler vars = Maki.Game.Variables;
			SetEveryType(vars);

			// the frame after the client asked the server answers; the client reads it the next frame
			Assert.True(StepUntil(() => TestHost.Logged("asking"), 20));
			// The frame after "asking" the server answers. The blank comes after that, and the
			// node waits until the answer is read on the next frame.
			TestHost.Step(1);
			BlankEveryType(vars);
			Assert.False(TestHost.Logged("vars got"));
			TestHost.Step(1);
			AssertEveryType(vars);
			Assert.True(TestHost.Logged("vars got"));
		}

		[Fact]
		public void ServerAnswersAClientAskingForAnUnknownVariableOrTypeAndStillReportsTheSync()
		{
			TestHost.Boot(SyncProject(7805), TestHost.Schematic(new StartServerNode()));
			List<string> got = Listen(out NetworkClient other);
			Assert.True(StepUntil(() => other.isConnected, 10));
			TestHost.Step(2);
			got.Clear();

			// Sent straight from the listening client, bypassing the nodes: one request for a key
			// the server lacks and one with a type value outside the known types.
			GetVariableNetMsg unknownKey = new GetVariableNetMsg("nothing", SyncType.Int);
			unknownKey.callbackID = 4;
			GetVariableNetMsg unknownType = new GetVariableNetMsg("lives", (SyncType)9);
			unknownType.callbackID = 5;
			other.Send(NetMsgType.GetVariable, unknownKey);
			other.Send(NetMsgType.GetVariable, unknownType);
			TestHost.Step(2);
			// The unknown key is answered as an int of 0 and then synced. The unknown type only
			// gets the synced reply, so a waiting requester still goes on either way.
			Assert.Equal(new string[] { "Int nothing 0", "Synced 4", "Synced 5" }, got);
			// Answering with 0 does not create the key on the server.
			Assert.False(Maki.Game.Variables.KeyExistsInt("nothing"));
		}

		[Fact]
		public void SchematicWaitingForTheServersAnswerGoesOnWhenTheConnectionDrops()
		{
			SynchronizeVariablesNode sync = new SynchronizeVariablesNode();
			sync.all = true;
			TestHost.Boot(SyncProject(7806), TestHost.Schematic(new StartServerNode(), new StartClientNode(), Wait(), Log("asking"), sync, Log("went on")));
			Assert.True(StepUntil(() => TestHost.Logged("asking"), 20));

			// the connection drops before the server reads the request
			NetworkServer.DisconnectAll();
			TestHost.Step(2);
			// The schematic went on without the answer, and the dropped client was cleared.
			Assert.True(TestHost.Logged("went on"));
			Assert.Null(Maki.Networking.Client);
		}

		private static SchematicChangeVariable SetLocalInt(string key, int value)
		{
			SchematicChangeVariable set = new SchematicChangeVariable();
			// Sets a local variable of the running schematic. The int value is given through
			// floatValue.
			set.variable.variable.key = new SchematicString(key);
			set.variable.variable.origin = ListVariableOrigin.Local;
			set.variable.type = VariableType.Int;
			set.variable.floatValue = new SchematicFloat(value);
			return set;
		}

		[Fact]
		public void TaggedMachineStartedOverTheNetworkGetsTheForwardedMarkedLocalVariables()
		{
			ChangeVariablesNode local = new ChangeVariablesNode();
			local.change.variable = new SchematicChangeVariable[] { SetLocalInt("lives", 3), SetLocalInt("secret", 7) };
			StartTaggedMachineNode startTagged = new StartTaggedMachineNode();
			startTagged.networkStart = true;
			startTagged.all = true;
			startTagged.useSameObject = true;
			startTagged.tag = new string[] { "door" };
			startTagged.networkVariable = new NetworkSyncVariable[] {
				SyncVariable("lives", SyncType.Int), SyncVariable("secret", SyncType.Int) };
			TestHost.Boot(SyncProject(7807), TestHost.Schematic(new StartServerNode(), new StartClientNode(), Wait(), local, startTagged, Log("tagged done")));
			UnityConsoleNode log = Log("door <var.int=lives> <var.int=secret>");
			log.variable.origin = VariableOrigin.Local;
			TaggedMachineComponent door = new GameObject("Door").AddComponent<TaggedMachineComponent>();
			door.startSetting.startTag = new string[] { "door" };
			door.assetSetting.schematicAsset = TestHost.Schematic(log);

			Assert.True(StepUntil(() => TestHost.Logged("tagged done"), 30));
			// The door's machine gets "lives" 3 while "secret" reads 0: the unmarked key was not
			// forwarded even though the node listed it.
			Assert.True(TestHost.Logged("door 3 0"));
		}

		// A prefab with a network identity that the data names.
		private static GameObject NetworkObject(string name)
		{
			// Creates the prefab with a network identity and registers it under its name, so each
			// test can spawn it by that name.
			GameObject prefab = EngineHost.CreatePrefab(name);
			prefab.AddComponent<NetworkIdentity>();
			Resources.Register(name, prefab);
			return prefab;
		}

		// Boots the sync project, with the prefab registered for network spawning (and the player
		// prefab, if given), and a start schematic of the nodes in order whose prefab 0 is the prefab.
		private static void BootWithPrefab(int port, GameObject prefab, GameObject player, params BaseSchematicNode[] nodes)
		{
			// Settings built on the project object are written back with SetData before boot, so
			// the player prefab and the registered network prefab both end up in the booted data.
			MakinomSchematicAsset asset = TestHost.WithPrefab(prefab, nodes);
			ProjectAsset project = SyncProject(port);
			if(player != null)
			{
				GameSettings game = new GameSettings(project);
				((ReferenceAssetSource<GameObject>)game.player.prefab.settings).asset = player;
				project.SetData(game.Filename, game.GetData().GetDataFile(game.Filename, false));
			}
			NetworkingSettings networking = new NetworkingSettings(project);
			NetworkPrefab registered = new NetworkPrefab();
			((ReferenceAssetSource<GameObject>)registered.prefab.settings).asset = prefab;
			networking.registerPrefab = new NetworkPrefab[] { registered };
			project.SetData(networking.Filename, networking.GetData().GetDataFile(networking.Filename, false));
			TestHost.Boot(project, asset);
		}

		[Fact]
		public void ClientSpawningWithClientAuthorityGetsAuthorityOverTheServersObject()
		{
			GameObject crate = NetworkObject("Crate");
			// The identity allows client authority, which the spawn below requests.
			crate.GetComponent<NetworkIdentity>().localPlayerAuthority = true;
			SpawnPrefabNode spawn = new SpawnPrefabNode();
			spawn.networkSpawn = true;
			spawn.networkClientAuthority = true;
			spawn.targetType = SpawnTarget.Position;
			spawn.position = new SchematicVector3(Vector3.zero);
			StartClientNode startClient = new StartClientNode();
			startClient.setReady = true;
			BootWithPrefab(7808, crate, null, new StartServerNode(), startClient, Wait(), spawn, Log("spawned"));

			Assert.True(StepUntil(() => TestHost.Logged("spawned"), 30));
			GameObject[] crates = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == "Crate(Clone)").ToArray();
			Assert.Equal(2, crates.Length);
			// One of the two copies is owned by the server's connection to the client that ran the
			// node.
			Assert.Contains(crates, c => c.GetComponent<NetworkIdentity>().clientAuthorityOwner == NetworkServer.connections.Last());
		}

		[Fact]
		public void ClientsActivateAndDestroyRequestsReachTheServerWhichDoesThemForAll()
		{
			GameObject crate = NetworkObject("Crate");
			SpawnPrefabNode spawn = new SpawnPrefabNode();
			spawn.networkSpawn = true;
			spawn.targetType = SpawnTarget.Position;
			spawn.position = new SchematicVector3(Vector3.zero);
			ActivateObjectNode hide = new ActivateObjectNode();
			hide.networkActivate = true;
			hide.usedObject.type = SchematicObjectType.Prefab;
			DestroyPrefabNode destroy = new DestroyPrefabNode();
			destroy.networkDestroy = true;
			// The destroy is delayed by 0.5 seconds, which the server is expected to wait out.
			destroy.destroyAfter = true;
			destroy.timeValue = new SchematicFloat(0.5f);
			StartClientNode startClient = new StartClientNode();
			startClient.setReady = true;
			BootWithPrefab(7809, crate, null, new StartServerNode(), startClient, Wait(), spawn, Log("spawned"), Wait(), hide, Wait(), destroy, Log("destroying"));

			Assert.True(StepUntil(() => TestHost.Logged("spawned"), 30));
			GameObject[] crates = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == "Crate(Clone)").ToArray();
			Assert.Equal(2, crates.Length);
			Assert.True(StepUntil(() => TestHost.Logged("destroying"), 30));
			// Both copies were hidden by the activate request before the destroy was due.
			Assert.All(crates, c => Assert.False(c.activeSelf));
			// the server waits the time the client asked for before it destroys them
			TestHost.Step(20);
			// Twenty frames after the request the copies still exist; Unity's equality treats a
			// destroyed object as null.
			Assert.All(crates, c => Assert.True(c != null));
			TestHost.Step(20);
			// Twenty frames more and both copies are gone, on the server and the client alike.
			Assert.All(crates, c => Assert.True(c == null));
		}

		[Fact]
		public void NetworkSetPlayerNodeHasTheServerReplaceTheConnectionsPlayerAtTheOldOnesPlace()
		{
			GameObject hero = NetworkObject("Hero");
			GameObject ghost = NetworkObject("Ghost");
			SpawnPlayerNode spawnHero = new SpawnPlayerNode();
			spawnHero.networkSpawn = true;
			spawnHero.targetType = SpawnTarget.Position;
			spawnHero.position = new SchematicVector3(new Vector3(4, 0, 2));
			SpawnPrefabNode spawnGhost = new SpawnPrefabNode();
			spawnGhost.networkSpawn = true;
			spawnGhost.targetType = SpawnTarget.Position;
			spawnGhost.position = new SchematicVector3(Vector3.zero);
			SetPlayerNode setPlayer = new SetPlayerNode();
			setPlayer.networkSet = true;
			setPlayer.destroyOld = true;
			setPlayer.usePosition = true;
			// Uses the schematic's prefab, which is the ghost just spawned, as the new player.
			setPlayer.usedObject.type = SchematicObjectType.Prefab;
			StartClientNode startClient = new StartClientNode();
			startClient.setReady = true;
			BootWithPrefab(7810, ghost, hero, new StartServerNode(), startClient, Wait(), spawnHero, spawnGhost, setPlayer, Log("player set"));

			Assert.True(StepUntil(() => TestHost.Logged("player set"), 30));
			// Three extra frames let the server's replacement and the client's player update
			// arrive.
			TestHost.Step(3);
			GameObject serverGhost = NetworkServer.connections.Last().playerControllers[0].gameObject;
			Assert.Equal("Ghost(Clone)", serverGhost.name);
			Assert.True(serverGhost.GetComponent<NetworkIdentity>().isServer);
			// usePosition puts the ghost where the hero was, at (4, 0, 2), though it spawned at
			// the origin.
			Assert.Equal(new Vector3(4, 0, 2), serverGhost.transform.position);
			Assert.Equal("Ghost(Clone)", Maki.Game.Player.GameObject.name);
			// destroyOld removed every hero copy, on both the server and the client.
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == "Hero(Clone)");
		}

		[Fact]
		public void SynchronizeVariablesNodeGetsAllTheServersMarkedVariables()
		{
			SynchronizeVariablesNode sync = new SynchronizeVariablesNode();
			sync.all = true;
			TestHost.Boot(SyncProject(7811), TestHost.Schematic(new StartServerNode(), new StartClientNode(), Wait(), Log("asking"), sync, Log("vars got")));
			VariableHandler vars = Maki.Game.Variables;
			SetEveryType(vars);

			Assert.True(StepUntil(() => TestHost.Logged("asking"), 20));
			TestHost.Step(1);
			// The same blank-after-request timing as the listed-variable test, but the node asks
			// for all marked variables.
			BlankEveryType(vars);
			TestHost.Step(1);
			AssertEveryType(vars);
			Assert.True(TestHost.Logged("vars got"));
		}

		[Fact]
		public void PrefabSpawnedOverTheNetworkMountedOnThePlayerIsMountedOnServerAndClient()
		{
			GameObject hero = NetworkObject("Hero");
			GameObject hat = NetworkObject("Hat");
			SpawnPlayerNode spawnHero = new SpawnPlayerNode();
			spawnHero.networkSpawn = true;
			spawnHero.targetType = SpawnTarget.Position;
			spawnHero.position = new SchematicVector3(new Vector3(4, 0, 2));
			SpawnPrefabNode spawnHat = new SpawnPrefabNode();
			spawnHat.networkSpawn = true;
			// The spawned hat uses the player as its object and mounts on it.
			spawnHat.useObject.type = SchematicObjectType.Player;
			spawnHat.mount = true;
			StartClientNode startClient = new StartClientNode();
			startClient.setReady = true;
			BootWithPrefab(7812, hat, hero, new StartServerNode(), startClient, Wait(), spawnHero, spawnHat, Log("hat on"));

			Assert.True(StepUntil(() => TestHost.Logged("hat on"), 30));
			TestHost.Step(2);
			GameObject[] hats = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == "Hat(Clone)").ToArray();
			Assert.Equal(2, hats.Length);
			Assert.All(hats, h => Assert.Equal("Hero(Clone)", h.transform.parent != null ? h.transform.parent.name : null));
			// Each hat is mounted on a hero, and the two parents are different objects: the
			// server's hero and the client's copy.
			Assert.NotSame(hats[0].transform.parent, hats[1].transform.parent);
		}

		[Fact]
		public void NothingIsSyncedWhenTheProjectSyncsNeitherVariablesNorGameStates()
		{
			// With sync turned off and only a server running, the listening client is the only
			// client.
			TestHost.Boot(SyncProject(7813, false), TestHost.Schematic(new StartServerNode()));
			Maki.Game.Variables.Set("lives", 3);
			List<string> got = Listen(out NetworkClient other);
			Assert.True(StepUntil(() => other.isConnected, 10));

			Maki.Game.Variables.Set("lives", 4);
			Maki.GameStates.Get(0).IsActive = !Maki.GameStates.Get(0).IsActive;
			TestHost.Step(3);
			// Three frames after a variable change and a state flip, nothing at all has arrived.
			Assert.Empty(got);
		}

		[Fact]
		public void ObjectVariablesGoBetweenTheServersObjectAndTheClientsCopy()
		{
			GameObject chest = NetworkObject("Chest");
			// The chest keeps its own variables, so the server's object and the client's copy each
			// hold a separate store.
			chest.AddComponent<ObjectVariablesComponent>().localVariables = true;
			SpawnPrefabNode spawn = new SpawnPrefabNode();
			spawn.networkSpawn = true;
			spawn.targetType = SpawnTarget.Position;
			spawn.position = new SchematicVector3(Vector3.zero);
			SynchronizeVariablesNode get = new SynchronizeVariablesNode();
			get.all = true;
			get.useObject = true;
			// The send node shares this selection, so both nodes work on the spawned chest.
			get.usedObject = new SchematicObjectSelection();
			get.usedObject.type = SchematicObjectType.Prefab;
			SynchronizeVariablesNode send = new SynchronizeVariablesNode();
			send.route = NetworkSendRoute.ToServer;
			send.useObject = true;
			send.usedObject = get.usedObject;
			send.variable = new NetworkSyncVariable[] { SyncVariable("name", SyncType.String) };
			StartClientNode startClient = new StartClientNode();
			startClient.setReady = true;
			BootWithPrefab(7814, chest, null, new StartServerNode(), startClient, Wait(), spawn, Log("spawned"), Wait(), get, send, Log("synced"));

			Assert.True(StepUntil(() => TestHost.Logged("spawned"), 30));
			GameObject[] chests = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == "Chest(Clone)").ToArray();
			VariableHandler onServer = chests.Single(c => c.GetComponent<NetworkIdentity>().isServer).GetComponent<ObjectVariablesComponent>().Handler;
			VariableHandler onClient = chests.Single(c => !c.GetComponent<NetworkIdentity>().isServer).GetComponent<ObjectVariablesComponent>().Handler;
			onServer.Set("lives", 3);
			onServer.Set("secret", 7);
			// Set on each side after the spawn and before the sync nodes run behind the wait.
			onClient.Set("name", "Ann");

			Assert.True(StepUntil(() => TestHost.Logged("synced"), 30));
			Assert.Equal(3, onClient.GetInt("lives"));
			// "lives" came from the server's chest and "secret", unmarked, did not. The client's
			// "name" reached the server's chest.
			Assert.False(onClient.KeyExistsInt("secret"));
			Assert.Equal("Ann", onServer.GetString("name"));
		}

		[Fact]
		public void ClientSettingAllClientsNotReadyHasTheServerSetEveryConnectionNotReady()
		{
			StartClientNode startClient = new StartClientNode();
			startClient.setReady = true;
			SetClientReadyNode notReady = new SetClientReadyNode();
			notReady.isReady = false;
			// all makes the request cover every connection, not just this client's own.
			notReady.all = true;
			TestHost.Boot(SyncProject(7815), TestHost.Schematic(new StartServerNode(), startClient, TestHost.Wait(0.3f), notReady, Log("not ready")));
			Listen(out NetworkClient other);
			Assert.True(StepUntil(() => other.isConnected, 10));
			// The listening client is set ready too, so two connections are ready before the node
			// runs.
			ClientScene.Ready(other.connection);
			Assert.True(StepUntil(() => NetworkServer.connections.Count(c => c != null && c.isReady) == 2, 10));
			Assert.False(TestHost.Logged("not ready"));

			Assert.True(StepUntil(() => TestHost.Logged("not ready"), 30));
			// One more frame lets the server carry out the request after the node logged.
			TestHost.Step(1);
			Assert.DoesNotContain(NetworkServer.connections, c => c != null && c.isReady);
		}
	}
}
