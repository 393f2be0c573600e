/*
 * Tears down a stored grid and removes its key from the game's grid storage. Whether cell objects
 * are destroyed or detached is passed on to the grid's own Destroy. A missing key is ignored.
 */
using System;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node: Remove GridNode
	/// </summary>
	[EditorHelp("Remove Grid", "Removes a grid and optionally destroys all game objects of the grid cells.", "")]
	[NodeInfo("Game Object/Grid")]
	public class RemoveGridNode : BaseSchematicNode
	{
		[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
		public SchematicString gridKey = new SchematicString();

		[EditorHelp("Destroy Cells", "Destroy the game objects of the grid cells.\nIf disabled, the grid objects will be unmounted (if mounted to the grid's root object) and not destroyed.", "")]
		public bool destroyCells = true;

		public override void Execute(Schematic schematic)
		{
			string key = gridKey.GetValue(schematic);
			GameObjectGrid grid = Maki.Game.GetGrid(key);

			if (grid != null)
			{
				// The grid's objects are dealt with while the grid is still reachable; after the
				// next line, the key no longer finds it.
				grid.Destroy(destroyCells);
				Maki.Game.RemoveGrid(key);
			}

			// Runs even if no grid existed, so removal of an unknown key passes without error.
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
