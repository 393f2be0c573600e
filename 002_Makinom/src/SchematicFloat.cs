/*
 * Produces a float from a pluggable settings object and optionally passes it through a math
 * function. The type string names the concrete SchematicFloat_BaseType class, and EditorAutoSetup
 * keeps settings an instance of that class. When the named class cannot be created, it falls back
 * to the plain value type and rewrites type to match. GetValue evaluates settings against the
 * schematic and then applies mathType through ValueHelper.GetMathf. SetData upgrades data that
 * stored the type as an int into the string form.
 */
using System;
using UnityEngine;

namespace Makinom
{
    namespace Schematics
    {
        /// <summary>
        /// The float.
        /// </summary>
        [HighlightSettings(1)]
        public class SchematicFloat : BaseData, ICustomVisualization
        {
            /// <summary>
            /// Holds the full type name of the settings class; EditorAutoSetup compares it with
            /// settings and swaps settings when they disagree.
            /// </summary>
            [EditorHelp("Float Type", "Select which kind of value will be used:", "")]
            [EditorInfo(settingBaseType = typeof(SchematicFloat_BaseType), settingAutoSetup = "settings", noHorizontal = true, hideName = true, hide = true, setWidth = true, fieldWidth = 150)]
            public string type = typeof(SchematicFloat_ValueType).ToString();

            /// <summary>
            /// Starts as a plain value type, so a new instance works even before any setup runs.
            /// </summary>
            public SchematicFloat_BaseType settings = new SchematicFloat_ValueType();


            /// <summary>
            /// Applied after the settings value is computed and shown as a prefix in ToString; None
            /// passes the value through.
            /// </summary>
            [EditorHelp("Math Function", "Select which Mathf function will be used on the value:" +
                                         "\n- None: No Mathf function will be used." +
                                         "\n- Abs: The absolute value." +
                                         "\n- Acos: The arc-cosine of the value." +
                                         "\n- Asin: The arc-sine of the value." +
                                         "\n- Atan: The arc-tangent of the value." +
                                         "\n- Ceil: The smallest integer greater to or equal to the value." +
                                         "\n- Clamp01: Clamps value between 0 and 1." +
                                         "\n- ClosestPowerOf2: The closest power of two value." +
                                         "\n- Cos: The cosine of the value in radians." +
                                         "\n- Exp: e raised to the value." +
                                         "\n- Floor: The largest integer smaller to or equal to the value." +
                                         "\n- GammaToLinearSpace: Converts the value from gamma to linear color space." +
                                         "\n- LinearToGammaSpace: Converts the value from linear to gamma color space." +
                                         "\n- Log10: The base 10 logarithm of a the value." +
                                         "\n- Negate: The negated value, e.g. -1 will become 1, 1 will become -1." +
                                         "\n- NextPowerOf2: The next power of two value." +
                                         "\n- Round: The value rounded to the nearest integer." +
                                         "\n- Sign: The sign of the value (i.e. -1 when the value is negative, otherwise 1)." +
                                         "\n- Sin: The sine of the value in radians." +
                                         "\n- Sqrt: The square root of the value." +
                                         "\n- Sum: The value (as an integer) will be summed up, i.e. starting from 1 to (including) the value will be added to each other (e.g. 5 will become 1+2+3+4+5=15)." +
                                         "\n- Tan: The tangent of the value in radians." +
                                         "\n- Minus One: The value - 1." +
                                         "\n- Plus One: The value + 1." +
                                         "\n- Direction 360: Translates the value to a direction angle (0-360), e.g. 480 will become 120." +
                                         "\n- Direction 4: Translates the value to a 4-directional value (0-3, int), e.g. 180 will become 2." +
                                         "\n- Direction 8: Translates the value to an 8-directional value (0-7, int), e.g. 180 will become 4.", "")]
            [EditorInfo(indent = true)]
            public FloatMathType mathType = FloatMathType.None;


            /// <summary>
            /// Creates a new instance of this class.
            /// </summary>
            public SchematicFloat()
            {

            }

            /// <summary>
            /// Creates a new instance of this class with the given value assigned.
            /// </summary>
            /// <param name="value">The float value.</param>
            public SchematicFloat(float value)
            {
                // Set explicitly so the type name and the value settings created on the next line
                // match.
                type = typeof(SchematicFloat_ValueType).ToString();
                settings = new SchematicFloat_ValueType(value);
            }

            /// <summary>
            /// Creates a new instance of this class with the given settings and creates and assigns them.
            /// </summary>
            /// <param name="settingsType">The type of the settings.</param>
            public SchematicFloat(Type settingsType)
            {
                // Type.ToString gives the full type name. Auto setup then replaces the default
                // value settings if they do not match, falling back to the value type when the
                // name cannot be created.
                type = settingsType.ToString();
                EditorAutoSetup("settings");
            }


            //Data

            /// <summary>
            /// Loads the data from the data object.
            /// </summary>
            /// <param name="data">The data object the data will be loaded from.</param>
            public override void SetData(DataObject data)
            {
                // The base load runs first; the upgrade below applies only when the legacy int
                // "type" key is present.
                base.SetData(data);

                if (data.Contains<int>("type"))
                {
                    int oldType = 0;
                    data.Get<int>("type", ref oldType);

                    // Converts the legacy enum number into the type name of the matching settings
                    // class.
                    type = SchematicFloat_BaseType.UpdateEnumToType(oldType);
                    // A fresh value type instance is set first, so auto setup carries over default
                    // data rather than whatever settings held before.
                    settings = new SchematicFloat_ValueType();
                    EditorAutoSetup("settings");
                    // Old data kept the settings fields flat in the outer object, so those are
                    // read first, and a nested "settings" object, if present, is applied after
                    // them and wins.
                    settings.SetData(data);

                    if (data.Contains<DataObject>("settings"))
                    {
                        settings.SetData(data.GetFile("settings"));
                    }
                }
            }


            //Get

            /// <summary>
            /// Gets the float.
            /// </summary>
            /// <param name="schematic">The current schematic.</param>
            /// <returns>The value.</returns>
            public float GetValue(Schematic schematic)
            {
                // For example, settings yielding -2.5 with mathType Abs returns 2.5, and with None
                // returns -2.5 unchanged.
                return ValueHelper.GetMathf(settings.GetValue(schematic), mathType);
            }


            //To String

            /// <summary>
            /// Gets the settings as string.
            /// </summary>
            /// <returns>The settings as string.</returns>
            public override string ToString()
            {
                // For example, Abs with a settings string "5" gives "Abs 5"; with None only the
                // settings string is returned.
                return (mathType == FloatMathType.None ? "" : mathType + " ") + settings.ToString();
            }


            //Type Switch

            /// <summary>
            /// Re-Executes the editor auto setup.
            /// This is used to correct a changed type.
            /// </summary>
            /// <param name="fieldName">The field the editor auto setup will be used on.</param>
            public override void EditorAutoSetup(string fieldName)
            {
                // Does nothing when settings already match type, so calling it repeatedly is
                // harmless.
                if (!settings.IsType(type))
                {
                    // The old settings' data is handed to the new instance so it can take over
                    // stored values.
                    DataObject oldData = settings.GetData();
                    // Creation goes through the reflection handler with the base type; the result
                    // is checked before use.
                    object newSettings = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(SchematicFloat_BaseType));

                    if (newSettings is SchematicFloat_BaseType)
                    {
                        settings = (SchematicFloat_BaseType)newSettings;
                        settings.SetData(oldData);
                    }
                    else
                    {
                        settings = new SchematicFloat_ValueType();
                        settings.SetData(oldData);
                        // Rewriting type to the value type keeps the name and the settings
                        // instance in agreement after the fallback.
                        type = settings.GetType().ToString();
                    }
                }
            }
        }
    }
}
