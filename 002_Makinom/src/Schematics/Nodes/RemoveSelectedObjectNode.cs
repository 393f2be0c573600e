using Makinom.Behaviours;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Schematic Node: Remove Selected Object
	/// </summary>
	/// <remarks>
	/// Removes the currently selected object (i.e. unselects it).
	/// </remarks>
	[EditorHelp("Remove Selected Object", "Removes the currently selected object (i.e. unselects it).", "")]
	[NodeInfo("Game Object/Selected Object")]
	public class RemoveSelectedObjectNode : BaseSchematicNode
	{
		#region Execution
		/// <inheritdoc/>
		public override void Execute(Schematic schematic)
		{
			// set the selected object to null
			Maki.Game.Interactions.Selected = null;

			schematic.NodeFinished(next);
		}

		/// <inheritdoc/>
		public override string GetNodeDetails()
		{
			return "Unselects the selected object.";
		}

		/// <inheritdoc/>
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
		#endregion
	}
}
