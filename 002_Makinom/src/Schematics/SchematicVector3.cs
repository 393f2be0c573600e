/*
 * A Vector3 value whose source is chosen by type name. The type string holds the full name of a
 * SchematicVector3_BaseType subclass, and settings holds a matching instance that produces the
 * value for a schematic. EditorAutoSetup keeps the two in step. It replaces settings through
 * reflection whenever the type changes, carries over the old data, and falls back to the value
 * type if the name cannot be created. SetData also accepts data that stores the type as an int and
 * converts it to a type name.
 */
using Makinom.Schematics;
using System;
using System.Linq;
using UnityEngine;

namespace Makinom.Schematics
{
    [HighlightSettings(3)]
    public class SchematicVector3 : BaseData
    {
        [EditorHelp("Vector3 Type", "Select where the Vector3 value comes from:", "")]
        [EditorInfo(settingBaseType = typeof(SchematicVector3_BaseType), settingAutoSetup = "settings")]
        public string type = typeof(SchematicVector3_ValueType).ToString();
        public SchematicVector3_BaseType settings = new SchematicVector3_ValueType();

        public SchematicVector3()
        {

        }

        public SchematicVector3(Vector3 value)
        {
            type = typeof(SchematicVector3_ValueType).ToString();
            settings = new SchematicVector3_ValueType(value);
        }

        public SchematicVector3(Vector3Direction direction)
        {
            type = typeof(SchematicVector3_DirectionType).ToString();
            settings = new SchematicVector3_DirectionType(direction);
        }

        /// <summary>
        /// Stores the type's name and lets EditorAutoSetup replace the default value-type settings
        /// with an instance of that type.
        /// </summary>
        public SchematicVector3(Type settingsType)
        {
            type = settingsType.ToString();
            EditorAutoSetup("settings");
        }

        /// <summary>
        /// The base load runs first. When the data holds the type as an int, that int is mapped to
        /// a type name with UpdateEnumToType. A fresh value-type settings object is then swapped to
        /// that type, loaded from the whole data object, and then from its settings sub-object if
        /// present.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);
            if (data.Contains<int>("type"))
            {
                int enumType = 0;
                data.Get<int>("type", ref enumType);
                type = SchematicVector3_BaseType.UpdateEnumToType(enumType);
                settings = new SchematicVector3_ValueType();
                EditorAutoSetup("settings");
                settings.SetData(data);
                if (data.Contains<DataObject>("settings"))
                {
                    settings.SetData(data.GetFile("settings"));
                }
            }
        }

        public Vector3 GetValue(Schematic schematic)
        {
            return settings.GetValue(schematic);
        }

        public override string ToString()
        {
            return settings.ToString();
        }

        /// <summary>
        /// Runs only when settings does not already match type. The old settings data is captured,
        /// a new instance is created by name, and the old data is applied to it. If the name does
        /// not produce a SchematicVector3_BaseType, it falls back to a value type and rewrites type
        /// to match, so type and settings never disagree.
        /// </summary>
        public override void EditorAutoSetup(string fieldName)
        {
            if (!settings.IsType(type))
            {
                DataObject before = settings.GetData();
                object instance = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(SchematicVector3_BaseType));
                if (instance is SchematicVector3_BaseType)
                {
                    settings = (SchematicVector3_BaseType)instance;
                    settings.SetData(before);
                }
                else
                {
                    settings = new SchematicVector3_ValueType();
                    settings.SetData(before);
                    type = settings.GetType().ToString();
                }
            }
        }
    }
}
