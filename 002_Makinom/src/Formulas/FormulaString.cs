/*
 * Supplies a formula string from a swappable settings object whose class is named by the `type`
 * string. GetValue and ToString delegate to `settings`. SetData converts an integer `type` entry
 * into a class name and loads the settings. EditorAutoSetup swaps `settings` for an instance of
 * the named class and copies the old data into it. Equals compares two such strings by class name
 * first and then by their settings.
 */
using UnityEngine;
using System;

namespace Makinom.Formulas
{
    // String formula

    [HighlightSettings(0)]
    public class FormulaString : BaseData, ICustomVisualization
    {
        /// <summary>
        /// Name of the settings class, checked against `settings` in EditorAutoSetup. The
        /// attributes hide this selector in the editor and give it a fixed width.
        /// </summary>
        [EditorHelp("String Type", "Select where the string value comes from:")]
        [EditorInfo(settingBaseType = typeof(FormulaString_BaseType), settingAutoSetup = "settings", noHorizontal = true, hideName = true, setWidth = true, fieldWidth = 150f, hide = true)]
        public string type = typeof(FormulaString_ValueType) + "";
        /// <summary>
        /// Instance that produces the string. It is kept in line with `type` by EditorAutoSetup.
        /// </summary>
        public FormulaString_BaseType settings = new FormulaString_ValueType();

        public FormulaString()
        {
        }

        /// <summary>
        /// Builds a plain value string holding `value`. This sets `type` and `settings` together so
        /// they match from the start.
        /// </summary>
        public FormulaString(string value)
        { 
            type = typeof(FormulaString_ValueType) + "";
            settings = new FormulaString_ValueType(value);
        }

        override public void SetData(DataObject data)
        {
            base.SetData(data);

            // Only data that stores "type" as an integer takes this path. In that case the integer
            // becomes a class name through UpdateEnumToType.
            if (data.Contains<int>("type"))
            {
                int checkType = 0;
                data.Get<int>("type", ref checkType);
                type = FormulaString_BaseType.UpdateEnumToType(checkType);
                settings = new FormulaString_ValueType();
                // Replaces the default value settings with the class named by `type` before
                // loading, so the data lands in the right instance.
                EditorAutoSetup("settings");
                settings.SetData(data);

                // The flat data is read first. A nested "settings" object, when present, then
                // overrides it.
                if (data.Contains<DataObject>("settings"))
                {
                    settings.SetData(data.GetFile("settings"));
                }
            }
        }

        /// <summary>
        /// Two strings with different settings classes are never equal. With the same class, the
        /// result is whatever the settings' own Equals decides.
        /// </summary>
        public bool Equals(FormulaString check)
        {
            if (this.type == check.type)
            {
                return settings.Equals(check.settings);
            }

            return false;
        }

        public string GetValue(FormulaCall call)
        {
            return settings.GetValue(call);
        }

        public override string ToString()
        {
            return settings + "";
        }

        /// <summary>
        /// Runs only when the instance and `type` disagree. The old data is backed up and loaded
        /// into the replacement.
        /// </summary>
        override public void EditorAutoSetup(string fieldName)
        {
            if (!settings.IsType(type))
            {
                var backup = settings.GetData();
                var obj = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(FormulaString_BaseType));

                // When reflection does not produce a string settings class, this falls back to the
                // plain value type. `type` is then reset to that class's name.
                if (obj is FormulaString_BaseType)
                {
                    settings = (FormulaString_BaseType)obj;
                    settings.SetData(backup);
                }
                else
                {
                    settings = new FormulaString_ValueType();
                    settings.SetData(backup);
                    type = settings.GetType() + "";
                }
            }
        }
    }
}
