using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// A class that holds a boolean value.
	/// </summary>
	[HighlightSettings(2)]
	public class BoolValue : BaseData
	{
		[EditorHelp("Bool Type","Select which kind of value will be used:","")]
		[EditorInfo(settingBaseType = typeof(BoolValue_BaseType), settingAutoSetup = "settings")]
		public string type = typeof(BoolValue_ValueType).ToString();
		public BoolValue_BaseType settings = new BoolValue_ValueType();

		/// <summary>
		/// Initializes a new instance of the <see cref="Makinom.BoolValue"/> class.
		/// </summary>
		public BoolValue()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Makinom.BoolValue"/> class.
		/// </summary>
		/// <param name="value">Bool value to use.</param>
		public BoolValue(bool value)
		{
			settings = new BoolValue_ValueType(value);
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
				type = BoolValue_BaseType.UpdateEnumToType(typeIndex);

				settings = new BoolValue_ValueType();
				EditorAutoSetup("settings");
				settings.SetData(data);

				if (data.Contains<DataObject>("settings") == true)
				{
					settings.SetData(data.GetFile("settings"));
				}
			}
		}
		/// <summary>
		/// Gets the bool value of this object.
		/// </summary>
		/// <param name="call">Data call with which the value is called.</param>
		/// <returns>The bool.</returns>
		public bool GetValue(DataCall call)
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
				System.Object typeInstance = ReflectionTypeHandler.Instance.CreateInstance(type,typeof(BoolValue_BaseType));
				if (typeInstance is BoolValue_BaseType)
				{
					settings = (BoolValue_BaseType)typeInstance;
					settings.SetData(data);
				}
				else
				{
					settings = new BoolValue_ValueType();
					settings.SetData(data);
					type = settings.GetType().ToString();
				}
			}
		}
	}
}
