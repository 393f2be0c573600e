/*
 * Branches on whether the grid cells from gridIndex are empty, meaning a cell's GameObject is
 * null. With needed set to All, every cell must be empty; with One, at least one must be. A true
 * result goes to next (labelled Empty), a false one to nextFail (Not Empty).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{

	[EditorHelp("Is Grid Cell Empty", "Checks if a grid cell is empty (i.e. no game object is assigned to the cell).\nIf the cell is empty, 'Empty' will be executed, otherwise 'Not Empty'.", "")]
	[NodeInfo("Game Object/Grid",
		"Check/Grid")]
	public class IsGridCellEmptyNode : BaseSchematicCheckNode
	{
		[EditorHelp("Needed", "Either all or only one of the grid cells must be empty.", "")]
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
		/// Returns at the first cell that decides the result. Example with One and cells [occupied,
		/// empty]: the first cell is passed over and the second returns true; with All, the same
		/// list returns false at the first cell. An empty list gives false for either setting.
		/// </summary>
		public bool DoCheck( List<GridCell> list )
		{
			if( list.Count > 0 )
			{
				for( int i = 0 ; i < list.Count ; i++ )
				{
					if( list[i].GameObject == null )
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
					return "Empty";

				case 1:
					return "Not Empty";
			}

			return "";
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
