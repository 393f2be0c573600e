/*
 * Builds a new game object grid from the node's size, position, rotation and cell spacing
 * settings. It then stores the grid under a key, where the other grid nodes find it. The node
 * finishes immediately and takes no branch.
 */
using System;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node: Create GridNode
	/// </summary>
	[EditorHelp("Create Grid", "Creates a game object grid.", "")]
	[NodeInfo("Game Object/Grid")]
	public class CreateGridNode : BaseSchematicNode
	{
		[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
		public SchematicString gridKey = new SchematicString();

		[EditorInfo(separator = true, titleLabel = "Grid Size", label = "Each axis (X, Y, Z) defines the equivalent maximum index of the grid, e.g. X=10, Y=5, Z=1 creates a 2-dimensional grid with a size of 10x5.\nThe minimum size per axis is 1, the axes will be converted to integer numbers.")]
		public SchematicVector3 size = new SchematicVector3(Vector3.one);

		[EditorInfo(separator = true, titleLabel = "Grid Position", label = "The world position of grind index X=0, Y=0, Z=0.")]
		public SchematicVector3 position = new SchematicVector3();

		[EditorInfo(separator = true, titleLabel = "Grid Rotation")]
		public SchematicVector3 rotation = new SchematicVector3();

		[EditorInfo(separator = true, titleLabel = "Cell Position", label = "The position of the individual grid cells within the grid's local space.\nWill be multiplied by the indexes of the cell.")]
		public SchematicVector3 cellPosition = new SchematicVector3(Vector3.one);

		public override void Execute(Schematic schematic)
		{
			// The key is resolved once and used both for naming the grid and for storing it, so
			// the two always match even if the source value changes later.
			string key = gridKey.GetValue(schematic);
			Vector3 size_v = size.GetValue(schematic);
			// Size axes are truncated to integers, e.g. (3.7, 2.0, 1.0) gives 3x2x1. Position and
			// rotation place cell index 0,0,0, and cellPosition is the per-index spacing in the
			// grid's local space.
			GameObjectGrid grid = new GameObjectGrid(key, (int)size_v.x, (int)size_v.y, (int)size_v.z, position.GetValue(schematic), rotation.GetValue(schematic), cellPosition.GetValue(schematic));

			// Only after this call can other nodes, such as Grid Exists, Change Grid Size and
			// Remove Grid, reach the grid by its key.
			Maki.Game.SetGrid(key, grid);
			schematic.NodeFinished(next);

			return;
		}

		public override string GetNodeDetails()
		{
			return gridKey.ToString() + ": " + size.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
