/*
 * Converts settings objects from the older Makinom data model into DataObject trees in the newer
 * layout, where types live under the GamingIsLove namespace. GetDataObject reads each field by
 * reflection and writes it under the field name, handing nested IBaseData values to
 * GetSpecialData. GetSpecialData sends known types to Upgrade* helpers, and most of those first
 * call GetDataObject and then reshape keys in the result. Many outputs follow one pattern: an
 * object with a "type" string and a "settings" object whose DataSerializer.TYPE entry holds the
 * same full type name. Localized values become an object with "data" for the first entry and a
 * "language" array for the others, each paired with a language asset.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Makinom;
using Makinom.Editor;
using Makinom.Schematics;
using Makinom.Schematics.Nodes;
using UnityEditor;
using UnityEngine;
using DataObject = GamingIsLove.Makinom.DataObject;
using AssetSource = GamingIsLove.Makinom.AssetSource;
using VariableOriginType = GamingIsLove.Makinom.VariableOriginType;

namespace MakinomUpgradeTool
{
    /// <summary>
    /// Static helper with no shared state. Every method builds or edits the DataObject it is given,
    /// so results depend only on the arguments and on the UpgradeDataHandler, UpgradeTextCodes and
    /// ReflectionTypeHandler lookups.
    /// </summary>
    public static class UpgradeDataSerializer
    {
        #region getting dataObject

        /// <summary>
        /// Builds a DataObject from one instance by reading every field returned by
        /// ReflectionTypeHandler.GetFields. The if/else chain tests types in order and the first
        /// match wins. Null fields fail every "is" test and are skipped. So is any field whose type
        /// has no branch, such as lists or plain classes outside IBaseData. After the fields are
        /// written, type names are moved to the new namespace and a few instance types get a final
        /// reshaping step.
        /// </summary>
        public static DataObject GetDataObject<T>(T instance) where T : IBaseData
        {
            DataObject data = new DataObject();
            // A null instance skips everything and returns an empty DataObject.
            if (instance != null)
            {
                // The field list is taken from the runtime type, not from T, so fields declared on
                // subclasses are included too.
                FieldInfo[] fields = ReflectionTypeHandler.Instance.GetFields(instance.GetType());
                for (int i = 0; i < fields.Length; i++)
                {
                    object value = fields[i].GetValue(instance);
                    // Boxed enums and ints both enter this branch. The enum-specific checks must
                    // come first, because any enum not caught below is cast to int and stored as a
                    // plain number.
                    if (value is int || value is Enum)
                    {
                        // For these three origin enums the stored number is shifted up by one, so
                        // 0 is written as 1 and 2 as 3.
                        if (value is ListVariableOriginSimple || value is VariableOriginSimple || value is SelectedDataOriginSimple)
                        {
                            data.Set(fields[i].Name, ((int)value) + 1);
                        }
                        else if (value is EaseType)
                        {
                            // EaseType values become an interpolation selector object. A field
                            // named exactly "easeType" is stored under "interpolation"; any other
                            // EaseType field keeps its own name.
                            data.Set((fields[i].Name == "easeType") ? "interpolation" : fields[i].Name, EaseTypeToInterpolation((EaseType)value));
                        }
                        else
                        {
                            // An int shown as a popup over a DataType is an index into that data
                            // list. It is turned into an asset selection object instead of being
                            // kept as a number.
                            EditorInfoAttribute editorInfoAttribute = EditorAutomation.GetEditorInfo(fields[i]);
                            if (editorInfoAttribute != null && editorInfoAttribute.isPopup && editorInfoAttribute.popupType is DataType)
                            {
                                // If the lookup returns null, nothing is written for this field,
                                // so the key is missing from the output.
                                AssetSource data2 = UpgradeDataHandler.GetAssetSelection((DataType)editorInfoAttribute.popupType, (int)value);
                                if (data2 != null)
                                {
                                    // A trailing "ID" is removed from the key, so a field named
                                    // "formulaID" is written as "formula". Other names are kept as
                                    // they are.
                                    if (fields[i].Name.EndsWith("ID"))
                                    {
                                        data.Set(fields[i].Name.Substring(0, fields[i].Name.Length - 2), data2.GetData());
                                    }
                                    else
                                    {
                                        data.Set(fields[i].Name, data2.GetData());
                                    }
                                }
                            }
                            else
                            {
                                // Plain ints, and enums with no popup attribute, are written as
                                // their integer value.
                                data.Set(fields[i].Name, (int)value);
                            }
                        }
                    }
                    else if (value is float)
                    {
                        data.Set(fields[i].Name, (float)value);
                    }
                    else if (value is bool)
                    {
                        data.Set(fields[i].Name, (bool)value);
                    }
                    else if (value is string)
                    {
                        data.Set(fields[i].Name, (string)value);
                    }
                    else if (value is int[])
                    {
                        int[] valueArray = (int[])value;
                        EditorInfoAttribute editorInfoAttribute = EditorAutomation.GetEditorInfo(fields[i]);
                        // Same popup rule as for a single int, applied to each element. An index
                        // whose lookup fails stays null in the array, so positions still match the
                        // source array.
                        if (editorInfoAttribute != null && editorInfoAttribute.isPopup && editorInfoAttribute.popupType is DataType)
                        {
                            DataObject[] values = new DataObject[valueArray.Length];
                            for (int v = 0; v < values.Length; v++)
                            {
                                AssetSource data2 = UpgradeDataHandler.GetAssetSelection((DataType)editorInfoAttribute.popupType, valueArray[v]);
                                values[v] = (data2 != null) ? data2.GetData() : null;
                            }
                            if (values != null)
                            {
                                if (fields[i].Name.EndsWith("ID"))
                                {
                                    data.Set(fields[i].Name.Substring(0, fields[i].Name.Length - 2), values);
                                }
                                else
                                {
                                    data.Set(fields[i].Name, values);
                                }
                            }
                        }
                        else
                        {
                            // Int arrays that are not popup indexes are copied through unchanged.
                            data.Set(fields[i].Name, valueArray);
                        }
                    }
                    else if (value is float[])
                    {
                        data.Set(fields[i].Name, (float[])value);
                    }
                    else if (value is bool[])
                    {
                        data.Set(fields[i].Name, (bool[])value);
                    }
                    else if (value is string[])
                    {
                        data.Set(fields[i].Name, (string[])value);
                    }
                    else if (value is IBaseData)
                    {
                        // Nested settings objects go through GetSpecialData, which may reshape
                        // them for the new model before they are stored.
                        data.Set(fields[i].Name, GetSpecialData(value));
                    }
                    else if (value is IBaseData[])
                    {
                        IBaseData[] valueArray = (IBaseData[])value;
                        DataObject[] dataArray = new DataObject[valueArray.Length];
                        for (int v = 0; v < valueArray.Length; v++)
                        {
                            // Null elements stay null in the output array, so its length and
                            // indexes match the source.
                            if (valueArray[v] != null)
                            {
                                dataArray[v] = GetSpecialData(valueArray[v]);
                            }
                        }
                        data.Set(fields[i].Name, dataArray);
                    }

                    else if (value is Vector2)
                    {
                        // Unity structs such as vectors, rects and colors are flattened by
                        // ArrayHelper.ToArray, which produces a value type that DataObject can
                        // store.
                        data.Set(fields[i].Name, ArrayHelper.ToArray((Vector2)value));
                    }
                    else if (value is Vector2[])
                    {
                        data.Set(fields[i].Name, ArrayHelper.ToArray((Vector2[])value));
                    }
                    else if (value is Vector3)
                    {
                        data.Set(fields[i].Name, ArrayHelper.ToArray((Vector3)value));
                    }
                    else if (value is Vector3[])
                    {
                        data.Set(fields[i].Name, ArrayHelper.ToArray((Vector3[])value));
                    }
                    else if (value is Vector4)
                    {
                        data.Set(fields[i].Name, ArrayHelper.ToArray((Vector4)value));
                    }
                    else if (value is Vector4[])
                    {
                        data.Set(fields[i].Name, ArrayHelper.ToArray((Vector4[])value));
                    }
                    else if (value is Rect)
                    {
                        data.Set(fields[i].Name, ArrayHelper.ToArray((Rect)value));
                    }
                    else if (value is Rect[])
                    {
                        data.Set(fields[i].Name, ArrayHelper.ToArray((Rect[])value));
                    }
                    else if (value is Color)
                    {
                        data.Set(fields[i].Name, ArrayHelper.ToArray((Color)value));
                    }
                    else if (value is Color[])
                    {
                        data.Set(fields[i].Name, ArrayHelper.ToArray((Color[])value));
                    }

                    else if (value is LayerMask)
                    {
                        // Only the mask's integer bit field is kept.
                        data.Set(fields[i].Name, ((LayerMask)value).value);
                    }
                    else if (value is AnimationCurve)
                    {
                        data.Set(fields[i].Name, ArrayHelper.ToArray((AnimationCurve)value));
                    }
                    else if (value is MakinomSchematicAsset)
                    {
                        // A schematic asset is swapped for the asset returned by
                        // UpgradeDataHandler.GetNewSchematic. This branch is tested before the
                        // general UnityEngine.Object branch, so when both match, this one wins.
                        data.SetAsset(fields[i].Name, UpgradeDataHandler.GetNewSchematic((MakinomSchematicAsset)value));
                    }
                    else if (value is UnityEngine.Object)
                    {
                        // Other Unity object references are stored as asset references and are not
                        // converted.
                        data.SetAsset(fields[i].Name, (UnityEngine.Object)value);
                    }

                }
                // BaseTypeData instances get their DataSerializer.TYPE entry rewritten from the
                // instance's own generic type name, moved to the new namespace by GetType(string).
                // Any earlier entry under that key is removed first.
                if (instance is BaseTypeData)
                {
                    data.Remove<string>(DataSerializer.TYPE);
                    data.Set(DataSerializer.TYPE, GetType(ReflectionTypeHandler.GetGenericTypeName(instance.GetType())));
                }
                else
                {
                    // Other instances only get a DataSerializer.TYPE rewrite when a non-empty
                    // string was already stored under that key by the field loop.
                    string baseType = "";
                    data.Get(DataSerializer.TYPE, ref baseType);
                    if (!string.IsNullOrEmpty(baseType))
                    {
                        data.Remove<string>(DataSerializer.TYPE);
                        data.Set(DataSerializer.TYPE, GetType(baseType));
                    }
                }
                // A string field literally named "type" holding a class name is mapped to the new
                // namespace too. An empty string is left as it is.
                if (data.Contains<string>("type"))
                {
                    string type = "";
                    data.Get("type", ref type);
                    if (!string.IsNullOrEmpty(type))
                    {
                        data.Remove<string>("type");
                        data.Set("type", GetType(type));
                    }
                }
                // Exactly one of these post-processing steps runs, picked by the first matching
                // instance type. A Formula's whole data is wrapped one level deeper under
                // "setting".
                if (instance is Makinom.Formulas.Formula)
                {
                    DataObject temp = new DataObject();
                    temp.Set("setting", data);
                    data = temp;
                }
                else if (instance is Language)
                {
                    UpgradeLanguage((Language)(IBaseData)instance, data);
                }
                else if (instance is Makinom.UI.GUILayoutSetting)
                {
                    UpgradeGUILayoutSetting(data);
                }
                else if (instance is GameState)
                {
                    UpgradeGameStateData(data, (GameState)(IBaseData)instance);
                }
                else if (instance is BaseLanguageData)
                {
                    UpgradeBaseLanguageData(data);
                }
            }
            // The returned object is new for each call. The Upgrade* helpers edit it in place
            // after this returns.
            return data;
        }

        /// <summary>
        /// Converts a value to a DataObject. 
        /// Contains special cases for value types.
        /// </summary>
        /// <returns>The special data.</returns>
        /// <param name="value">Value.</param>
        private static DataObject GetSpecialData(object value)
        {
            // Every string value that reads a variable, whether the old StringValue, FormulaString
            // or SchematicString form, becomes one StringVariableType object. The old origin
            // (global, object ID, object, selected, and their list forms) is kept as an int in a
            // nested "origin" object.
            if (value is StringValue_GlobalVariableListType || value is Makinom.Formulas.FormulaString_GlobalVariableListType || value is SchematicString_GlobalVariableListType)
            {
                return UpgradeStringVariableOrigin((IBaseData)value, (int)VariableOriginType.GlobalList);
            }
            else if (value is StringValue_GlobalVariableType || value is Makinom.Formulas.FormulaString_GlobalVariableType || value is SchematicString_GlobalVariableType)
            {
                return UpgradeStringVariableOrigin((IBaseData)value, (int)VariableOriginType.Global);
            }

            else if (value is StringValue_ObjectIDVariableListType || value is Makinom.Formulas.FormulaString_ObjectIDVariableListType || value is SchematicString_ObjectIDVariableListType)
            {
                return UpgradeStringVariableOrigin((IBaseData)value, (int)VariableOriginType.ObjectIDList);
            }
            else if (value is StringValue_ObjectIDVariableType || value is Makinom.Formulas.FormulaString_ObjectIDVariableType || value is SchematicString_ObjectIDVariableType)
            {
                return UpgradeStringVariableOrigin((IBaseData)value, (int)VariableOriginType.ObjectID);
            }

            else if (value is StringValue_ObjectVariableListType || value is Makinom.Formulas.FormulaString_ObjectVariableListType || value is SchematicString_ObjectVariableListType)
            {
                return UpgradeStringVariableOrigin((IBaseData)value, (int)VariableOriginType.ObjectList);
            }
            else if (value is StringValue_ObjectVariableType || value is Makinom.Formulas.FormulaString_ObjectVariableType || value is SchematicString_ObjectVariableType)
            {
                return UpgradeStringVariableOrigin((IBaseData)value, (int)VariableOriginType.Object);
            }

            else if (value is StringValue_SelectedDataVariableListType || value is Makinom.Formulas.FormulaString_SelectedDataVariableListType || value is SchematicString_SelectedDataVariableListType)
            {
                return UpgradeStringVariableOrigin((IBaseData)value, (int)VariableOriginType.SelectedList);
            }
            else if (value is StringValue_SelectedDataVariableType || value is Makinom.Formulas.FormulaString_SelectedDataVariableType || value is SchematicString_SelectedDataVariableType)
            {
                return UpgradeStringVariableOrigin((IBaseData)value, (int)VariableOriginType.Selected);
            }

            else if (value is SchematicString_LocalVariableListType || value is Makinom.Formulas.FormulaString_LocalVariableListType)
            {
                // Local variable origins only have schematic and formula forms, so there is no
                // StringValue test here.
                return UpgradeStringVariableOrigin((IBaseData)value, (int)VariableOriginType.LocalList);
            }
            else if (value is SchematicString_LocalVariableType || value is Makinom.Formulas.FormulaString_LocalVariableType)
            {
                return UpgradeStringVariableOrigin((IBaseData)value, (int)VariableOriginType.Local);
            }

            else if (value is MachineComponentSetup)
            {
                // Types with their own Upgrade* method are matched next. Each of those methods
                // calls GetDataObject itself and then changes keys, so the generic handling is not
                // done twice.
                return UpgradeMachineComponentSetup((MachineComponentSetup)value);
            }
            else if (value is LanguageContent)
            {
                return UpgradeLanguageContent((LanguageContent)value);
            }
            else if (value is Portrait)
            {
                return UpgradePortrait((Portrait)value);
            }
            else if (value is CustomTextCode)
            {
                return UpgradeCustomTextCode((CustomTextCode)value);
            }
            else if (value is SceneObjectTextCode)
            {
                return UpgradeSceneObjectTextCode((SceneObjectTextCode)value);
            }
            else if (value is ContentLayout)
            {
                return UpgradeContentLayout((ContentLayout)value);
            }
            else if (value is ContentButton)
            {
                return UpgradeContentButton((ContentButton)value);
            }
            else if (value is AutoSaveSlotChoice)
            {
                return UpgradeAutoSaveSlotChoice((AutoSaveSlotChoice)value);
            }
            else if (value is LanguageChoice)
            {
                return UpgradeLanguageChoice((LanguageChoice)value);
            }
            else if (value is DialogueChoice)
            {
                return UpgradeDialogueChoice((DialogueChoice)value);
            }
            else if (value is Makinom.UI.HeaderTexts)
            {
                return UpgradeHeaderTexts((Makinom.UI.HeaderTexts)value);

            }
            else if (value is ChoiceOption)
            {
                return UpgradeChoiceOption((ChoiceOption)value);

            }
            else if (value is GameOptionChoice)
            {
                return UpgradeGameOptionChoice((GameOptionChoice)value);
            }
            else if (value is GameOption)
            {
                return UpgradeGameOption((GameOption)value);
            }
            else if (value is SchematicActor)
            {
                return UpgradeSchematicActor((SchematicActor)value);
            }
            else if (value is MoveComponentSettings)
            {
                return UpgradeMoveComponentSettings((MoveComponentSettings)value);
            }
            else if (value is RotationComponentSettings)
            {
                return UpgradeRotationComponentSettings((RotationComponentSettings)value);
            }

            else if (value is CoreSchematicNode || value is Makinom.Formulas.Nodes.BaseFormulaNode)
            {
                // Schematic and formula nodes are serialized as usual. Then certain node types get
                // their keys reshaped before the type check at the end of this branch.
                DataObject data = GetDataObject((IBaseData)value);

                // Comment and console nodes hold a single plain string, which is replaced by a
                // text content object under the same key.
                if (value is Makinom.Schematics.Nodes.CommentNode)
                {
                    StringToTextContent(data, "comment", "comment");
                }
                else if (value is UnityConsoleNode)
                {
                    StringToTextContent(data, "text", "text");
                }
                else if (value is CallFunctionNode || value is CheckFunctionNode || value is ChangeFieldsNode || value is CheckFieldsNode || value is StoreFunctionResultNode || value is StoreFieldNode)
                {
                    // The old boolean "isStatic" is turned into an int "classOrigin": true becomes
                    // 1 and false becomes 0. A missing key reads as false and gives 0. The
                    // "isStatic" entry itself is left in the data.
                    bool isStatic = false;
                    data.Get("isStatic", ref isStatic);
                    data.Set("classOrigin", isStatic ? 1 : 0);
                }
                else if (value is UITextNode)
                {
                    StringArrayToTextContent(data, "text", "text");
                } else if (value is ShowFlyingTextNode)
				{
                    // The flying text node keeps its per-language text array inside
                    // "textSettings". The new model puts the content at node level, so the array
                    // is rewritten inside textSettings and the result is then moved up.
                    DataObject flyingTextSettings = data.GetFile("textSettings");
                    string[] textArray;
                    flyingTextSettings.Get("text", out textArray);
                    flyingTextSettings.RemoveArray<string>("text");

                    // Each "%" is replaced with "<value>", so "Damage: %" becomes "Damage:
                    // <value>". Null entries are skipped and a null array is written back as null.
                    if (textArray != null)
                    {
                        for(int i = 0; i < textArray.Length; i++)
						{
                            if (textArray[i] != null)
                            {
                                textArray[i] = textArray[i].Replace("%", "<value>");
                            }
                        }
                    }

                    flyingTextSettings.Set("text", textArray);

                    // Builds a "content" object inside textSettings from the edited array. That
                    // object is then copied to the node's own "content" key and removed from
                    // textSettings.
                    StringArrayToContent(flyingTextSettings, "text", "content");

                    data.Set("content", flyingTextSettings.GetFile("content"));
                    flyingTextSettings.Remove<DataObject>("content");
                }
                else if (value is RaycastNode)
                {
                    // The origin enum is read with GameObject as the default when the key is
                    // missing. The old key is then removed because the new model keeps the origin
                    // as a selector under "raycast".
                    RaycastOriginType origin = RaycastOriginType.GameObject;
                    data.Get<RaycastOriginType>("rayOrigin", ref origin);
                    data.Remove<int>("rayOrigin");

                    DataObject raycastTypeData = new DataObject();

                    // "ownRaycastType" is always copied. "raycastType" is only copied when it is
                    // true, and then defaults to Only3D if missing.
                    bool ownRaycastType = false;
                    data.Get("ownRaycastType", ref ownRaycastType);

                    raycastTypeData.Set("ownRaycastType", ownRaycastType);

                    if (ownRaycastType)
                    {
                        RaycastType raycastType = RaycastType.Only3D;
                        data.Get<RaycastType>("raycastType", ref raycastType);
                        raycastTypeData.Set<RaycastType>("raycastType", raycastType);
                    }

                    // A missing layer mask defaults to -1, which has every bit set. The origin
                    // offset is copied as read, and may be null.
                    int layerMask = -1;
                    data.Get("layerMask", ref layerMask);
                    raycastTypeData.Set("layerMask", layerMask);
                    float[] originOffset = null;
                    data.Get<float[]>("originOffset", ref originOffset);
                    raycastTypeData.Set("originOffset", originOffset);

                    // Each origin value picks a raycast type class. That class's settings are
                    // collected from the old node keys under new names, for example
                    // "distanceValue" becomes "distance" and "rayDirection" becomes "direction".
                    // Any other origin value leaves "raycast" with no type or settings.
                    if (origin == RaycastOriginType.GameObject)
                    {
                        raycastTypeData.Set("type", "GamingIsLove.Makinom.GameObjectRaycastType`1");

                        DataObject settingsData = new DataObject();
                        settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.GameObjectRaycastType`1");
                        settingsData.Set("usedObject", data.GetFile("usedObject"));
                        settingsData.Set("distance", data.GetFile("distanceValue"));
                        settingsData.Set("direction", data.GetFile("rayDirection"));
                        bool useMousePosition = false;
                        data.Get("useCursorPosition", ref useMousePosition);
                        settingsData.Set("useCursorPosition", useMousePosition);

                        raycastTypeData.Set("settings", settingsData);
                    }
                    else if (RaycastOriginType.Screen == origin)
                    {
                        raycastTypeData.Set("type", "GamingIsLove.Makinom.ScreenRaycastType`1");

                        DataObject settingsData = new DataObject();
                        settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.ScreenRaycastType`1");
                        settingsData.Set("distance", data.GetFile("distanceValue"));
                        bool useMousePosition = false;
                        data.Get("useCursorPosition", ref useMousePosition);
                        settingsData.Set("useCursorPosition", useMousePosition);

                        raycastTypeData.Set("settings", settingsData);
                    }
                    else if (RaycastOriginType.ValueDirection == origin)
                    {
                        raycastTypeData.Set("type", "GamingIsLove.Makinom.DirectionRaycastType`1");

                        DataObject settingsData = new DataObject();
                        settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.DirectionRaycastType`1");
                        settingsData.Set("startPosition", data.GetFile("startPosition"));
                        settingsData.Set("direction", data.GetFile("valueDirection"));


                        raycastTypeData.Set("settings", settingsData);
                    }
                    else if (RaycastOriginType.ValuePosition == origin)
                    {
                        raycastTypeData.Set("type", "GamingIsLove.Makinom.PositionRaycastType`1");
                        DataObject settingsData = new DataObject();
                        settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.PositionRaycastType`1");
                        settingsData.Set("distance", data.GetFile("distanceValue"));
                        settingsData.Set("startPosition", data.GetFile("startPosition"));
                        settingsData.Set("targetPosition", data.GetFile("valueTargetPosition"));

                        raycastTypeData.Set("settings", settingsData);
                    }

                    data.Set("raycast", raycastTypeData);
                }
                else if (value is ShapecastNode)
                {
                    // Same pattern as the raycast node. The shape enum defaults to Box2D when
                    // missing and picks the shapecast class. The shape-specific old keys are
                    // renamed into its settings, such as "capsuleRadius" to "radius".
                    ShapeCastType shapeType = ShapeCastType.Box2D;
                    data.Get<ShapeCastType>("shapeType", ref shapeType);
                    data.Remove<int>("shapeType");

                    DataObject shapecastTypeData = new DataObject();

                    // Direction, distance and layer mask apply to every shape, so they sit on the
                    // shapecast object itself and not inside settings.
                    shapecastTypeData.Set("direction", data.GetFile("direction"));
                    shapecastTypeData.Set("maxDistance", data.GetFile("maxDistance"));
                    shapecastTypeData.Set("layerMask", data.GetFile("layerMask"));

                    if (shapeType == ShapeCastType.Capsule3D)
                    {
                        shapecastTypeData.Set("type", "GamingIsLove.Makinom.Capsule3DShapecastType`1");
                        DataObject settingsData = new DataObject();
                        settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Capsule3DShapecastType`1");
                        settingsData.Set("point1", data.GetFile("capsulePoint1"));
                        settingsData.Set("point2", data.GetFile("capsulePoint2"));
                        settingsData.Set("radius", data.GetFile("capsuleRadius"));

                        shapecastTypeData.Set("settings", settingsData);
                    }
                    else if (ShapeCastType.Sphere3D == shapeType)
                    {
                        shapecastTypeData.Set("type", "GamingIsLove.Makinom.Sphere3DShapecastType`1");

                        DataObject settingsData = new DataObject();
                        settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Sphere3DShapecastType`1");
                        settingsData.Set("origin", data.GetFile("sphereOrigin"));
                        settingsData.Set("radius", data.GetFile("sphereRadius"));

                        shapecastTypeData.Set("settings", settingsData);
                    }
                    else if (ShapeCastType.Box2D == shapeType)
                    {
                        shapecastTypeData.Set("type", "GamingIsLove.Makinom.Box2DShapecastType`1");
                        DataObject settingsData = new DataObject();
                        settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Box2DShapecastType`1");
                        settingsData.Set("origin", data.GetFile("boxOrigin"));
                        settingsData.Set("size", data.GetFile("boxSize"));
                        settingsData.Set("angle", data.GetFile("boxAngle"));
                        settingsData.Set("minDepth", data.GetFile("minDepth"));
                        settingsData.Set("maxDepth", data.GetFile("maxDepth"));

                        shapecastTypeData.Set("settings", settingsData);
                    }
                    else if (ShapeCastType.Circle2D == shapeType)
                    {
                        shapecastTypeData.Set("type", "GamingIsLove.Makinom.Circle2DShapecastType`1");
                        DataObject settingsData = new DataObject();
                        settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Circle2DShapecastType`1");
                        settingsData.Set("origin", data.GetFile("circleOrigin"));
                        settingsData.Set("radius", data.GetFile("circleRadius"));
                        settingsData.Set("minDepth", data.GetFile("minDepth"));
                        settingsData.Set("maxDepth", data.GetFile("maxDepth"));

                        shapecastTypeData.Set("settings", settingsData);
                    }

                    data.Set("shapecast", shapecastTypeData);
                }
                else if (value is CheckShapeNode)
                {
                    // Shape checks follow the same scheme with Capsule3D as the default. Only the
                    // layer mask is shared across shapes; the Point2D check takes its origin from
                    // the old "point" key.
                    ShapeCheckType shapeType = ShapeCheckType.Capsule3D;
                    data.Get<ShapeCheckType>("shapeType", ref shapeType);
                    data.Remove<int>("shapeType");

                    DataObject shapecheckTypeData = new DataObject();

                    shapecheckTypeData.Set("layerMask", data.GetFile("layerMask"));

                    if (shapeType == ShapeCheckType.Capsule3D)
                    {
                        shapecheckTypeData.Set("type", "GamingIsLove.Makinom.Capsule3DShapecheckType`1");
                        DataObject settingsData = new DataObject();
                        settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Capsule3DShapecheckType`1");
                        settingsData.Set("point1", data.GetFile("capsulePoint1"));
                        settingsData.Set("point2", data.GetFile("capsulePoint2"));
                        settingsData.Set("radius", data.GetFile("capsuleRadius"));

                        shapecheckTypeData.Set("settings", settingsData);
                    }
                    else if (ShapeCheckType.Sphere3D == shapeType)
                    {
                        shapecheckTypeData.Set("type", "GamingIsLove.Makinom.Sphere3DShapecheckType`1");

                        DataObject settingsData = new DataObject();
                        settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Sphere3DShapecheckType`1");
                        settingsData.Set("origin", data.GetFile("sphereOrigin"));
                        settingsData.Set("radius", data.GetFile("sphereRadius"));

                        shapecheckTypeData.Set("settings", settingsData);
                    }
                    else if (ShapeCheckType.Area2D == shapeType)
                    {
                        shapecheckTypeData.Set("type", "GamingIsLove.Makinom.Area2DShapecheckType`1");
                        DataObject settingsData = new DataObject();
                        settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Area2DShapecheckType`1");
                        settingsData.Set("pointA", data.GetFile("areaPointA"));
                        settingsData.Set("pointB", data.GetFile("areaPointB"));
                        settingsData.Set("minDepth", data.GetFile("minDepth"));
                        settingsData.Set("maxDepth", data.GetFile("maxDepth"));

                        shapecheckTypeData.Set("settings", settingsData);
                    }
                    else if (ShapeCheckType.Circle2D == shapeType)
                    {
                        shapecheckTypeData.Set("type", "GamingIsLove.Makinom.Circle2DShapecheckType`1");
                        DataObject settingsData = new DataObject();
                        settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Circle2DShapecheckType`1");
                        settingsData.Set("origin", data.GetFile("circleOrigin"));
                        settingsData.Set("radius", data.GetFile("circleRadius"));
                        settingsData.Set("minDepth", data.GetFile("minDepth"));
                        settingsData.Set("maxDepth", data.GetFile("maxDepth"));

                        shapecheckTypeData.Set("settings", settingsData);
                    }
                    else if (ShapeCheckType.Point2D == shapeType)
                    {
                        shapecheckTypeData.Set("type", "GamingIsLove.Makinom.Point2DShapecheckType`1");
                        DataObject settingsData = new DataObject();
                        settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Point2DShapecheckType`1");
                        settingsData.Set("origin", data.GetFile("point"));
                        settingsData.Set("minDepth", data.GetFile("minDepth"));
                        settingsData.Set("maxDepth", data.GetFile("maxDepth"));

                        shapecheckTypeData.Set("settings", settingsData);
                    }

                    data.Set("shapecheck", shapecheckTypeData);
                }
                // Nodes that did not get a DataSerializer.TYPE from GetDataObject receive one here
                // from their runtime generic type name, moved to the new namespace.
                if (!data.Contains<string>(DataSerializer.TYPE))
                {
                    data.Set(DataSerializer.TYPE, GetType(ReflectionTypeHandler.GetGenericTypeName(value.GetType())));
                }
                return data;
            }
            else
            {
                // Any other IBaseData is serialized field by field with no special reshaping.
                return GetDataObject((IBaseData)value);
            }
        }

        #endregion

        #region replace easeType with interpolation dataObject

        public static DataObject EaseTypeToInterpolation(EaseType easeType)
        {
            // Returns an interpolation selector: "type" holds the full class name and "settings"
            // holds only a DataSerializer.TYPE entry with the same name. The old ease types carry
            // no extra parameters.
            DataObject data = new DataObject();
            DataObject settingsData = new DataObject();

            string type = "";

            // Each EaseType maps to one class name; for example EaseInOutQuad gives
            // "QuadraticInOutInterpolation". An EaseType with no branch leaves type empty, so only
            // the namespace prefix is written.
            if (easeType == EaseType.Linear)
            {
                type = "LinearInterpolation";
            }
            else if (EaseType.EaseInCirc == easeType)
            {
                type = "CircularInInterpolation";
            }
            else if (EaseType.EaseOutCirc == easeType)
            {
                type = "CircularOutInterpolation";
            }
            else if (EaseType.EaseInOutCirc == easeType)
            {
                type = "CircularInOutInterpolation";
            }
            else if (EaseType.EaseInCubic == easeType)
            {
                type = "CubicInInterpolation";
            }
            else if (EaseType.EaseOutCubic == easeType)
            {
                type = "CubicOutInterpolation";
            }
            else if (EaseType.EaseInOutCubic == easeType)
            {
                type = "CubicInOutInterpolation";
            }
            else if (EaseType.EaseInExpo == easeType)
            {
                type = "ExponentialInInterpolation";
            }
            else if (EaseType.EaseOutExpo == easeType)
            {
                type = "ExponentialOutInterpolation";
            }
            else if (EaseType.EaseInOutExpo == easeType)
            {
                type = "ExponentialInOutInterpolation";
            }
            else if (EaseType.EaseInQuad == easeType)
            {
                type = "QuadraticInInterpolation";
            }
            else if (EaseType.EaseOutQuad == easeType)
            {
                type = "QuadraticOutInterpolation";
            }
            else if (EaseType.EaseInOutQuad == easeType)
            {
                type = "QuadraticInOutInterpolation";
            }
            else if (EaseType.EaseInQuart == easeType)
            {
                type = "QuarticInInterpolation";
            }
            else if (EaseType.EaseOutQuart == easeType)
            {
                type = "QuarticOutInterpolation";
            }
            else if (EaseType.EaseInOutQuart == easeType)
            {
                type = "QuarticInOutInterpolation";
            }
            else if (EaseType.EaseInQuint == easeType)
            {
                type = "QuinticInInterpolation";
            }
            else if (EaseType.EaseOutQuint == easeType)
            {
                type = "QuinticOutInterpolation";
            }
            else if (EaseType.EaseInOutQuint == easeType)
            {
                type = "QuinticInOutInterpolation";
            }
            else if (EaseType.EaseInSine == easeType)
            {
                type = "SinusoidalInInterpolation";
            }
            else if (EaseType.EaseOutSine == easeType)
            {
                type = "SinusoidalOutInterpolation";
            }
            else if (EaseType.EaseInOutSine == easeType)
            {
                type = "SinusoidalInOutInterpolation";
            }

            data.Set("type", "GamingIsLove.Makinom." + type);
            settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom." + type);

            data.Set("settings", settingsData);
            return data;
        }

        #endregion

        #region StringVariableOrigins dataObjects

        /// <summary>
        /// Upgrades the value and creates a new baseData with the given origins number.
        /// </summary>
        /// <returns>The string variable origin.</returns>
        /// <param name="value">Value.</param>
        /// <param name="variableOrigin">Variable origin.</param>
        private static DataObject UpgradeStringVariableOrigin(IBaseData value, int variableOrigin)
        {
            // The value is serialized twice to get two separate objects. The outer one is retyped
            // as the single StringVariableType.
            DataObject data = GetDataObject(value);
            data.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.StringValue_StringVariableType`1");

            // The second copy drops its type and receives the int origin. Nesting it under
            // "origin" keeps the variable key and other settings next to the origin. Example: a
            // global list value ends up with origin (int)VariableOriginType.GlobalList.
            DataObject originData = GetDataObject(value);
            originData.Remove<string>(DataSerializer.TYPE);
            originData.Set("origin", variableOrigin);

            data.Set("origin", originData);
            return data;
        }

        #endregion

        #region machine component dataObjects

        private static DataObject UpgradeMachineComponentSetup(MachineComponentSetup machineCompSetup)
        {
            // The component type enum picks which start-setting object is moved under
            // "startSettings". The runtime class of that object also gives the new "type" name. If
            // the enum has no branch, the data is returned unchanged.
            DataObject data = GetDataObject<MachineComponentSetup>(machineCompSetup);

            if (machineCompSetup.type == MachineComponentType.Animation)
            {
                // GetType() is called on the matching sub-setting, so this relies on the field for
                // the selected component type holding an object.
                UpgradeMachineStart(data, machineCompSetup.animation.GetType(), "animation");
            }
            else if (MachineComponentType.Application == machineCompSetup.type)
            {
                UpgradeMachineStart(data, machineCompSetup.application.GetType(), "application");
            }
            else if (MachineComponentType.Auto == machineCompSetup.type)
            {
                UpgradeMachineStart(data, machineCompSetup.auto.GetType(), "auto");
            }
            else if (MachineComponentType.Collision == machineCompSetup.type)
            {
                UpgradeMachineStart(data, machineCompSetup.collision.GetType(), "collision");
            }
            else if (MachineComponentType.Interaction == machineCompSetup.type)
            {
                UpgradeMachineStart(data, machineCompSetup.interaction.GetType(), "interaction");
            }
            else if (MachineComponentType.Render == machineCompSetup.type)
            {
                UpgradeMachineStart(data, machineCompSetup.render.GetType(), "render");
            }
            else if (MachineComponentType.Tagged == machineCompSetup.type)
            {
                UpgradeMachineStart(data, machineCompSetup.tagged.GetType(), "tagged");
            }
            else if (MachineComponentType.Tick == machineCompSetup.type)
            {
                UpgradeMachineStart(data, machineCompSetup.tick.GetType(), "tick");
            }
            else if (MachineComponentType.Trigger == machineCompSetup.type)
            {
                UpgradeMachineStart(data, machineCompSetup.trigger.GetType(), "trigger");
            }
            return data;
        }

        private static void UpgradeMachineStart(DataObject data, Type type, string name)
        {
            // Takes the nested start setting out of its old key and puts it under "startSettings".
            // The same object is then passed on, so the condition upgrade edits the moved data in
            // place.
            DataObject temp = data.GetFile(name);
            data.Remove<DataObject>(name);
            // The selector's "type" uses Type.ToString(), the full name including namespace. The
            // settings' DataSerializer.TYPE uses ReflectionTypeHandler.GetGenericTypeName. Both
            // get the "GamingIsLove." prefix.
            data.Set("type", "GamingIsLove." + type.ToString());
            temp.Set(DataSerializer.TYPE, "GamingIsLove." + ReflectionTypeHandler.GetGenericTypeName(type));
            data.Set("startSettings", temp);

            // Condition flags are spread over the start setting and "conditionSetting". Both are
            // passed so their conditions can be merged into one list.
            DataObject condition = data.GetFile("conditionSetting");
            UpgradeComponentConditions(temp, condition);
        }

        public static void UpgradeComponentConditions(DataObject startSetting, DataObject conditionSetting)
        {
            // Removes "variableCondition" from the condition setting before any flag is read. It
            // returns inside a variable condition only when "checkVariables" is true, and is
            // otherwise dropped.
            DataObject variableCondition = conditionSetting.GetFile("variableCondition");

            conditionSetting.Remove<DataObject>("variableCondition");

            // Conditions are added in a fixed order: orientation, then game states, then
            // variables. Each is a type/settings selector like the other upgraded types.
            List<DataObject> newConditions = new List<DataObject>();

            // A null start setting skips the orientation and game state conditions, so only the
            // variable condition can be produced.
            if (startSetting != null)
            {
                bool checkOrientation = false;
                startSetting.Get("checkOrientation", ref checkOrientation);
                // Orientation settings are copied one key at a time. Missing keys give plane 0 and
                // false for each side flag.
                if (checkOrientation)
                {
                    DataObject orientationData = new DataObject();
                    orientationData.Set("type", "GamingIsLove.Makinom.OrientationComponentCondition");
                    DataObject orientationDataSettings = new DataObject();
                    orientationDataSettings.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.OrientationComponentCondition");
                    int hPlane = 0;
                    startSetting.Get("horizontalPlane", ref hPlane);
                    orientationDataSettings.Set("horizontalPlane", hPlane);
                    bool valueBool = false;
                    startSetting.Get("useFront", ref valueBool);
                    orientationDataSettings.Set("useFront", valueBool);
                    valueBool = false;
                    startSetting.Get("useBack", ref valueBool);
                    orientationDataSettings.Set("useBack", valueBool);
                    valueBool = false;
                    startSetting.Get("useLeft", ref valueBool);
                    orientationDataSettings.Set("useLeft", valueBool);
                    valueBool = false;
                    startSetting.Get("useRight", ref valueBool);
                    orientationDataSettings.Set("useRight", valueBool);

                    orientationData.Set("settings", orientationDataSettings);
                    newConditions.Add(orientationData);
                }

                bool checkGameState = false;
                startSetting.Get("checkGameStates", ref checkGameState);
                if (checkGameState)
                {
                    // The game state list is moved out of the start setting into the new
                    // condition's settings.
                    DataObject gameStates = startSetting.GetFile("gameStates");
                    startSetting.Remove<DataObject>("gameStates");

                    DataObject orientationData = new DataObject();
                    orientationData.Set("type", "GamingIsLove.Makinom.GameStateComponentCondition");
                    DataObject orientationDataSettings = new DataObject();
                    orientationDataSettings.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.GameStateComponentCondition");
                    orientationDataSettings.Set("gameStates", gameStates);

                    orientationData.Set("settings", orientationDataSettings);
                    newConditions.Add(orientationData);
                }
            }
            bool checkVariables = false;
            conditionSetting.Get("checkVariables", ref checkVariables);
            if (checkVariables)
            {
                DataObject orientationData = new DataObject();
                orientationData.Set("type", "GamingIsLove.Makinom.VariableComponentCondition");
                DataObject orientationDataSettings = new DataObject();
                orientationDataSettings.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.VariableComponentCondition");
                orientationDataSettings.Set("variableCondition", variableCondition);

                orientationData.Set("settings", orientationDataSettings);
                newConditions.Add(orientationData);
            }

            // Always writes "condition", even with no flags set, in which case it is an empty
            // array.
            conditionSetting.Set("condition", newConditions.ToArray());
        }

        #endregion

        #region textcode, filecontent etc...dataObjects

        private static void UpgradeBaseLanguageData(DataObject data)
        {
            // Old language data is one array with an entry per language index. Entry 0 becomes the
            // default "data". Each later entry i+1 is paired with the language asset at index i+1
            // in a "language" array. Example: three entries give data = entry 0 and two language
            // items, for languages 1 and 2.
            DataObject newData = new DataObject();
            DataObject[] languageData = data.GetFileArray("languageInfo");
            data.RemoveArray<DataObject>("languageInfo");
            // An empty array still writes "languageContent", but with no "data" or "language"
            // keys.
            if (languageData.Length > 0)
            {
                newData.Set("data", languageData[0]);
                if (languageData.Length > 1)
                {
                    DataObject[] languagArray = new DataObject[languageData.Length - 1];
                    for (int i = 0; i < languagArray.Length; i++)
                    {
                        languagArray[i] = new DataObject();
                        languagArray[i].Set("language", UpgradeDataHandler.GetAssetSelection(DataType.Language, i + 1).GetData());
                        languagArray[i].Set("data", languageData[i + 1]);
                    }
                    newData.Set("language", languagArray);
                }
            }
            data.Set("languageContent", newData);
        }

        private static DataObject UpgradeLanguageContent(LanguageContent instance)
        {
            // Name, short name and description become text content objects and the icon becomes an
            // icon content object. Each keeps its key.
            DataObject data = GetDataObject(instance);
            StringToTextContent(data, "name", "name");
            StringToTextContent(data, "shortName", "shortName");
            StringToTextContent(data, "description", "description");
            IconToIconContent(data, "icon", "icon");
            return data;
        }

        private static void UpgradeLanguage(Language instance, DataObject data)
        {
            // Builds a separate content object from the language's own strings. Missing keys read
            // as empty strings. The object is then stored under "languageContent" -> "data", and
            // the original keys are left in place.
            DataObject newData = new DataObject();

            DataObject cData = new DataObject();

            string value = "";
            data.Get("name", ref value);
            cData.Set("name", value);
            value = "";
            data.Get("shortName", ref value);
            cData.Set("shortName", value);
            value = "";
            data.Get("description", ref value);
            cData.Set("description", value);

            // The icon comes from serializing instance.icon directly, not from the data object, so
            // cData has an icon entry for IconToIconContent to wrap.
            cData.Set("icon", GetDataObject(instance.icon));
            StringToTextContent(cData, "name", "name");
            StringToTextContent(cData, "shortName", "shortName");
            StringToTextContent(cData, "description", "description");
            IconToIconContent(cData, "icon", "icon");

            newData.Set("data", cData);
            data.Set("languageContent", newData);
        }

        private static void StringToTextContent(DataObject data, string oldName, string newName)
        {
            // Reads a single string, or an empty string if the key is missing. The string entry is
            // removed and a text content object built by UpgradeTextCodes is written in its place.
            // oldName and newName can be the same, and are in most callers.
            string value = "";
            data.Get(oldName, ref value);
            data.Remove<string>(oldName);

            DataObject texts = new DataObject();
            UpgradeTextCodes.SetUpgradedTextContent(texts, value);

            data.Set(newName, texts);
        }

        private static void StringArrayToTextContent(DataObject data, string oldName, string newName)
        {
            // Array version of StringToTextContent. Index 0 fills "data" and each later index i+1
            // goes into the "language" array with the language asset at index i+1. A null or empty
            // array still writes an empty object under newName.
            string[] value;
            data.Get(oldName, out value);
            data.RemoveArray<string>(oldName);
            DataObject texts = new DataObject();
            if (value != null && value.Length > 0)
            {
                DataObject data0 = new DataObject();
                UpgradeTextCodes.SetUpgradedTextContent(data0, value[0]);
                texts.Set("data", data0);
                if (value.Length > 1)
                {
                    DataObject[] textsArray = new DataObject[value.Length - 1];
                    for (int i = 0; i < textsArray.Length; i++)
                    {
                        textsArray[i] = new DataObject();
                        textsArray[i].Set("language", UpgradeDataHandler.GetAssetSelection(DataType.Language, i + 1).GetData());
                        data0 = new DataObject();
                        UpgradeTextCodes.SetUpgradedTextContent(data0, value[i + 1]);
                        textsArray[i].Set("data", data0);
                    }
                    texts.Set("language", textsArray);
                }
            }
            data.Set(newName, texts);
        }

        private static void StringArrayToContent(DataObject data, string oldName, string newName)
        {
            string[] value;
            data.Get(oldName, out value);
            data.RemoveArray<string>(oldName);

            // Same per-language split as StringArrayToTextContent, with two more levels of
            // wrapping: each text sits under "text" in its data object, and the whole result sits
            // under "mainContent". That is the shape used for titles, messages and other dialogue
            // contents.
            DataObject texts = new DataObject();
            DataObject mainContent = new DataObject();
            if (value != null && value.Length > 0)
            {
                DataObject dataObject = new DataObject();
                DataObject data0 = new DataObject();
                UpgradeTextCodes.SetUpgradedTextContent(data0, value[0]);
                dataObject.Set("text", data0);
                mainContent.Set("data", dataObject);
                if (value.Length > 1)
                {
                    DataObject[] textsArray = new DataObject[value.Length - 1];
                    for (int i = 0; i < textsArray.Length; i++)
                    {
                        textsArray[i] = new DataObject();
                        textsArray[i].Set("language", UpgradeDataHandler.GetAssetSelection(DataType.Language, i + 1).GetData());
                        dataObject = new DataObject();
                        data0 = new DataObject();
                        UpgradeTextCodes.SetUpgradedTextContent(data0, value[i + 1]);
                        dataObject.Set("text", data0);
                        textsArray[i].Set("data", dataObject);
                    }
                    mainContent.Set("language", textsArray);
                }
            }
            texts.Set("mainContent", mainContent);
            data.Set(newName, texts);
        }

        private static void IconToIconContent(DataObject data, string oldName, string newName)
        {
            // Wraps an old image object as {"image": {"texture": old}} under newName. The old key
            // is removed first, so the same name can be reused.
            DataObject image = data.GetFile(oldName);
            data.Remove<DataObject>(oldName);
            DataObject content = new DataObject();
            DataObject icon = new DataObject();
            icon.Set("texture", image);
            content.Set("image", icon);
            data.Set(newName, content);
        }

        private static void ImageToImageContent(DataObject data, string oldName, string newName)
        {
            // Lighter wrap than IconToIconContent: the old image becomes {"texture": old}, with no
            // "image" level.
            DataObject image = data.GetFile(oldName);
            data.Remove<DataObject>(oldName);
            DataObject newImage = new DataObject();
            newImage.Set("texture", image);
            data.Set(newName, newImage);
        }

        private static DataObject UpgradePortrait(Portrait portrait)
        {
            // Only the portrait's "image" key is reshaped. Every other field is kept as
            // GetDataObject wrote it.
            DataObject data = GetDataObject(portrait);
            ImageToImageContent(data, "image", "image");
            return data;
        }

        private static DataObject UpgradeCustomTextCode(CustomTextCode textCode)
        {
            // The text code's per-language "value" strings become a localized text content under
            // the same key.
            DataObject data = GetDataObject(textCode);
            StringArrayToTextContent(data, "value", "value");
            return data;
        }

        private static DataObject UpgradeSceneObjectTextCode(SceneObjectTextCode textCode)
        {
            DataObject data = GetDataObject(textCode);
            StringArrayToTextContent(data, "value", "value");
            return data;
        }

        #endregion

        #region GUILayoutSetting

        private static void UpgradeGUILayoutSetting(DataObject data)
        {
			// Runs after GetDataObject has already passed "type" through GetType(string). The
			// suffix checks below still match because that step only changes the prefix.
			DataObject settings = data.GetFile("settings");

			string type = "";
			data.Get("type", ref type);
			data.Remove<string>("type");

            // The settings' old DataSerializer.TYPE is dropped, and the mapped name is written
            // back with the same value as "type".
            settings.Remove<string>(DataSerializer.TYPE);

            // Each GUI*LayoutSettings class maps to its UI* counterpart. Matching by suffix works
            // with both the old and the already-prefixed name.
            if (type.EndsWith("GUICircleLayoutSettings"))
            {
                type = "UICircleLayoutSettings";
            }
            else if (type.EndsWith("GUIColumnLayoutSettings"))
            {
                type = "UIColumnLayoutSettings";
            }
            else if (type.EndsWith("GUIGridLayoutSettings"))
            {
                type = "UIGridLayoutSettings";
            }
            else if (type.EndsWith("GUIListLayoutSettings"))
            {
                type = "UIListLayoutSettings";
            }
            else if (type.EndsWith("GUIOffsetLayoutSettings"))
            {
                type = "UIOffsetLayoutSettings";
            }
            else if (type.EndsWith("GUIRowLayoutSettings"))
            {
                type = "UIRowLayoutSettings";
            }

            data.Set("type", "GamingIsLove.Makinom.UI." + type);
            settings.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.UI." + type);

		}
        #endregion

        #region contenLayout, contentButton

        private static DataObject UpgradeContentLayout(ContentLayout layout)
        {
            DataObject data = GetDataObject(layout);
            // Only custom layouts carry their own text. It moves from "text" to a localized
            // "customContent"; other layout types are returned unchanged.
            if (ContentLayoutType.Custom == layout.type)
            {
                StringArrayToTextContent(data, "text", "customContent");
            }
            return data;
        }

        private static DataObject UpgradeContentButton(ContentButton button)
        {
            DataObject data = GetDataObject(button);
            DataObject content = new DataObject();
            DataObject mainContent = new DataObject();
            // The old button stores one object per language under "button". Each is reshaped in
            // place: name to text, icon to image. They are then gathered into "content" ->
            // "mainContent" with the usual data/language split.
            DataObject[] textArray = data.GetFileArray("button");
            data.RemoveArray<DataObject>("button");
            // Holds one description per language at the same index as the button entry. Entries
            // with no "description" key stay null.
            string[] descriptionArray = new string[textArray.Length];
            bool addDescription = false;

            if (textArray.Length > 0)
            {
                StringToTextContent(textArray[0], "name", "text");
                ImageToImageContent(textArray[0], "icon", "image");
                // The description is read but stays on the entry. It is also gathered here, so a
                // separate description content can be built below.
                textArray[0].Get("description", ref descriptionArray[0]);
                if (!string.IsNullOrEmpty(descriptionArray[0]))
                {
                    addDescription = true;
                }
                mainContent.Set("data", textArray[0]);
                if (textArray.Length > 1)
                {
                    DataObject[] textsArray = new DataObject[textArray.Length - 1];
                    for (int i = 0; i < textsArray.Length; i++)
                    {
                        textsArray[i] = new DataObject();
                        textsArray[i].Set("language", UpgradeDataHandler.GetAssetSelection(DataType.Language, i + 1).GetData());
                        StringToTextContent(textArray[i + 1], "name", "text");
                        ImageToImageContent(textArray[i + 1], "icon", "image");
                        textArray[i + 1].Get("description", ref descriptionArray[i + 1]);
                        if (!string.IsNullOrEmpty(descriptionArray[i + 1]))
                        {
                            addDescription = true;
                        }
                        textsArray[i].Set("data", textArray[i + 1]);
                    }
                    mainContent.Set("language", textsArray);
                }
            }
            content.Set("mainContent", mainContent);
            data.Set("content", content);

            // A description content is built only when at least one language has a non-empty
            // description. It then includes every language's entry, empty ones too, so indexes
            // stay aligned.
            if (addDescription)
            {
                data.Set("addDescription", true);

                DataObject description = new DataObject();
                if (descriptionArray.Length > 0)
                {
                    DataObject dataObject = new DataObject();
                    DataObject data0 = new DataObject();
                    UpgradeTextCodes.SetUpgradedTextContent(data0, descriptionArray[0]);
                    dataObject.Set("text", data0);
                    description.Set("data", dataObject);
                    if (descriptionArray.Length > 1)
                    {
                        DataObject[] textsArray = new DataObject[descriptionArray.Length - 1];
                        for (int i = 0; i < textsArray.Length; i++)
                        {
                            textsArray[i] = new DataObject();
                            textsArray[i].Set("language", UpgradeDataHandler.GetAssetSelection(DataType.Language, i + 1).GetData());
                            dataObject = new DataObject();
                            data0 = new DataObject();
                            UpgradeTextCodes.SetUpgradedTextContent(data0, descriptionArray[i + 1]);
                            dataObject.Set("text", data0);
                            textsArray[i].Set("data", dataObject);
                        }
                        description.Set("language", textsArray);
                    }
                }
                data.Set("description", description);
            }
            return data;
        }

        #endregion

        #region ChoiceOption

        private static DataObject UpgradeChoiceOption(ChoiceOption button)
        {
            DataObject data = GetDataObject(button);
            DataObject content = new DataObject();
            DataObject mainContent = new DataObject();
            // The old choice stores one object per language under "content". The per-language
            // steps match UpgradeContentButton. In addition, each entry's optional info text and
            // title, with its icon, are gathered for extra content blocks.
            DataObject[] textArray = data.GetFileArray("content");
            data.RemoveArray<DataObject>("content");

            // The three arrays share the language index of textArray. Entries whose addInfo or
            // addTitle flag is false stay null.
            string[] descriptionArray = new string[textArray.Length];
            bool addDescription = false;

            string[] titleArray = new string[textArray.Length];
            bool addTitle = false;

            DataObject[] titleIconArray = new DataObject[textArray.Length];

            if (textArray.Length > 0)
            {
                StringToTextContent(textArray[0], "name", "text");
                ImageToImageContent(textArray[0], "icon", "image");
                // "addInfo" and "addTitle" are read per language. If any language sets one, the
                // matching extra block is built for all languages.
                bool value = false;
                textArray[0].Get("addInfo", ref value);
                if (value)
                {
                    addDescription = true;
                    textArray[0].Get("infoText", ref descriptionArray[0]);
                }
                value = false;
                textArray[0].Get("addTitle", ref value);
                if (value)
                {
                    addTitle = true;
                    textArray[0].Get("titleText", ref titleArray[0]);
                    titleIconArray[0] = textArray[0].GetFile("titleIcon");
                }

                mainContent.Set("data", textArray[0]);
                if (textArray.Length > 1)
                {
                    DataObject[] textsArray = new DataObject[textArray.Length - 1];
                    for (int i = 0; i < textsArray.Length; i++)
                    {
                        textsArray[i] = new DataObject();
                        textsArray[i].Set("language", UpgradeDataHandler.GetAssetSelection(DataType.Language, i + 1).GetData());
                        StringToTextContent(textArray[i + 1], "name", "text");
                        ImageToImageContent(textArray[i + 1], "icon", "image");
                        value = false;
                        textArray[i + 1].Get("addInfo", ref value);
                        if (value)
                        {
                            addDescription = true;
                            textArray[i + 1].Get("infoText", ref descriptionArray[i + 1]);
                        }
                        value = false;
                        textArray[i + 1].Get("addTitle", ref value);
                        if (value)
                        {
                            addTitle = true;
                            textArray[i + 1].Get("titleText", ref titleArray[i + 1]);
                            titleIconArray[i + 1] = textArray[i + 1].GetFile("titleIcon");
                        }
                        textsArray[i].Set("data", textArray[i + 1]);
                    }
                    mainContent.Set("language", textsArray);
                }
            }
            content.Set("mainContent", mainContent);
            List<DataObject> additionalContent = new List<DataObject>();

            // Info text becomes an additional content with contentID "info", holding the same
            // data/language split with each text under "text".
            if (addDescription)
            {
                DataObject info = new DataObject();
                info.Set("contentID", "info");


                DataObject infoContent = new DataObject();
                if (descriptionArray.Length > 0)
                {
                    DataObject dataObject = new DataObject();
                    DataObject data0 = new DataObject();
                    UpgradeTextCodes.SetUpgradedTextContent(data0, descriptionArray[0]);
                    dataObject.Set("text", data0);
                    infoContent.Set("data", dataObject);
                    if (descriptionArray.Length > 1)
                    {
                        DataObject[] textsArray = new DataObject[descriptionArray.Length - 1];
                        for (int i = 0; i < textsArray.Length; i++)
                        {
                            textsArray[i] = new DataObject();
                            textsArray[i].Set("language", UpgradeDataHandler.GetAssetSelection(DataType.Language, i + 1).GetData());
                            dataObject = new DataObject();
                            data0 = new DataObject();
                            UpgradeTextCodes.SetUpgradedTextContent(data0, descriptionArray[i + 1]);
                            dataObject.Set("text", data0);
                            textsArray[i].Set("data", dataObject);
                        }
                        infoContent.Set("language", textsArray);
                    }
                }
                info.Set("content", infoContent);
                additionalContent.Add(info);

            }
            // Title text becomes an additional content with contentID "title". Each language entry
            // also gets an "image" whose texture is that language's title icon, or null where none
            // was gathered.
            if (addTitle)
            {
                DataObject title = new DataObject();
                title.Set("contentID", "title");

                DataObject titleContent = new DataObject();
                if (titleArray.Length > 0)
                {
                    DataObject dataObject = new DataObject();
                    DataObject data0 = new DataObject();
                    UpgradeTextCodes.SetUpgradedTextContent(data0, titleArray[0]);
                    dataObject.Set("text", data0);
                    DataObject icon = new DataObject();
                    icon.Set("texture", titleIconArray[0]);
                    dataObject.Set("image", icon);
                    titleContent.Set("data", dataObject);
                    if (titleArray.Length > 1)
                    {
                        DataObject[] textsArray = new DataObject[titleArray.Length - 1];
                        for (int i = 0; i < textsArray.Length; i++)
                        {
                            textsArray[i] = new DataObject();
                            textsArray[i].Set("language", UpgradeDataHandler.GetAssetSelection(DataType.Language, i + 1).GetData());
                            dataObject = new DataObject();
                            data0 = new DataObject();
                            UpgradeTextCodes.SetUpgradedTextContent(data0, titleArray[i + 1]);
                            dataObject.Set("text", data0);
                            icon = new DataObject();
                            icon.Set("texture", titleIconArray[i + 1]);
                            dataObject.Set("image", icon);
                            textsArray[i].Set("data", dataObject);
                        }
                        titleContent.Set("language", textsArray);
                    }
                }
                title.Set("content", titleContent);
                additionalContent.Add(title);
            }

            // "additionalContent" is only written when there is at least one block, with info
            // first and then title.
            if (additionalContent.Count > 0)
            {
                content.Set("additionalContent", additionalContent.ToArray());
            }

            // The finished content is wrapped once more under "content". It replaces the raw
            // per-language array that was removed above.
            DataObject opContent = new DataObject();
            opContent.Set("content", content);
            data.Set("content", opContent);
            return data;
        }


        private static void TextImageContentArrayToTextDescriptionIconContent(DataObject data, string oldName, string newName)
        {
            // Converts an array of per-language name/icon objects into a data/language content
            // under newName. In each entry, name becomes text content and icon becomes icon
            // content. Entry i+1 is paired with the language asset at index i+1.
            DataObject tdiContent = new DataObject();
            DataObject[] tdiArray = data.GetFileArray(oldName);
            data.RemoveArray<DataObject>(oldName);

            if (tdiArray.Length > 0)
            {
                StringToTextContent(tdiArray[0], "name", "name");
                IconToIconContent(tdiArray[0], "icon", "icon");
                tdiContent.Set("data", tdiArray[0]);
                if (tdiArray.Length > 1)
                {
                    DataObject[] textsArray = new DataObject[tdiArray.Length - 1];
                    for (int i = 0; i < textsArray.Length; i++)
                    {
                        textsArray[i] = new DataObject();
                        textsArray[i].Set("language", UpgradeDataHandler.GetAssetSelection(DataType.Language, i + 1).GetData());
                        StringToTextContent(tdiArray[i + 1], "name", "name");
                        IconToIconContent(tdiArray[i + 1], "icon", "icon");
                        textsArray[i].Set("data", tdiArray[i + 1]);
                    }
                    tdiContent.Set("language", textsArray);
                }
            }
            data.Set(newName, tdiContent);
        }

        private static void UpdateIDToAssetName(DataObject data, string oldName, string newName)
        {
            // Copies the nested object to the new key first, then removes the old key.
            data.Set(newName, data.GetFile(oldName));
            data.Remove<DataObject>(oldName);
        }

        #endregion

        #region AutoSaveSlotChoice, LanguageChoice, DialogueChoice

        private static DataObject UpgradeAutoSaveSlotChoice(AutoSaveSlotChoice dialogue)
        {
            // Shared dialogue steps: the box reference moves from "guiBox" to "uiBox", and the
            // message becomes a "mainContent" content. The title is only converted when useTitle
            // is set on the instance; otherwise its old array stays as serialized.
            DataObject data = GetDataObject(dialogue);
            UpdateIDToAssetName(data, "guiBox", "uiBox");
            if (dialogue.useTitle)
            {
                StringArrayToContent(data, "title", "title");
            }
            StringArrayToContent(data, "message", "message");
            return data;
        }

        private static DataObject UpgradeLanguageChoice(LanguageChoice dialogue)
        {
            DataObject data = GetDataObject(dialogue);
            UpdateIDToAssetName(data, "guiBox", "uiBox");
            if (dialogue.useTitle)
            {
                StringArrayToContent(data, "title", "title");
            }
            StringArrayToContent(data, "message", "message");
            // The language choice also moves its content layout one level down, under
            // "mainContentLayout".
            DataObject contentLayout = data.GetFile("contentLayout");
            data.Remove<DataObject>("contentLayout");
            DataObject contentLayout2 = new DataObject();
            contentLayout2.Set("mainContentLayout", contentLayout);
            data.Set("contentLayout", contentLayout2);
            return data;
        }

        private static DataObject UpgradeDialogueChoice(DialogueChoice dialogue)
        {
            // Same dialogue steps as the auto save slot choice.
            DataObject data = GetDataObject(dialogue);
            UpdateIDToAssetName(data, "guiBox", "uiBox");
            if (dialogue.useTitle)
            {
                StringArrayToContent(data, "title", "title");
            }
            StringArrayToContent(data, "message", "message");
            return data;
        }

        private static DataObject UpgradeHeaderTexts(Makinom.UI.HeaderTexts texts)
        {
            // Header contents are converted only when the instance's useHeaders flag is set.
            DataObject data = GetDataObject(texts);
            if (texts.useHeaders)
            {
                StringArrayToContent(data, "content", "content");
            }
            return data;
        }

        private static DataObject UpgradeGameOptionChoice(GameOptionChoice dialogue)
        {
            // Same dialogue steps as the other choices.
            DataObject data = GetDataObject(dialogue);
            UpdateIDToAssetName(data, "guiBox", "uiBox");
            if (dialogue.useTitle)
            {
                StringArrayToContent(data, "title", "title");
            }
            StringArrayToContent(data, "message", "message");
            return data;
        }

        private static DataObject UpgradeGameOption(GameOption option)
        {
            // The option's per-language "name" strings become a "content" object. The "name" key
            // is removed.
            DataObject data = GetDataObject(option);
            StringArrayToContent(data, "name", "content");
            return data;
        }

        #endregion

        #region SchematicActors

        private static DataObject UpgradeSchematicActor(SchematicActor actor)
        {
            // Each ActorType becomes a selector with a fixed class name in "type" and in the
            // settings' DataSerializer.TYPE. Only the game object and selected data kinds move
            // extra keys into settings.
            DataObject data = GetDataObject(actor);
            DataObject settingsData = new DataObject();

            if (actor.type == ActorType.MachineObject)
            {
                data.Set("type", "GamingIsLove.Makinom.Schematics.MachineObjectActorType");
                settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Schematics.MachineObjectActorType");
            }
            else if (ActorType.StartingObject == actor.type)
            {
                data.Set("type", "GamingIsLove.Makinom.Schematics.StartingObjectActorType");
                settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Schematics.StartingObjectActorType");
            }
            else if (ActorType.Player == actor.type)
            {
                data.Set("type", "GamingIsLove.Makinom.Schematics.PlayerActorType");
                settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Schematics.PlayerActorType");
            }
            else if (ActorType.GameObject == actor.type)
            {
                // The old game object actor covers two new types. A true "isFindObject" picks the
                // find-object type and moves the "findObject" data into its settings; false or
                // missing gives the plain game object type.
                bool findObject = false;
                data.Get("isFindObject", ref findObject);
                data.Remove<bool>("isFindObject");

                if (findObject)
                {
                    data.Set("type", "GamingIsLove.Makinom.Schematics.FindObjectActorType");
                    settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Schematics.FindObjectActorType");
                    DataObject findO = data.GetFile("findObject");
                    data.Remove<DataObject>("findObject");
                    settingsData.Set("findObject", findO);
                }
                else
                {
                    data.Set("type", "GamingIsLove.Makinom.Schematics.GameObjectActorType");
                    settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Schematics.GameObjectActorType");
                }
            }
            else if (ActorType.SelectedData == actor.type)
            {
                data.Set("type", "GamingIsLove.Makinom.Schematics.SelectedDataActorType");
                settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Schematics.SelectedDataActorType");

                // "selectedOnlyGameObjects" is renamed "onlyGameObjects" inside the settings, and
                // "selectedData" moves there as well.
                bool onlyGameObjects = false;
                data.Get("selectedOnlyGameObjects", ref onlyGameObjects);
                data.Remove<bool>("selectedOnlyGameObjects");

                settingsData.Set("onlyGameObjects", onlyGameObjects);

                DataObject selectedD = data.GetFile("selectedData");
                data.Remove<DataObject>("selectedData");
                settingsData.Set("selectedData", selectedD);
                data.Set("settings", settingsData);
            }

            // Written for every actor type. An ActorType with no branch gets a settings object
            // with no type entry, and "type" keeps the value GetDataObject wrote.
            data.Set("settings", settingsData);

            // The actor name is only converted when setName is true.
            if (actor.setName)
            {
                StringArrayToTextContent(data, "actorName", "actorName");
            }
            return data;
        }

        #endregion

        #region GameStates

        private static void UpgradeGameStateData(DataObject data, GameState state)
        {
            // The old int arrays of change types are removed. They are replaced by arrays of
            // selector objects built from the live instance's enum arrays, not from the serialized
            // ints.
            data.RemoveArray<int>("autoActivate");
            data.Set("autoActivate", UpgradeGameStateChangeType(state.autoActivate));
            data.RemoveArray<int>("autoInactivate");
            data.Set("autoInactivate", UpgradeGameStateChangeType(state.autoInactivate));
        }

        private static DataObject UpgradeMoveComponentSettings(MoveComponentSettings componentSetting)
        {
            // Starts from an empty DataObject, not GetDataObject. The result holds only
            // "lockAxis", "type" and "settings", plus "rigidbodyType" for the two rigidbody kinds.
            DataObject data = new DataObject();
            data.Set("lockAxis", GetDataObject(componentSetting.lockAxis));

            DataObject settingsData = new DataObject();

            // Each move type picks a class name for "type" and the settings' DataSerializer.TYPE.
            // A value with no branch leaves both unset, and "settings" is then empty.
            if (componentSetting.type == MoveComponentType.Auto)
            {
                data.Set("type", "GamingIsLove.Makinom.AutoMoveComponentType");
                settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.AutoMoveComponentType");

            }
            else if (MoveComponentType.Transform == componentSetting.type)
            {
                data.Set("type", "GamingIsLove.Makinom.TransformMoveComponentType");
                settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.TransformMoveComponentType");
            }
            else if (MoveComponentType.CharacterController == componentSetting.type)
            {
                data.Set("type", "GamingIsLove.Makinom.CharacterControllerMoveComponentType");
                settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.CharacterControllerMoveComponentType");
            }
            else if (MoveComponentType.Rigidbody == componentSetting.type)
            {
                data.Set("type", "GamingIsLove.Makinom.RigidbodyMoveComponentType");
                settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.RigidbodyMoveComponentType");
                settingsData.Set("rigidbodyType", componentSetting.rigidbodyType);
            }
            else if (MoveComponentType.Rigidbody2D == componentSetting.type)
            {
                data.Set("type", "GamingIsLove.Makinom.Rigidbody2DMoveComponentType");
                settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.Rigidbody2DMoveComponentType");
                settingsData.Set("rigidbodyType", componentSetting.rigidbodyType);
            }
            else if (MoveComponentType.NavMeshAgent == componentSetting.type)
            {
                data.Set("type", "GamingIsLove.Makinom.NavMeshAgentMoveComponentType");
                settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.NavMeshAgentMoveComponentType");
            }
            data.Set("settings", settingsData);

            return data;
        }

        private static DataObject UpgradeRotationComponentSettings(RotationComponentSettings componentSetting)
        {
            // Same layout as the move settings. Only the transform kind carries "transformType"
            // and "transformLocal", and only the rigidbody kind carries "rigidbodyType".
            DataObject data = new DataObject();
            data.Set("lockAxis", GetDataObject(componentSetting.lockAxis));

            DataObject settingsData = new DataObject();

            if (componentSetting.type == RotationComponentType.Auto)
            {
                data.Set("type", "GamingIsLove.Makinom.AutoRotateComponentType");
                settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.AutoRotateComponentType");
            }
            else if (RotationComponentType.Transform == componentSetting.type)
            {
                data.Set("type", "GamingIsLove.Makinom.TransformRotateComponentType");
                settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.TransformRotateComponentType");
                settingsData.Set("transformType", componentSetting.transformType);
                settingsData.Set("transformLocal", componentSetting.transformLocal);
            }
            else if (RotationComponentType.Rigidbody == componentSetting.type)
            {
                data.Set("type", "GamingIsLove.Makinom.RigidbodyRotateComponentType");
                settingsData.Set(DataSerializer.TYPE, "GamingIsLove.Makinom.RigidbodyRotateComponentType");
                settingsData.Set("rigidbodyType", componentSetting.rigidbodyType);
            }
            data.Set("settings", settingsData);

            return data;
        }

        private static DataObject[] UpgradeGameStateChangeType(GameStateChangeType[] changeType)
        {
            // Builds one selector per change type at the same index. A value with no branch gets
            // an empty type string in both "type" and the settings.
            DataObject[] newChangeTypes = new DataObject[changeType.Length];
            for (int i = 0; i < changeType.Length; i++)
            {
                newChangeTypes[i] = new DataObject();
                string type = "";

                if (changeType[i] == GameStateChangeType.StartGame)
                {
                    type = "GamingIsLove.Makinom.StartGameGameStateChangeType";
                }
                else if (GameStateChangeType.StopGame == changeType[i])
                {
                    type = "GamingIsLove.Makinom.StopGameGameStateChangeType";
                }
                else if (GameStateChangeType.Pause == changeType[i])
                {
                    type = "GamingIsLove.Makinom.PauseGameStateChangeType";
                }
                else if (GameStateChangeType.Unpause == changeType[i])
                {
                    type = "GamingIsLove.Makinom.UnpauseGameStateChangeType";
                }
                else if (GameStateChangeType.StartSceneChange == changeType[i])
                {
                    type = "GamingIsLove.Makinom.StartSceneChangeGameStateChangeType";
                }
                else if (GameStateChangeType.EndSceneChange == changeType[i])
                {
                    type = "GamingIsLove.Makinom.EndSceneChangeGameStateChangeType";
                }
                else if (GameStateChangeType.StartBlockingMachine == changeType[i])
                {
                    type = "GamingIsLove.Makinom.StartBlockingMachineGameStateChangeType";
                }
                else if (GameStateChangeType.EndBlockingMachine == changeType[i])
                {
                    type = "GamingIsLove.Makinom.EndBlockingMachineGameStateChangeType";
                }
                else if (GameStateChangeType.BlockPlayerControl == changeType[i])
                {
                    type = "GamingIsLove.Makinom.BlockPlayerControlGameStateChangeType";
                }
                else if (GameStateChangeType.UnblockPlayerControl == changeType[i])
                {
                    type = "GamingIsLove.Makinom.UnblockPlayerControlGameStateChangeType";
                }
                else if (GameStateChangeType.BlockCameraControl == changeType[i])
                {
                    type = "GamingIsLove.Makinom.BlockCameraControlGameStateChangeType";
                }
                else if (GameStateChangeType.UnblockCameraControl == changeType[i])
                {
                    type = "GamingIsLove.Makinom.UnblockCameraControlGameStateChangeType";
                }
                DataObject gData = new DataObject();
                gData.Set(DataSerializer.TYPE, type);
                newChangeTypes[i].Set("type", type);
                newChangeTypes[i].Set("settings", gData);
            }
            return newChangeTypes;
        }

        #endregion

        #region saveGameMenus
        public static DataObject UpgradeSaveGameMenuSettings(SaveGameMenuSettings settings)
        {
            // Entry point for the save game menu settings. The whole object is serialized once,
            // and nested parts are then reshaped in place through GetFile, which relies on the
            // DataObject returned being the one stored.
            DataObject data = UpgradeDataSerializer.GetDataObject(settings);
            // The file and empty-slot info arrays become data/language contents under new keys.
            // The auto file name and auto save message become text content and dialogue content.
            TextImageContentArrayToTextDescriptionIconContent(data, "fileInfo", "fileContent");
            TextImageContentArrayToTextDescriptionIconContent(data, "emptyInfo", "emptyFileContent");
            StringArrayToTextContent(data, "autoFileName", "autoFileName");
            StringArrayToContent(data, "autoSaveMessage", "autoSaveMessage");

            // Flags are read from the live settings object, not from the serialized data, to
            // decide which optional save menu parts to convert.
            DataObject saveMenu = data.GetFile("saveMenu");
            UpdateIDToAssetName(saveMenu, "guiBox", "uiBox");

            if (settings.saveMenu.useTitle)
            {
                StringArrayToContent(saveMenu, "title", "title");
            }
            StringArrayToContent(saveMenu, "message", "message");
            // Question dialog parts are only touched when useQuestion is set. Their box moves from
            // "qGuiBox" to "questionUIBox".
            if (settings.saveMenu.useQuestion)
            {
                UpdateIDToAssetName(saveMenu, "qGuiBox", "questionUIBox");

                if (settings.saveMenu.useQTitle)
                {
                    StringArrayToContent(saveMenu, "qTitle", "qTitle");
                }
                StringArrayToContent(saveMenu, "qMessage", "qMessage");
                // With useChoice, the yes and no buttons are copied into a new "choiceSettings"
                // object, which also gets useChoice set to true. The original button keys stay on
                // the menu.
                if (settings.saveMenu.useChoice)
                {
                    DataObject choice = new DataObject();
                    choice.Set("useChoice", true);
                    choice.Set("yesButton", saveMenu.GetFile("yesButton"));
                    choice.Set("noButton", saveMenu.GetFile("noButton"));
                    saveMenu.Set("choiceSettings", choice);
                }
            }
            // The info dialog's box moves from "iGuiBox" to "infoUIBox", and its texts are
            // converted as for the other dialogs.
            if (settings.saveMenu.useInfo)
            {
                UpdateIDToAssetName(saveMenu, "iGuiBox", "infoUIBox");
                if (settings.saveMenu.useITitle)
                {
                    StringArrayToContent(saveMenu, "iTitle", "iTitle");
                }
                StringArrayToContent(saveMenu, "iMessage", "iMessage");
            }

            // The load menu gets the same steps as the save menu, each driven by the load menu's
            // own flags.
            DataObject loadMenu = data.GetFile("loadMenu");
            UpdateIDToAssetName(loadMenu, "guiBox", "uiBox");

            if (settings.loadMenu.useTitle)
            {
                StringArrayToContent(loadMenu, "title", "title");
            }
            StringArrayToContent(loadMenu, "message", "message");
            if (settings.loadMenu.useQuestion)
            {
                UpdateIDToAssetName(loadMenu, "qGuiBox", "questionUIBox");
                if (settings.loadMenu.useQTitle)
                {
                    StringArrayToContent(loadMenu, "qTitle", "qTitle");
                }
                StringArrayToContent(loadMenu, "qMessage", "qMessage");
                if (settings.loadMenu.useChoice)
                {
                    DataObject choice = new DataObject();
                    choice.Set("useChoice", true);
                    choice.Set("yesButton", loadMenu.GetFile("yesButton"));
                    choice.Set("noButton", loadMenu.GetFile("noButton"));
                    loadMenu.Set("choiceSettings", choice);
                }
            }
            if (settings.loadMenu.useInfo)
            {
                UpdateIDToAssetName(loadMenu, "iGuiBox", "infoUIBox");
                if (settings.loadMenu.useITitle)
                {
                    StringArrayToContent(loadMenu, "iTitle", "iTitle");
                }
                StringArrayToContent(loadMenu, "iMessage", "iMessage");
            }
            // The delete question is two levels down, under "deleteFile" -> "question". It is only
            // converted when useQuestion is set.
            if (settings.deleteFile.useQuestion)
            {
                DataObject deleteMenu = data.GetFile("deleteFile").GetFile("question");
                UpdateIDToAssetName(deleteMenu, "guiBox", "uiBox");
                if (settings.deleteFile.question.useTitle)
                {
                    StringArrayToContent(deleteMenu, "title", "title");
                }
                StringArrayToContent(deleteMenu, "message", "message");
            }
            // The save point dialog is only converted when showSPChoice is true.
            if (settings.showSPChoice)
            {
                DataObject spMenu = data.GetFile("savePoint");
                UpdateIDToAssetName(spMenu, "guiBox", "uiBox");
                if (settings.savePoint.useTitle)
                {
                    StringArrayToContent(spMenu, "title", "title");
                }
                StringArrayToContent(spMenu, "message", "message");
            }
            return data;
        }

        #endregion

        //Changes all base types with new namespaces
        public static string GetType(string type)
        {
            // Maps an old class name to its new full name. Bool, float, string and Vector3 value
            // types from the plain, formula and schematic namespaces all merge into one
            // GamingIsLove.Makinom.*Value_ family. The "`1" suffix is the .NET notation for a
            // generic type with one type parameter. Example:
            // "Makinom.Formulas.FormulaFloat_Random" becomes
            // "GamingIsLove.Makinom.FloatValue_Random`1".
            if (type.StartsWith("Makinom.BoolValue_"))
            {
                type = "GamingIsLove." + type + "`1";
            }
            else if (type.StartsWith("Makinom.Formulas.FormulaBool_"))
            {
                type = type.Replace("Makinom.Formulas.FormulaBool_", "GamingIsLove.Makinom.BoolValue_") + "`1";
            }
            else if (type.StartsWith("Makinom.Schematics.SchematicBool_"))
            {
                type = type.Replace("Makinom.Schematics.SchematicBool_", "GamingIsLove.Makinom.BoolValue_") + "`1";
            }

            else if (type.StartsWith("Makinom.FloatValue_"))
            {
                type = "GamingIsLove." + type + "`1";
            }
            else if (type.StartsWith("Makinom.Formulas.FormulaFloat_"))
            {
                type = type.Replace("Makinom.Formulas.FormulaFloat_", "GamingIsLove.Makinom.FloatValue_") + "`1";
            }
            else if (type.StartsWith("Makinom.Schematics.SchematicFloat_"))
            {
                type = type.Replace("Makinom.Schematics.SchematicFloat_", "GamingIsLove.Makinom.FloatValue_") + "`1";
            }

            else if (type.StartsWith("Makinom.StringValue_"))
            {
                // Every string value that reads a variable or variable list maps to the one
                // StringVariableType. This matches UpgradeStringVariableOrigin, which keeps the
                // old origin as a number.
                if (type.EndsWith("VariableType") || type.EndsWith("VariableListType"))
                {
                    type = "GamingIsLove.Makinom.StringValue_StringVariableType`1";
                }
                else
                {
                    type = "GamingIsLove." + type + "`1";
                }
            }
            else if (type.StartsWith("Makinom.Formulas.FormulaString_"))
            {
                if (type.EndsWith("VariableType") || type.EndsWith("VariableListType"))
                {
                    type = "GamingIsLove.Makinom.StringValue_StringVariableType`1";
                }
                else
                {
                    type = type.Replace("Makinom.Formulas.FormulaString_", "GamingIsLove.Makinom.StringValue_") + "`1";
                }
            }
            else if (type.StartsWith("Makinom.Schematics.SchematicString_"))
            {
                if (type.EndsWith("VariableType") || type.EndsWith("VariableListType"))
                {
                    type = "GamingIsLove.Makinom.StringValue_StringVariableType`1";
                }
                else
                {
                    type = type.Replace("Makinom.Schematics.SchematicString_", "GamingIsLove.Makinom.StringValue_") + "`1";
                }

            }

            else if (type.StartsWith("Makinom.Vector3Value_"))
            {
                type = "GamingIsLove." + type + "`1";
            }
            else if (type.StartsWith("Makinom.Formulas.FormulaVector3_"))
            {
                type = type.Replace("Makinom.Formulas.FormulaVector3_", "GamingIsLove.Makinom.Vector3Value_") + "`1";
            }
            else if (type.StartsWith("Makinom.Schematics.SchematicVector3_"))
            {
                type = type.Replace("Makinom.Schematics.SchematicVector3_", "GamingIsLove.Makinom.Vector3Value_") + "`1";
            }


            else if (type.EndsWith("SimpleMoveSetting"))
            {
                // Movement settings are matched by suffix alone, whatever their namespace, and
                // each maps to a fixed new class.
                type = "GamingIsLove.Makinom.SimpleMovementComponentSetting";
            }
            else if (type.EndsWith("CustomMoveSetting"))
            {
                type = "GamingIsLove.Makinom.CustomMovementComponentSetting";
            }
            else  if (type.EndsWith("NavMeshAgentMoveSetting"))
            {
                type = "GamingIsLove.Makinom.NavMeshAgentMovementComponentSetting";
            }
            else if (type.StartsWith("Makinom."))
            {
                // Any other name in the Makinom namespace only gets the "GamingIsLove." prefix.
                // Names outside it are returned unchanged.
                type = "GamingIsLove." + type;
            }
            return type;
        }
    }
}
