/*
 * Checks whether any grid is stored under the resolved key and continues on the success or the
 * failure branch.
 */
using System;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node: GridExists
	/// </summary>
	[EditorHelp("Grid Exists", "Checks if a game object grid exists for a defined key.\nIf the grid exists, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo(new string[] { "Game Object/Grid", "Check/Grid" })]
	public class GridExistsNode : BaseSchematicCheckNode
	{
		[EditorHelp("Grid Key", "The key used to store the grid.\nYou can store multiple grids by using different keys.", "")]
		public SchematicString gridKey = new SchematicString();

		public override void Execute(Schematic schematic)
		{
			// Only the key's presence is checked; the grid itself is not inspected.
			if (Maki.Game.HasGrid(gridKey.GetValue(schematic))) { schematic.NodeFinished(next); }
			else { schematic.NodeFinished(nextFail); }

			return;
		}

		public override string GetNodeDetails()
		{
			return gridKey.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
