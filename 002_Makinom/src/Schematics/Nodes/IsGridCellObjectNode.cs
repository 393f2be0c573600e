/*
 * Branches on whether the selected game objects are assigned to cells from gridIndex. Execute
 * gathers both lists and runs DoCheck. On both branches it then hands the object list to
 * Maki.Pooling.GameObjectLists, after the check has read it. True goes to next and false to
 * nextFail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{

	[EditorHelp("Is Grid Cell Object", "Checks if game objects are part of a grid.\nIf the game objects are part of the grid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Game Object/Grid",
		"Check/Grid")]
	public class IsGridCellObjectNode : BaseSchematicCheckNode
	{
		[EditorInfo(titleLabel = "Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Needed", "Either all or only one of the game objects must be grid cell objects.", "")]
		[EditorInfo(
			 isEnumToolbar = true,
			 toolbarWidth = 75)]
		public Needed needed = Needed.One;

		[EditorInfo("Grid Settings", "Settings for the grids cells that will be used.", "", endFoldout = true)]
		public SchematicGridIndex gridIndex = new SchematicGridIndex();

		public override void Execute( Schematic schematic )
		{
			List<GameObject> list = usedObject.GetObjects( schematic );
			List<GridCell> cells = gridIndex.GetCells( schematic );
			if( DoCheck( list, cells ) )
			{
				Maki.Pooling.GameObjectLists.Add( list );
				schematic.NodeFinished( next );
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add( list );
				schematic.NodeFinished( nextFail );
			}
		}

		/// <summary>
		/// Compares each object against every cell's GameObject by reference. With One, it returns
		/// true at the first match; with All, it returns false for the first object that has no
		/// matching cell. Null objects are skipped, so with All and objects [null, A], where A sits
		/// in a cell, the result is true. If either list is empty the result is false.
		/// </summary>
		public bool DoCheck( List<GameObject> list, List<GridCell> cells )
		{
			if( list.Count > 0 && cells.Count > 0 )
			{
				for( int i = 0 ; i < list.Count ; i++ )
				{
					if( list[i] != null )
					{
						bool found = false;
						for( int j = 0 ; j < cells.Count ; j++ )
						{
							if( cells[j].GameObject == list[i] )
							{
								if( Needed.One == needed ) return true;
								found = true;
							}
						}

						if( needed == Needed.All && !found ) return false;
					}
				}

				if( needed == Needed.All ) return true;
			}

			return false;
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + gridIndex.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
