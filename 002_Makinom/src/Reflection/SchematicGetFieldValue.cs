/*
 * Reads a named field or property, either static on a resolved class or on a component found on a
 * given game object. It returns the member's value, an enum as its int value, or, for arrays and
 * lists, one entry or the length. GetValue resolves the type, finds the member through TypeHandler
 * and reads it inside a try block. It hands collection values to GetArrayValue inside that same
 * block, so a bad index is also caught there. Every failure path ends in returning null, some with
 * a logged warning and some silently.
 */
using UnityEngine;
using System;
using Makinom.Schematics;
using System.Reflection;
using System.Collections;

namespace Makinom.Reflection {

    /// <summary>
    /// Gets the value of a field or property.
    /// </summary>
    public class SchematicGetFieldValue : BaseData {

        /// <summary>
        /// Read only when isArray is set and useArrayLength is off, and its value is cast to int
        /// before it is used as an index.
        /// </summary>
        [EditorHelp("Array Index", "The index of the array that will be used.", "")]
        [EditorLayout("useArrayLength", false, endCheckGroup = true, endGroups = 2, autoInit = true)]
        public SchematicFloat arrayIndex;

        [EditorHelp("Class Name", "The name of the class that contains the field/property.", "")]
        [EditorInfo(expandWidth = true, isClassField = true, reflectionBaseType = typeof(Component))]
        public string className = "";

        [EditorHelp("Field Name", "The name of the field/property that will be used.", "")]
        [EditorInfo(expandWidth = true, isFieldField = true, reflectionFieldName = "className", reflectionPropertyFieldName = "isProperty", reflectionBaseType = typeof(Component))]
        public string fieldName = "";

        [EditorHelp("Is Property", "Uses the value of a property.\nIf disabled, the value of a field will be used.", "")]
        public bool isProperty = false;

        [EditorHelp("Is Array", "The field/property is an array.\nA defined index of the array is used.", "")]
        public bool isArray = false;

        [EditorHelp("Use Array Length", "Use the length of the array instead of the value of a defined index in the array.","")]
        [EditorInfo(indent = true)]
        [EditorLayout("isArray", true)]
        public bool useArrayLength = false;

        /// <summary>
        /// Accepts a real array first, then any IList such as a List, and returns null for anything
        /// else, including a null member value. An index outside the range throws, and the caller's
        /// catch turns that into a warning.
        /// </summary>
        private object GetArrayValue(Schematic schematic, object value) {
            Array valueAsArray = value as Array;
            if (valueAsArray != null) {
                return useArrayLength ? valueAsArray.Length : valueAsArray.GetValue((int)arrayIndex.GetValue(schematic));
            }
            else {
                IList valueAsList = value as IList;
                if (valueAsList != null) {
                    return useArrayLength ? valueAsList.Count : valueAsList[(int)arrayIndex.GetValue(schematic)];
                }
                else {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the value of the defined field/property.
        /// </summary>
        /// <returns>The field value.</returns>
        /// <param name="gameObject">The GameObject</param>
        /// <param name="isStatic">Is static.</param>
        public object GetValue(GameObject gameObject, bool isStatic,Schematic schematic) {

            // An empty class name returns null without any warning.
            if (className != "") {
                // Static lookups accept any type name, while instance lookups restrict the
                // resolved type to Component subclasses.
                Type type = isStatic ? TypeHandler.GetType(className) : TypeHandler.GetType(className, typeof(Component));
                if (type != null) {
                    // For instance access gameObject must be non-null, since this call sits
                    // outside the try block. A missing component leaves instance null, and the
                    // method then returns null silently.
                    object instance = isStatic ? null : gameObject.GetComponent(type);

                    if (isStatic || instance != null) {
                        // An empty field name also returns null silently.
                        if (fieldName != "") {
                            if (isProperty) {

                                // instance and type are passed by reference, so the lookup may
                                // replace them, and the values it leaves are the ones read and
                                // logged below.
                                PropertyInfo prop = TypeHandler.GetProperty(fieldName, ref instance, ref type);
                                if (prop != null) {

                                    try {
                                        if (isArray) {
                                            return GetArrayValue(schematic, prop.GetValue(instance, null));
                                        }
                                        else {
                                            // Unboxing to int works for enums whose underlying
                                            // type is int; any other underlying type throws and is
                                            // logged by the catch.
                                            if (prop.PropertyType.IsEnum) {
                                                return (int)prop.GetValue(instance,null);
                                            }
                                            else {
                                                return prop.GetValue(instance, null);
                                            }
                                        }
                                    }
                                    catch (Exception ex) {
                                        // Read and conversion errors are logged with the message
                                        // and stack trace, then control falls through to return
                                        // null.
                                        Debug.LogWarning("Getting property value failed (" + type + "): " + fieldName +"\n"+ex.Message+"\n"+ex.StackTrace);
                                    }
                                }
                                else {
                                    Debug.LogWarning("Property not found (" + type + "): " + fieldName);
                                }
                            }
                            else {

                                // Same by-reference lookup as for properties, so instance and type
                                // may be replaced before the read.
                                FieldInfo field = TypeHandler.GetField(fieldName, ref instance, ref type);

                                if (field != null) {

                                    try {
                                        if (isArray) {
                                            return GetArrayValue(schematic, field.GetValue(instance));
                                        }
                                        else {
                                            if (field.FieldType.IsEnum) {
                                                // The same int unboxing rule applies here as for
                                                // enum properties.
                                                return (int)field.GetValue(instance);
                                            }
                                            else {
                                                return field.GetValue(instance);
                                            }
                                        }
                                    }
                                    catch (Exception ex) {
                                        Debug.LogWarning("Getting field value failed (" + type + "): " + fieldName +"\n"+ex.Message+"\n"+ex.StackTrace);
                                    }
                                }
                                else {
                                    Debug.LogWarning("Field not found (" + type + "): " + fieldName);
                                }
                            }
                        }
                    }
                }
                else {
                    // Reached for both static and instance lookups when the name resolves to no
                    // usable type.
                    Debug.LogWarning("Component type not found: " + className);
                }
            }

            return null;

        }



    }

}
