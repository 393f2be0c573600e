/*
 * A Vector3 value inside formulas: the type string names the value source class (a
 * FormulaVector3_BaseType, e.g. a fixed value, a variable or a game object's position) and
 * settings holds an instance of it. The formula twin of SchematicVector3.
 */
using System;
using UnityEngine;

namespace Makinom.Formulas
{
	[HighlightSettings(3)]
	public class FormulaVector3 : BaseData
	{
		[EditorHelp("Vector3 Type", "Select where the Vector3 value comes from:", "")]
		[EditorInfo(settingBaseType = typeof(FormulaVector3_BaseType), settingAutoSetup = "settings")]
		public string type = typeof(FormulaVector3_ValueType).ToString();

		public FormulaVector3_BaseType settings = new FormulaVector3_ValueType();

		public FormulaVector3()
		{
		}

		/// <summary>
		/// Reads the current form, and the older one that stored the source as an int "type" with
		/// the source's own fields beside it (or in "settings").
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if(data.Contains<int>("type"))
			{
				int oldType = 0;
				data.Get<int>("type", ref oldType);

				type = FormulaVector3_BaseType.UpdateEnumToType(oldType);
				settings = new FormulaVector3_ValueType();
				EditorAutoSetup("settings");
				settings.SetData(data);

				if(data.Contains<DataObject>("settings"))
				{
					settings.SetData(data.GetFile("settings"));
				}
			}
		}

		public Vector3 GetValue(FormulaCall call)
		{
			return settings.GetValue(call);
		}

		public override string ToString()
		{
			return settings.ToString();
		}

		/// <summary>
		/// Replaces settings by an instance of the class type names (keeping the fields both share);
		/// a type naming no Vector3 source falls back to a fixed value.
		/// </summary>
		public override void EditorAutoSetup(string fieldName)
		{
			if(!settings.IsType(type))
			{
				DataObject oldData = settings.GetData();
				object newSettings = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(FormulaVector3_BaseType));

				if(newSettings is FormulaVector3_BaseType)
				{
					settings = (FormulaVector3_BaseType)newSettings;
					settings.SetData(oldData);
				}
				else
				{
					settings = new FormulaVector3_ValueType();
					settings.SetData(oldData);
					type = settings.GetType().ToString();
				}
			}
		}
	}
}
