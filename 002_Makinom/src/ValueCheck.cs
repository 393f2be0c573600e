/*
 * Checks a number against a value: equal, not equal, less, greater, approximately, or within a
 * range between two values (inclusive or exclusive). The values are float values, read for the
 * call the check is made in. UpgradeFloatValue reads older data that kept the check type and the
 * values under keys of the owning settings.
 */
using UnityEngine;

namespace Makinom
{
	public class ValueCheck : BaseData, ICustomVisualization
	{
		[EditorHelp("Check Type", "Checks if the value is equal, not equal, less or greater than the defined value.\nRange inclusive checks if the value is between two defined values, including the values.\nRange exclusive checks if the value is between two defined values, excluding the values.\nApproximately checks if the value is similar to the defined value.", "")]
		public ValueCheckType type = ValueCheckType.IsEqual;

		[EditorHelp("Check Value", "The value used for the check.\nIn range inclusive/exclusive checks, this is the lower limit.", "")]
		public FloatValue value = new FloatValue();

		[EditorHelp("Check Value 2", "The value used for the check (upper limit).", "")]
		[EditorLayout(new string[] { "type", "type" }, new object[] { ValueCheckType.RangeInclusive, ValueCheckType.RangeExclusive }, needed = Needed.One, endCheckGroup = true, autoInit = true)]
		public FloatValue value2;

		public ValueCheck()
		{
		}

		/// <summary>
		/// Checks an int value; the check values are cut to ints.
		/// </summary>
		public bool Check(int checkValue, DataCall call)
		{
			return ValueHelper.CheckValue(checkValue, (int)value.GetValue(call),
				IsRange ? (int)value2.GetValue(call) : 0, type);
		}

		/// <summary>
		/// Checks a float value.
		/// </summary>
		public bool Check(float checkValue, DataCall call)
		{
			return ValueHelper.CheckValue(checkValue, value.GetValue(call),
				IsRange ? value2.GetValue(call) : 0.0f, type);
		}

		// Whether the check uses the upper limit (which exists only then).
		private bool IsRange
		{
			get
			{
				return (ValueCheckType.RangeInclusive == type || ValueCheckType.RangeExclusive == type) &&
					value2 != null;
			}
		}

		public override string ToString()
		{
			return type.ToString() + " " + value.ToString() +
				(IsRange ? " ~ " + value2.ToString() : "");
		}

		/// <summary>
		/// Reads the older form of the data: the check type (an int) under typeName and the values
		/// under valueName and value2Name, each either a float or float value data.
		/// </summary>
		public void UpgradeFloatValue(DataObject data, string typeName, string valueName, string value2Name)
		{
			if (data.Contains<int>(typeName))
			{
				data.Get<ValueCheckType>(typeName, ref type);
				value = UpgradeValue(data, valueName);
				if (ValueCheckType.RangeInclusive == type || ValueCheckType.RangeExclusive == type)
				{
					value2 = UpgradeValue(data, value2Name);
				}
				else
				{
					value2 = null;
				}
			}
		}

		private static FloatValue UpgradeValue(DataObject data, string key)
		{
			if (data.Contains<DataObject>(key))
			{
				FloatValue floatValue = new FloatValue();
				floatValue.SetData(data.GetFile(key));
				return floatValue;
			}
			float tmp = 0;
			data.Get<float>(key, ref tmp);
			return new FloatValue(tmp);
		}
	}
}
