using Makinom.Behaviours;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Schematic Node: Select Nearest Object
	/// </summary>
	/// <remarks>
	/// Selects the nearest selectable game object.
	/// Objects with a 'Selectable Object' component attached are selectable.
	/// </remarks>
	[EditorHelp("Select Nearest Object", "Selects the nearest selectable game object.\nObjects with a 'Selectable Object' component attached are selectable.", "")]
	[NodeInfo("Game Object/Selected Object")]
	public class SelectNearestObjectNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "User Object", label = "The object that will be used for the nearest check.")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorInfo(separator = true, titleLabel = "Selection Range")]
		public SchematicRange range = new SchematicRange();

		#region Data Loading
		/// <inheritdoc/>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<DataObject>("userObject"))
			{
				usedObject.SetData(data.GetFile("userObject"));
			}
		}

		#endregion
		#region Execution
		/// <inheritdoc/>
		public override void Execute(Schematic schematic)
		{
			GameObject obj = usedObject.GetObject(schematic);
			// get the nearest selectable object and select it
			Maki.Game.Interactions.Selected = Maki.Game.Interactions.GetNearestSelectable(obj, range.GetRange(schematic));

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
