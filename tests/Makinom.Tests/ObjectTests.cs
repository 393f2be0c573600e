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
	// Grids and the game object nodes, each started by a schematic from the program's start.
	[Collection("Engine")]
	public class ObjectTests
	{
		public ObjectTests()
		{
			EngineHost.Reset();
		}

		// a schematic like TestHost.Schematic's whose prefab 0 is the given prefab
		private static MakinomSchematicAsset WithPrefab(GameObject prefab, params BaseSchematicNode[] nodes)
		{
			for(int i = 0; i < nodes.Length; i++)
			{
				nodes[i].next = i + 1 < nodes.Length ? i + 1 : -1;
			}
			return LinkedWithPrefab(prefab, nodes);
		}

		// the same, keeping the links the nodes hold
		private static MakinomSchematicAsset LinkedWithPrefab(GameObject prefab, params BaseSchematicNode[] nodes)
		{
			Schematic schematic = new Schematic();
			schematic.node = nodes;
			SchematicPrefab used = new SchematicPrefab();
			((ReferenceAssetSource<GameObject>)used.prefab[0].prefab.settings).asset = prefab;
			schematic.prefab = new SchematicPrefab[] { used };
			MakinomSchematicAsset asset = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			asset.SetData(schematic.GetData().GetDataFile("schematic", false));
			return asset;
		}

		private static SchematicGridIndex Cells(GridIndexType type, int from, int to = 0)
		{
			SchematicGridIndex cells = new SchematicGridIndex();
			cells.gridKey = new SchematicString("board");
			cells.type = type;
			cells.index = new SchematicVector3(new Vector3(from, 0, 0));
			cells.areaStart = new SchematicVector3(new Vector3(from, 0, 0));
			cells.areaEnd = new SchematicVector3(new Vector3(to, 0, 0));
			return cells;
		}

		// a global variable set from a schematic value of the given type
		private static SchematicChangeVariable Store(string key, VariableType type, BaseData value)
		{
			SchematicChangeVariable change = new SchematicChangeVariable();
			change.variable.variable.origin = ListVariableOrigin.Global;
			change.variable.variable.key = new SchematicString(key);
			change.variable.type = type;
			if(value is SchematicFloat)
			{
				change.variable.floatValue = (SchematicFloat)value;
			}
			else
			{
				change.variable.vector3Value = (SchematicVector3)value;
			}
			return change;
		}

		// a check node leading to a log of the given text when it passes (next node follows either way)
		private static BaseSchematicNode[] Checked(BaseSchematicCheckNode check, string text, int at)
		{
			check.next = at + 1;
			check.nextFail = at + 2;
			return new BaseSchematicNode[] { check, Log(text, at + 2) };
		}

		[Fact]
		public void GridCellsAreFilledMovedBlockedHiddenRemovedAndReadByGridValues()
		{
			GameObject coin = EngineHost.CreatePrefab("Coin");
			Resources.Register("Coin", coin);
			// 0: a 4x1x1 grid at (10, 0, 0), cells 2 apart; 1: coins into cells 0 and 1; 2: block cell 3
			CreateGridNode create = new CreateGridNode();
			create.gridKey = new SchematicString("board");
			create.size = new SchematicVector3(new Vector3(4, 1, 1));
			create.position = new SchematicVector3(new Vector3(10, 0, 0));
			create.cellPosition = new SchematicVector3(new Vector3(2, 0, 0));
			FillGridCellsNode fill = new FillGridCellsNode();
			fill.gridIndex = Cells(GridIndexType.LimitedArea, 0, 1);
			BlockGridCellsNode block = new BlockGridCellsNode();
			block.blocked = true;
			block.gridIndex = Cells(GridIndexType.SingleIndex, 3);
			// 3: each assigned cell one up into an empty one: cell 1 to 2 (0 is kept by 1, 3 is blocked)
			MoveGridCellNode move = new MoveGridCellNode();
			move.indexChange = new SchematicVector3(new Vector3(1, 0, 0));
			move.movingCell = GridCellMode.Assigned;
			move.targetCell = GridCellMode.Empty;
			move.gridIndex = Cells(GridIndexType.WholeGrid, 0);
			// 4: hide cell 2; 5: remove cell 0's coin
			HideGridCellsNode hide = new HideGridCellsNode();
			hide.hide = true;
			hide.gridIndex = Cells(GridIndexType.SingleIndex, 2);
			RemoveGridCellNode remove = new RemoveGridCellNode();
			remove.gridIndex = Cells(GridIndexType.SingleIndex, 0);
			// 6: the grid's values into global variables
			SchematicFloat size = new SchematicFloat(typeof(SchematicFloat_GridSizeType));
			((SchematicFloat_GridSizeType)size.settings).gridKey = new SchematicString("board");
			SchematicFloat maxIndex = new SchematicFloat(typeof(SchematicFloat_GridMaxIndexType));
			((SchematicFloat_GridMaxIndexType)maxIndex.settings).gridKey = new SchematicString("board");
			SchematicVector3 cellPosition = new SchematicVector3(typeof(SchematicVector3_GridCellPositionType));
			((SchematicVector3_GridCellPositionType)cellPosition.settings).gridIndex = Cells(GridIndexType.SingleIndex, 2);
			SchematicVector3 objectIndex = new SchematicVector3(typeof(SchematicVector3_GridObjectIndexType));
			SchematicVector3_GridObjectIndexType byObject = (SchematicVector3_GridObjectIndexType)objectIndex.settings;
			byObject.gridKey = new SchematicString("board");
			byObject.usedObject = new SchematicObjectSelection(SchematicObjectType.Prefab);
			ChangeVariablesNode values = new ChangeVariablesNode();
			values.change.variable = new SchematicChangeVariable[]
			{
				Store("size", VariableType.Float, size),
				Store("max", VariableType.Float, maxIndex),
				Store("cell", VariableType.Vector3, cellPosition),
				Store("found", VariableType.Vector3, objectIndex),
			};
			BaseSchematicNode[] nodes = new BaseSchematicNode[] { create, fill, block, move, hide, remove, values };
			// 7..: the checks, each logging when it passes
			GridExistsNode exists = new GridExistsNode();
			exists.gridKey = new SchematicString("board");
			IsGridCellBlockedNode blocked = new IsGridCellBlockedNode();
			blocked.gridIndex = Cells(GridIndexType.SingleIndex, 3);
			IsGridCellHiddenNode hidden = new IsGridCellHiddenNode();
			hidden.gridIndex = Cells(GridIndexType.SingleIndex, 2);
			IsGridCellEmptyNode empty = new IsGridCellEmptyNode();
			empty.gridIndex = Cells(GridIndexType.SingleIndex, 0);
			CanMoveGridCellNode canMove = new CanMoveGridCellNode();
			canMove.indexChange = new SchematicVector3(new Vector3(-1, 0, 0));
			canMove.movingCell = GridCellMode.Assigned;
			canMove.targetCell = GridCellMode.Empty;
			canMove.gridIndex = Cells(GridIndexType.WholeGrid, 0);
			IsGridCellObjectNode isObject = new IsGridCellObjectNode();
			isObject.usedObject = new SchematicObjectSelection(SchematicObjectType.Prefab);
			isObject.gridIndex = Cells(GridIndexType.SingleIndex, 2);
			nodes = nodes.Concat(Checked(exists, "exists", 7)).Concat(Checked(blocked, "blocked", 9))
				.Concat(Checked(hidden, "hidden", 11)).Concat(Checked(empty, "empty", 13))
				.Concat(Checked(canMove, "can move", 15)).Concat(Checked(isObject, "is object", 17)).ToArray();
			for(int i = 0; i < 7; i++)
			{
				nodes[i].next = i + 1;
			}
			TestHost.Boot(TestHost.Project(), LinkedWithPrefab(coin, nodes));

			Assert.True(TestHost.RunMachines(60));
			TestHost.Step(1);
			GameObjectGrid grid = Maki.Game.GetGrid("board");
			// the removed coin is destroyed, the moved one kept inactive in the hidden cell
			Assert.Empty(Object.FindObjectsOfType<SpawnedPrefabObject>());
			GameObject moved = grid.Get(2, 0, 0).GameObject;
			Assert.Equal(1, grid.GameObject.transform.childCount);
			Assert.Null(grid.Get(0, 0, 0).GameObject);
			Assert.Null(grid.Get(1, 0, 0).GameObject);
			Assert.False(moved.activeSelf);
			Assert.Same(grid.GameObject.transform, moved.transform.parent);
			Assert.Equal(new Vector3(14, 0, 0), moved.transform.position);
			Assert.Equal(4, Maki.Game.Variables.GetFloat("size"));
			Assert.Equal(3, Maki.Game.Variables.GetFloat("max"));
			Assert.Equal(new Vector3(14, 0, 0), Maki.Game.Variables.GetVector3("cell"));
			Assert.Equal(new Vector3(2, 0, 0), Maki.Game.Variables.GetVector3("found"));
			foreach(string text in new string[] { "exists", "blocked", "hidden", "empty", "can move", "is object" })
			{
				Assert.True(Logged(text), text);
			}
		}
	}
}
