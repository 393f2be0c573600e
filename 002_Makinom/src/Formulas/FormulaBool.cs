/*
 * Holds a formula's true/false value as a swappable settings object, where the class of that
 * object is named by the `type` string. GetValue and ToString hand everything to `settings`.
 * SetData accepts stored data that keeps `type` as an integer and turns it into a class name.
 * EditorAutoSetup keeps `settings` an instance of the class that `type` names, and carries the
 * current data over to the new instance.
 */
using UnityEngine;
using System;

namespace Makinom.Formulas
{
    // Bool formula

    [HighlightSettings(2)]
    public class FormulaBool : BaseData
    {
        /// <summary>
        /// Full class name of the settings implementation. It is compared with `settings` by
        /// EditorAutoSetup and starts as the plain value type.
        /// </summary>
        [EditorHelp("Bool Type", "Select which kind of value will be used:")]
        [EditorInfo(settingBaseType = typeof(FormulaBool_BaseType), settingAutoSetup = "settings")]
        public string type = typeof(FormulaBool_ValueType) + "";
        /// <summary>
        /// Does the actual evaluation. It must match `type`, which EditorAutoSetup enforces after
        /// `type` changes.
        /// </summary>
        public FormulaBool_BaseType settings = new FormulaBool_ValueType();

        public FormulaBool()
        {
        }

        override public void SetData(DataObject data)
        {
            base.SetData(data);

            // Only the integer form of "type" triggers this path. Otherwise the base loading is
            // all that happens.
            if (data.Contains<int>("type"))
            {
                int checkType = 0;
                data.Get<int>("type", ref checkType);
                // Maps the integer to a class name, then rebuilds `settings` through
                // EditorAutoSetup so the instance matches that name before any data is loaded into
                // it.
                type = FormulaBool_BaseType.UpdateEnumToType(checkType);
                settings = new FormulaBool_ValueType();
                EditorAutoSetup("settings");
                settings.SetData(data);

                // Settings are first read from the flat data. A nested "settings" object, when
                // present, is applied afterwards on top of it.
                if(data.Contains<DataObject>("settings"))
                {
                    settings.SetData(data.GetFile("settings"));
                }
            }
        }

        public bool GetValue(FormulaCall call)
        {
            return settings.GetValue(call);
        }

        public override string ToString()
        {
            return settings + "";
        }

        override public void EditorAutoSetup(string fieldName)
        {
            // Nothing happens while the instance already matches `type`. Otherwise its current
            // data is saved so the new instance can start from the same values.
            if (!settings.IsType(type))
            {
                var backup = settings.GetData();
                var obj = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(FormulaBool_BaseType));

                // Reflection may yield something that is not a bool settings class. In that case
                // the plain value type is used, and `type` is rewritten to its name so both fields
                // agree again.
                if (obj is FormulaBool_BaseType)
                {
                    settings = (FormulaBool_BaseType)obj;
                    settings.SetData(backup);
                }
                else
                {
                    settings = new FormulaBool_ValueType();
                    settings.SetData(backup);
                    type = settings.GetType() + "";
                }
            }
        }
    }
}
