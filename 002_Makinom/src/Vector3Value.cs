using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// A class that holds a Vector3 value.
	/// </summary>
	[HighlightSettings(3)]
	public class Vector3Value : BaseData
	{
		[EditorHelp("Vector3 Type","Select where the Vector3 value comes from:","")]
		[EditorInfo(settingBaseType = typeof(Vector3Value_BaseType), settingAutoSetup = "settings")]
		public string type = typeof(Vector3Value_ValueType).ToString();
		public Vector3Value_BaseType settings = new Vector3Value_ValueType();

		/// <summary>
		/// Initializes a new instance of the <see cref="Makinom.Vector3Value"/> class.
		/// </summary>
		public Vector3Value()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Makinom.Vector3Value"/> class.
		/// </summary>
		/// <param name="value">Vector3 value to use.</param>
		public Vector3Value(Vector3 value)
		{
			type = typeof(Vector3Value_ValueType).ToString();
			settings = new Vector3Value_ValueType(value);
		}

		/// <summary>
		/// Overrides the settings of this object with data from a supplied data object.
		/// </summary>
		/// <param name="data">Data object to use.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<int>("type") == true)
			{
				//updated data
				int typeIndex = 0;
				data.Get<int>("type",ref typeIndex);
				type = Vector3Value_BaseType.UpdateEnumToType(typeIndex);

				settings = new Vector3Value_ValueType();
				EditorAutoSetup("settings");
				settings.SetData(data);

				if (data.Contains<DataObject>("settings") == true)
				{
					settings.SetData(data.GetFile("settings"));
				}
			}
		}
		/// <summary>
		/// Gets the Vector3 value of this object.
		/// </summary>
		/// <param name="call">Data call with which the value is called.</param>
		/// <returns>The Vector3.</returns>
		public Vector3 GetValue(DataCall call)
		{
			return settings.GetValue(call);
		}
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return settings.ToString();
		}

		public override void EditorAutoSetup(string fieldName)
		{
			if (settings.IsType(type) == false)
			{
				//if new type doesn't match type of current settings -> create new type
				DataObject data = settings.GetData();
				System.Object typeInstance = ReflectionTypeHandler.Instance.CreateInstance(type,typeof(Vector3Value_BaseType));
				if (typeInstance is Vector3Value_BaseType)
				{
					settings = (Vector3Value_BaseType)typeInstance;
					settings.SetData(data);
				}
				else
				{
					settings = new Vector3Value_ValueType();
					settings.SetData(data);
					type = settings.GetType().ToString();
				}
			}
		}
	}
}
