/*
 * Branches on the Hidden flag of the grid cells from gridIndex. With needed set to All, every cell
 * must be hidden; with One, at least one must be. True goes to next (Hidden), false to nextFail
 * (Not Hidden).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{

	[EditorHelp("Is Grid Cell Hidden", "Checks if a grid cell is hidden.\nIf the cell is hidden, 'Hidden' will be executed, otherwise 'Not Hidden'.", "")]
	[NodeInfo("Game Object/Grid",
		"Check/Grid")]
	public class IsGridCellHiddenNode : BaseSchematicCheckNode
	{
		[EditorHelp("Needed", "Either all or only one of the grid cells must be hidden.", "")]
		[EditorInfo(
			 isEnumToolbar = true,
			 toolbarWidth = 75)]
		public Needed needed = Needed.One;

		public SchematicGridIndex gridIndex = new SchematicGridIndex();

		public override void Execute( Schematic schematic )
		{
			if( DoCheck( gridIndex.GetCells( schematic ) ) )
			{
				schematic.NodeFinished( next );
			}
			else
			{
				schematic.NodeFinished( nextFail );
			}
		}

		/// <summary>
		/// Returns at the first deciding cell. Example with All and cells [hidden, visible]: the
		/// second cell returns false; with One, the first returns true. An empty list gives false
		/// for either setting.
		/// </summary>
		public bool DoCheck( List<GridCell> list )
		{
			if( list.Count > 0 )
			{
				for( int i = 0 ; i < list.Count ; i++ )
				{
					if( list[i].Hidden )
					{
						if( Needed.One == needed ) return true;
					}
					else
					{
						if( needed == Needed.All ) return false;
					}
				}

				if( needed == Needed.All ) return true;
			}

			return false;
		}

		public override string GetNodeDetails()
		{
			return gridIndex.ToString();
		}

		public override string GetNextName( int index )
		{
			switch( index )
			{
				case 0:
					return "Hidden";

				case 1:
					return "Not Hidden";
			}

			return "";
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
