/*
 * Resizes a grid that was stored earlier under a key, and chooses whether the game objects of
 * cells dropped by the resize are destroyed or only detached. If no grid is stored under the key,
 * nothing changes and the schematic simply moves on to the next node.
 */
using System;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node: Change GridNode
	/// </summary>
	[EditorHelp("Change Grid Size", "Changes the size of a grid and optionally destroys game objects of removed grid cells.", "")]
	[NodeInfo("Game Object/Grid")]
	public class ChangeGridNode : BaseSchematicNode
	{
		[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
		public SchematicString gridKey = new SchematicString();

		[EditorHelp("Destroy Cells", "Destroy the game objects of removed grid cells.\nIf disabled, the grid objects will be unmounted (if mounted to the grid's root object) and not destroyed.", "")]
		public bool destroyCells = true;

		[EditorInfo(separator = true, titleLabel = "Grid Size", label = "Each axis (X, Y, Z) defines the equivalent maximum index of the grid, e.g. X=10, Y=5, Z=1 is a 2-dimensional grid with a size of 10x5.\nThe minimum size per axis is 1, the axes will be converted to integer numbers.")]
		public SchematicVector3 size = new SchematicVector3(Vector3.one);

		public override void Execute(Schematic schematic)
		{
			// The key is resolved through the schematic, so it can come from a variable; a missing
			// grid gives null and skips the resize.
			GameObjectGrid grid = Maki.Game.GetGrid(gridKey.GetValue(schematic));

			if (grid != null)
			{
				Vector3 size_v = size.GetValue(schematic);
				// The float axes are truncated toward zero, so a size of (10.9, 5.2, 1) becomes a
				// 10x5x1 grid.
				grid.ChangeSize((int)size_v.x, (int)size_v.y, (int)size_v.z, destroyCells);
			}

			// Reached whether or not a grid was found, so this node never stops the schematic's
			// flow.
			schematic.NodeFinished(next);

			return;
		}

		public override string GetNodeDetails()
		{
			return gridKey.ToString() + (destroyCells ? ": Destroy" : "");
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
