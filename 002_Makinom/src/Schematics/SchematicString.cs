using UnityEngine;
using UnityEngine.UI;
using System;
using System.Xml.Serialization;
using Makinom;

namespace Makinom.Schematics {
    /// <summary>A string value that can be checked or set.</summary>
    [HighlightSettings(0)]
    public class SchematicString : BaseData, ICustomVisualization {
        /// <summary>The type of the string.</summary>
        [EditorHelp("String Type", "Select where the string value comes from:", "")]
        [EditorInfo(settingBaseType=typeof(SchematicString_BaseType), settingAutoSetup="settings", noHorizontal=true, hideName=true, setWidth=true, fieldWidth=150, hide=true)]
        public string type = typeof(SchematicString_ValueType).ToString();
        /// <summary>The string value.</summary>
        public SchematicString_BaseType settings = new SchematicString_ValueType();

        /// <summary>Creates a new instance of the "SchematicString" class.</summary>
        public SchematicString() {
        }

        /// <summary>Creates a new instance of the "SchematicString" class.</summary>
        /// <param name="value">The value of the "SchematicString".</param>
        public SchematicString(string value) {
            type = typeof(SchematicString_ValueType).ToString();
            settings = new SchematicString_ValueType(value);
        }

        #region Data
        /// <summary>Sets the config data.</summary>
        /// <param name="data">The data.</param>
        public override void SetData(DataObject data) {
            base.SetData(data);
            
            if(data.Contains<int>("type")) {
                int tmpType = 0;
                data.Get<int>("type", ref tmpType);
                type = SchematicString_BaseType.UpdateEnumToType(tmpType);
                
                //Fallback for old data
                settings = new SchematicString_ValueType();
                EditorAutoSetup("settings");
                settings.SetData(data);
                
                if(data.Contains<DataObject>("settings")) {
                    settings.SetData(data.GetFile("settings"));
                }
            }
        }
        #endregion
        
        /// <summary>Check if both "SchematicString" are the same.</summary>
        /// <param name="check">The other "SchematicString" that should be check.</param>
        /// <returns>True if the "SchematicString" are the same, false if not.</returns>
        public bool Equals(SchematicString check) {
            if(type == check.type)
                return settings.Equals(check.settings);
            return false;
        }

        /// <summary>Gets the value.</summary>
        /// <param name="schematic">The used schematic.</param>
        /// <returns>Returns the value.</returns>
        public string GetValue(Schematic schematic) {
            return settings.GetValue(schematic);
        }
        
        /// <summary>Returns a human readable string of the data.</summary>
        /// <returns>A human readable string of the data.</returns>
        public override string ToString() {
            return settings.ToString();
        }
        
        /// <summary>Performs the editor auto setup.</summary>
        /// <param name="fieldName">The field name.</param>
        public override void EditorAutoSetup(string fieldName) {
            if(!settings.IsType(type)) {
                DataObject data = settings.GetData();
                
                object newObject = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(SchematicString_BaseType));
                if(newObject is SchematicString_BaseType) {
                    settings = (SchematicString_BaseType)newObject;
                    settings.SetData(data);
                } else {
                    settings = new SchematicString_ValueType();
                    settings.SetData(data);
                    type = settings.GetType().ToString();
                }
            }
        }
    }
}
