/*
 * Uses a field check built on reflection and picks 'Success' or 'Failed' from its result. In
 * static mode the check runs once with no object. Otherwise it runs against each target game
 * object and stops at the first one that passes. An empty class name or an empty field list always
 * fails without running any check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Makinom; 
using Makinom.Schematics;
using Makinom.Reflection;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Check Fields", "Uses reflection to check the value of fields or properties of a component.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
	[NodeInfo("Function", "Check/Function")]
	public class CheckFieldsNode : BaseSchematicCheckNode
	{
		[EditorHelp("Is Static", "Static fields or properties will be checked.")]
		[EditorInfo(titleLabel = "Field Settings")]
		public bool isStatic = false;
		public SchematicCheckFields fields = new SchematicCheckFields();

		[EditorInfo(separator=true, titleLabel="Object")]
		[EditorLayout("isStatic", false, endCheckGroup = true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<DataObject>("onObject"))
			{
				usedObject.SetData(data.GetFile("onObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			bool isSuccess = false;

			// Both a class name and at least one field entry are needed; without them isSuccess
			// stays false and the node takes nextFail.
			if (fields.className != "" && fields.field.Length != 0)
			{
				if (isStatic)
				{
					// The static check receives a null object and true as its last argument.
					// Instance checks pass the game object and false.
					isSuccess = fields.Check(null, schematic, true);
				}
				else
				{
					List<GameObject> objects = usedObject.GetObjects(schematic);

					// Any one passing non-null object is enough for success. An empty selection,
					// or one with only null entries, fails.
					for (int i = 0; i < objects.Count; i++)
					{
						if (objects[i] != null && fields.Check(objects[i], schematic, false))
						{
							isSuccess = true;
							break;
						}
					}

					// The list is returned to the pool whether or not a match was found.
					Maki.Pooling.GameObjectLists.Add(objects);
				}
			}

			if (isSuccess)
			{
				schematic.NodeFinished(next);
			}
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			return ((isStatic) ? "static " : (usedObject + ": ")) + fields;
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.functionNodeColor; }
		}
	}
}
