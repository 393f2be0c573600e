/*
 * Checks a number against a value inside a schematic: equal, not equal, less, greater,
 * approximately, or within a range between two values (inclusive or exclusive). The values are
 * schematic floats, read for the schematic the check is made in. UpgradeSchematicFloat reads older
 * data that kept the check type and the values under keys of the owning settings.
 */
using Makinom.Schematics;

namespace Makinom
{
	public class SchematicValueCheck : BaseData, ICustomVisualization
	{
		[EditorHelp("Check Type", "Checks if the value is equal, not equal, less or greater than the defined value.\nRange inclusive checks if the value is between two defined values, including the values.\nRange exclusive checks if the value is between two defined values, excluding the values.\nApproximately checks if the value is similar to the defined value.", "")]
		public ValueCheckType type = ValueCheckType.IsEqual;

		[EditorHelp("Check Value", "The value used for the check.\nIn range inclusive/exclusive checks, this is the lower limit.", "")]
		public SchematicFloat value = new SchematicFloat();

		[EditorHelp("Check Value 2", "The value used for the check (upper limit).", "")]
		[EditorLayout(new string[] { "type", "type" }, new object[] { ValueCheckType.RangeInclusive, ValueCheckType.RangeExclusive }, needed = Needed.One, endCheckGroup = true, autoInit = true)]
		public SchematicFloat value2;

		public SchematicValueCheck()
		{
		}

		public SchematicValueCheck(float value)
		{
			this.value = new SchematicFloat(value);
		}

		/// <summary>
		/// Checks an int value; the check values are cut to ints.
		/// </summary>
		public bool Check(int checkValue, Schematic schematic)
		{
			return ValueHelper.CheckValue(checkValue, (int)value.GetValue(schematic),
				IsRange ? (int)value2.GetValue(schematic) : 0, type);
		}

		/// <summary>
		/// Checks a float value.
		/// </summary>
		public bool Check(float checkValue, Schematic schematic)
		{
			return ValueHelper.CheckValue(checkValue, value.GetValue(schematic),
				IsRange ? value2.GetValue(schematic) : 0.0f, type);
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
		/// under valueName and value2Name, each either a float or schematic float data. Data without
		/// the check type is left as it is.
		/// </summary>
		public void UpgradeSchematicFloat(DataObject data, string typeName, string valueName, string value2Name)
		{
			if (data != null && data.Contains<int>(typeName))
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

		private static SchematicFloat UpgradeValue(DataObject data, string key)
		{
			if (data.Contains<DataObject>(key))
			{
				SchematicFloat schematicFloat = new SchematicFloat();
				schematicFloat.SetData(data.GetFile(key));
				return schematicFloat;
			}
			float tmp = 0;
			data.Get<float>(key, ref tmp);
			return new SchematicFloat(tmp);
		}
	}
}
