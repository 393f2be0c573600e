using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEngine;

namespace Makinom.Tests
{
	// Does Unity's part for the tests, as the example host does: builds project and schematic
	// assets, boots the runtime through a GameStarter and steps frames.
	public static class TestHost
	{
		public const float FRAME = 1.0f / 60.0f;

		// A project holding the given settings' data, each under its Filename.
		public static ProjectAsset Project(params BaseSettings[] settings)
		{
			ProjectAsset project = ScriptableObject.CreateInstance<ProjectAsset>();
			for(int i = 0; i < settings.Length; i++)
			{
				project.SetData(settings[i].Filename, settings[i].GetData().GetDataFile(settings[i].Filename, false));
			}
			return project;
		}

		// A schematic asset whose nodes run in the given order (each node's next is the following one).
		public static MakinomSchematicAsset Schematic(params BaseSchematicNode[] nodes)
		{
			return WithPrefab(null, nodes);
		}

		// A schematic asset of the given nodes, keeping the links they hold.
		public static MakinomSchematicAsset Linked(params BaseSchematicNode[] nodes)
		{
			return LinkedWithPrefab(null, nodes);
		}

		// A schematic like Schematic's whose prefab 0 is the given prefab.
		public static MakinomSchematicAsset WithPrefab(GameObject prefab, params BaseSchematicNode[] nodes)
		{
			for(int i = 0; i < nodes.Length; i++)
			{
				nodes[i].next = i + 1 < nodes.Length ? i + 1 : -1;
			}
			return LinkedWithPrefab(prefab, nodes);
		}

		// A schematic like Linked's whose prefab 0 is the given prefab (none if null).
		public static MakinomSchematicAsset LinkedWithPrefab(GameObject prefab, params BaseSchematicNode[] nodes)
		{
			Schematic schematic = new Schematic();
			schematic.node = nodes;
			if(prefab != null)
			{
				SchematicPrefab used = new SchematicPrefab();
				((ReferenceAssetSource<GameObject>)used.prefab[0].prefab.settings).asset = prefab;
				schematic.prefab = new SchematicPrefab[] { used };
			}
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.name = "Test Schematic";
			asset.SetData(schematic.GetData().GetDataFile("schematic", false));
			return asset;
		}

		// Boots the runtime through a GameStarter as Unity would wake it (tests reset the engine
		// with EngineHost.Reset before they build their assets).
		public static GameStarter Boot(ProjectAsset project, MakinomSchematicAsset start = null, bool startGame = false)
		{
			GameObject gameObject = new GameObject("Game Starter");
			gameObject.SetActive(false);
			GameStarter starter = gameObject.AddComponent<GameStarter>();
			starter.project = project != null ? project : Project();
			starter.schematicAsset = start;
			starter.startGame = startGame;
			gameObject.SetActive(true);
			return starter;
		}

		// An auto machine on a new inactive object, playing the schematic on start.
		public static AutoMachineComponent Auto(string name, MakinomSchematicAsset asset)
		{
			GameObject gameObject = new GameObject(name);
			gameObject.SetActive(false);
			AutoMachineComponent machine = gameObject.AddComponent<AutoMachineComponent>();
			machine.assetSetting.schematicAsset = asset;
			machine.startSetting.isStart = true;
			return machine;
		}

		// Global machines settings holding one call machine playing the schematic, registered under
		// the name.
		public static GlobalMachinesSettings CallMachine(string name, MakinomSchematicAsset asset)
		{
			asset.name = name;
			Resources.Register(name, asset);
			GlobalMachine global = new GlobalMachine();
			global.type = GlobalMachineType.Call;
			((ReferenceAssetSource<MakinomSchematicAsset>)global.schematicAsset.settings).asset = asset;
			GlobalMachinesSettings machines = new GlobalMachinesSettings(null);
			machines.data = new GlobalMachine[] { global };
			return machines;
		}

		// An actor found by name, tag or component (all objects found, if multiple).
		public static SchematicActor Actor(FindObjectType type, string name, bool multiple = false)
		{
			SchematicActor actor = new SchematicActor();
			actor.isFindObject = true;
			actor.findObject = new SchematicFindObjectSetting();
			actor.findObject.type = type;
			actor.findObject.multiple = multiple;
			actor.findObject.name = new SchematicString(name);
			return actor;
		}

		public static UnityConsoleNode Log(string text, int next = -1)
		{
			UnityConsoleNode node = new UnityConsoleNode();
			node.text = text;
			node.next = next;
			return node;
		}

		public static WaitNode Wait(float time)
		{
			WaitNode node = new WaitNode();
			node.time = new SchematicFloat(time);
			return node;
		}

		// Whether the console holds that text.
		public static bool Logged(string text)
		{
			foreach(Debug.Message message in Debug.Messages)
			{
				if(message.text == text)
				{
					return true;
				}
			}
			return false;
		}

		public static void Step(int frames)
		{
			for(int i = 0; i < frames; i++)
			{
				EngineHost.Step(FRAME);
			}
		}

		// Steps until no machine runs any more (or the frame limit); true if they all ended.
		public static bool RunMachines(int maxFrames)
		{
			for(int i = 0; i < maxFrames; i++)
			{
				EngineHost.Step(FRAME);
				if(Maki.MachineHandler.Count == 0)
				{
					return true;
				}
			}
			return false;
		}
	}
}
