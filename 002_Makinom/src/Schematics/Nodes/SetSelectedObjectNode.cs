using Makinom.Behaviours;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Schematic Node: Set Selected Object
	/// </summary>
	/// <remarks>
	/// Selects a game object.
	/// If the game object doesn't have a 'Selectable Object' component attached, it will be attached automatically.
	/// </remarks>
	[EditorHelp("Set Selected Object", "Selects a game object.\nIf the game object doesn't have a 'Selectable Object' component attached, it will be attached automatically.", "")]
	[NodeInfo("Game Object/Selected Object")]
	public class SetSelectedObjectNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "Select Object", label = "The object that will be selected.")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		#region Data Loading
		/// <inheritdoc/>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<DataObject>("selectObject"))
			{
				usedObject.SetData(data.GetFile("selectObject"));
			}
		}

		#endregion
		#region Execution
		/// <inheritdoc/>
		public override void Execute(Schematic schematic)
		{
			// select the defined object
			Maki.Game.Interactions.Selected = ComponentHelper.Get<SelectableObject>(usedObject.GetObject(schematic));

			schematic.NodeFinished(next);
		}

		/// <inheritdoc/>
		public override string GetNodeDetails()
		{
			return usedObject.ToString();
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
