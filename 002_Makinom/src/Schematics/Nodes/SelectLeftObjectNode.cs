using Makinom.Behaviours;
using Makinom.Schematics;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Schematic Node: Select Left Object
	/// </summary>
	/// <remarks>
	/// Selects the next selectable game object to the left of another game object.
	/// Objects with a 'Selectable Object' component attached are selectable.
	/// </remarks>
	[EditorHelp("Select Left Object", "Selects the next selectable game object to the left of another game object.\nObjects with a 'Selectable Object' component attached are selectable.", "")]
	[NodeInfo("Game Object/Selected Object")]
	public class SelectLeftObjectNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel = "User Object", label = "The object that will be used for the left check.")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorInfo(separator = true, titleLabel = "Current Object", label = "The currently used object - objects left of it will be used.")]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection();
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
			if (data.Contains<DataObject>("currentObject"))
			{
				usedObject2.SetData(data.GetFile("currentObject"));
			}
		}

		#endregion
		#region Execution
		/// <inheritdoc/>
		public override void Execute(Schematic schematic)
		{
			GameObject obj = usedObject.GetObject(schematic);
			GameObject obj2 = usedObject2.GetObject(schematic);
			// get the left selectable object and select it
			Maki.Game.Interactions.Selected = Maki.Game.Interactions.GetLeftSelectable(obj, obj2, range.GetRange(schematic));

			schematic.NodeFinished(next);
		}

		/// <inheritdoc/>
		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + usedObject2.ToString();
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
