using System;

namespace Makinom
{
    namespace Schematics
    {
        /// <summary>
        /// The bool.
        /// </summary>
        [HighlightSettings(2)]
        public class SchematicBool : BaseData
        {
            [EditorHelp("Bool Type", "Select which kind of value will be used:", "")]
            [EditorInfo(settingBaseType = typeof(SchematicBool_BaseType), settingAutoSetup = "settings")]
            public string type = typeof(SchematicBool_ValueType).ToString();

            public SchematicBool_BaseType settings = new SchematicBool_ValueType();


            //Data

            /// <summary>
            /// Loads the data from the data object.
            /// </summary>
            /// <param name="data">The data object the data will be loaded from.</param>
            public override void SetData(DataObject data)
            {
                base.SetData(data);

                if (data.Contains<int>("type"))
                {
                    int oldType = 0;
                    data.Get<int>("type", ref oldType);

                    type = SchematicBool_BaseType.UpdateEnumToType(oldType);
                    settings = new SchematicBool_ValueType();
                    EditorAutoSetup("settings");
                    settings.SetData(data);

                    if (data.Contains<DataObject>("settings"))
                    {
                        settings.SetData(data.GetFile("settings"));
                    }
                }
            }


            //Get

            /// <summary>
            /// Gets the bool.
            /// </summary>
            /// <param name="schematic">The current schematic.</param>
            /// <returns>The value.</returns>
            public bool GetValue(Schematic schematic)
            {
                return settings.GetValue(schematic);
            }


            //To String

            /// <summary>
            /// Gets the settings as string.
            /// </summary>
            /// <returns>The settings as string.</returns>
            public override string ToString()
            {
                return settings.ToString();
            }


            //Type Switch

            /// <summary>
            /// Re-Executes the editor auto setup.
            /// This is used to correct a changed type.
            /// </summary>
            /// <param name="fieldName">The field the editor auto setup will be used on.</param>
            public override void EditorAutoSetup(string fieldName)
            {
                if (!settings.IsType(type))
                {
                    DataObject oldData = settings.GetData();
                    object newSettings = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(SchematicBool_BaseType));

                    if (newSettings is SchematicBool_BaseType)
                    {
                        settings = (SchematicBool_BaseType)newSettings;
                        settings.SetData(oldData);
                    }
                    else
                    {
                        settings = new SchematicBool_ValueType();
                        settings.SetData(oldData);
                        type = settings.GetType().ToString();
                    }
                }
            }
        }
    }
}
