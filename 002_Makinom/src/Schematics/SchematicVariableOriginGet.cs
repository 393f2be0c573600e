using System;
using System.Collections.Generic;
using Makinom;
using Makinom.Behaviours;

namespace Makinom.Schematics {
    /// <summary>A variable get origin.</summary>
    public class SchematicVariableOriginGet : BaseData {
        /// <summary>The "SchematicSelectedData" of selected data.</summary>
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { ListVariableOrigin.SelectedData, ListVariableOrigin.SelectedDataList}, needed=Needed.One, endCheckGroup=true, autoInit=true)]
        public SchematicSelectedData selectedData;

        /// <summary>The "SchematicObjectSelection" of an object.</summary>
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { ListVariableOrigin.Object, ListVariableOrigin.ObjectList}, needed=Needed.One, endCheckGroup=true, autoInit=true)]
        public SchematicObjectSelection fromObject;

        /// <summary>The index.</summary>
        [EditorHelp("List Index", "Define the index that will be used.", "")]
        [EditorLayout("listOrigin", VariableListGetType.Index, endCheckGroup=true, autoInit=true)]
        public SchematicFloat listIndex;
        
        /// <summary>The origin of the variable.</summary>
        [EditorHelp("Variable Origin", "Select the origin of the variable:\n- Local: A local variable, they are only used in a running schematic.\n- Global: A global variable, they are persistent and available everywhere, everytime.\n- Object: An object variable, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID: An object variable, they are bound to objects in the scene by an object ID (uses an 'Object ID').\n- Local List: A local variable list, they are only used in a running schematic.\n- Global List: A global variable, they are persistent and available everywhere, everytime.\n- Object List: An object variable list, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID List: An object variable list, they are bound to objects in the scene by an object ID (uses an 'Object ID').\n- Selected Data: Variable handlers stored in selected data.\n- Selected Data List: Variable lists of variable handlers stored in selected data.", "")]
        public ListVariableOrigin origin = ListVariableOrigin.Global;

        /// <summary>The scope of object variable components.</summary>
        [EditorHelp("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).", "")]
        [EditorLayout(new string[] { "origin", "origin", "origin", "origin" }, new object[] { ListVariableOrigin.Object, ListVariableOrigin.ObjectList, ListVariableOrigin.SelectedData, ListVariableOrigin.SelectedDataList}, needed=Needed.One, endCheckGroup=true)]
        public ComponentScope objectScope = ComponentScope.InChildren;

        /// <summary>The object ID of an object.</summary>
        [EditorHelp("Object ID", "Define the object ID of the object variable.\nIf the object ID doesn't exist yet, it will be created.", "")]
        [EditorInfo(expandWidth=true)]
        [EditorLayout(new string[] { "origin", "origin" }, new object[] { ListVariableOrigin.ObjectID, ListVariableOrigin.ObjectIDList}, needed=Needed.One, endCheckGroup=true, setDefault=true, defaultValue="")]
        public string objectID = "";

        /// <summary>The way the list will be accessed.</summary>
        [EditorHelp("List Origin", "Select which list index will be used:\n- Index: The value of a defined index.\n- Random: The value of a random index in the list.\n- Last: The last value of the list.", "")]
        [EditorLayout(new string[] { "origin", "origin", "origin", "origin", "origin" }, new object[] { ListVariableOrigin.LocalList, ListVariableOrigin.GlobalList, ListVariableOrigin.ObjectList, ListVariableOrigin.ObjectIDList, ListVariableOrigin.SelectedDataList}, needed=Needed.One)]
        public VariableListGetType listOrigin = VariableListGetType.Index;

        /// <summary>If the value should be removed from the list.</summary>
        [EditorHelp("Remove From List", "Removes the used value from the list.", "")]
        [EditorLayout(endCheckGroup=true)]
        public bool removeFromList = false;

        /// <summary>Check if it's an object variable and is from the same object.</summary>
        /// <param name="check">The object that should be checked.</param>
        /// <returns>True if it's an object variable and it's the same object, false if not.</returns>
        public bool IsSameObject(SchematicObjectSelection check) {
            return (ListVariableOrigin.Object == origin || ListVariableOrigin.ObjectList == origin) && fromObject.Equals(check);
        }

        /// <summary>Returns if origin is a list origin.</summary>
        public bool IsList {
            get { return (ListVariableOrigin.LocalList == origin || ListVariableOrigin.GlobalList == origin || ListVariableOrigin.ObjectList == origin || ListVariableOrigin.ObjectIDList == origin || ListVariableOrigin.SelectedDataList == origin); }
        }

        /// <summary>Gets the variable handlers from origin(s).</summary>
        /// <param name="schematic">The schematic the component is running on.</param>
        /// <returns>Returns all variable handlers found.</returns>
        public List<VariableHandler> GetHandlers(Schematic schematic) {
            List<VariableHandler> handlers = Maki.Pooling.VariableHandlerLists.Get();

            if(ListVariableOrigin.Local == origin || ListVariableOrigin.LocalList == origin) {
                handlers.Add(schematic.Variables);
            } else if(ListVariableOrigin.Global == origin || ListVariableOrigin.GlobalList == origin) {
                handlers.Add(Maki.Game.Variables);
            } else if(ListVariableOrigin.Object == origin || ListVariableOrigin.ObjectList == origin) {
                fromObject.GetObjectVariables(schematic, handlers, objectScope);
            } else if(ListVariableOrigin.ObjectID == origin || ListVariableOrigin.ObjectIDList == origin) {
                handlers.Add(Maki.Game.GetObjectVariables(objectID));
            } else if(ListVariableOrigin.SelectedData == origin || ListVariableOrigin.SelectedDataList == origin) {
                List<SelectedDataHandler> datas = selectedData.GetHandlers(schematic);
                if(datas.Count > 0) {
                    string key = selectedData.key.GetValue(schematic);
                    for(int i=0; i<datas.Count; i++) {
                        if(datas[i] != null)
                            datas[i].GetVariableHandlers(key, ref handlers, objectScope);
                    }
                }
                Maki.Pooling.SelectedDataHandlerLists.Add(datas);
            }

            return handlers;
        }
        
        /// <summary>Gets the first variable handler from origin(s).</summary>
        /// <param name="schematic">The schematic the component is running on.</param>
        /// <returns>Returns the first variable handler found or null.</returns>
        public VariableHandler GetFirstHandler(Schematic schematic) {
            if(ListVariableOrigin.Local == origin || ListVariableOrigin.LocalList == origin) {
                return schematic.Variables;
            } else if(ListVariableOrigin.Global == origin || ListVariableOrigin.GlobalList == origin) {
                return Maki.Game.Variables;
            } else if(ListVariableOrigin.Object == origin || ListVariableOrigin.ObjectList == origin) {
                ObjectVariablesComponent objVariables = fromObject.GetFirstComponent<ObjectVariablesComponent>(schematic, ComponentHelper.ToSingleScope(objectScope));
                if(objVariables != null)
                    return objVariables.Handler;
            } else if(ListVariableOrigin.ObjectID == origin || ListVariableOrigin.ObjectIDList == origin) {
                return Maki.Game.GetObjectVariables(objectID);
            } else if(ListVariableOrigin.SelectedData == origin || ListVariableOrigin.SelectedDataList == origin) {
                List<SelectedDataHandler> datas = selectedData.GetHandlers(schematic);
                if(datas.Count > 0) {
                    string key = selectedData.key.GetValue(schematic);
                    for(int i=0; i<datas.Count; i++) {
                        if(datas[i] != null) {
                            VariableHandler variableHandler = datas[i].GetVariableHandler(key, objectScope);
                            if(variableHandler != null) {
                                Maki.Pooling.SelectedDataHandlerLists.Add(datas);
                                return variableHandler;
                            }
                        }
                    }
                }
                Maki.Pooling.SelectedDataHandlerLists.Add(datas);
            }
            return null;
        }

        /// <summary>Gets the value from the variable handler.</summary>
        /// <param name="schematic">The schematic.</param>
        /// <param name="handler">The variable handler.</param>
        /// <param name="key">The variable key.</param>
        /// <returns>Returns the value.</returns>
        public string GetString(Schematic schematic, VariableHandler handler, string key) {
            if(IsList) {
                if(handler.HasLists)
                    return handler.Lists.GetString(key, listOrigin, (listIndex == null) ? -1 : (int)listIndex.GetValue(schematic), removeFromList);
            } else {
                return handler.GetString(key);
            }
            return "";
        }
        
        /// <summary>Gets the value from the variable handler.</summary>
        /// <param name="schematic">The schematic.</param>
        /// <param name="handler">The variable handler.</param>
        /// <param name="key">The variable key.</param>
        /// <returns>Returns the value.</returns>
        public bool GetBool(Schematic schematic, VariableHandler handler, string key) {
            if(IsList) {
                if(handler.HasLists)
                    return handler.Lists.GetBool(key, listOrigin, (listIndex == null) ? -1 : (int)listIndex.GetValue(schematic), removeFromList);
            } else {
                return handler.GetBool(key);
            }
            return false;
        }
        
        /// <summary>Gets the value from the variable handler.</summary>
        /// <param name="schematic">The schematic.</param>
        /// <param name="handler">The variable handler.</param>
        /// <param name="key">The variable key.</param>
        /// <returns>Returns the value.</returns>
        public int GetInt(Schematic schematic, VariableHandler handler, string key) {
            if(IsList) {
                if(handler.HasLists)
                    return handler.Lists.GetInt(key, listOrigin, (listIndex == null) ? -1 : (int)listIndex.GetValue(schematic), removeFromList);
            } else {
                return handler.GetInt(key);
            }
            return 0;
        }
        
        /// <summary>Gets the value from the variable handler.</summary>
        /// <param name="schematic">The schematic.</param>
        /// <param name="handler">The variable handler.</param>
        /// <param name="key">The variable key.</param>
        /// <returns>Returns the value.</returns>
        public float GetFloat(Schematic schematic, VariableHandler handler, string key) {
            if(IsList) {
                if(handler.HasLists)
                    return handler.Lists.GetFloat(key, listOrigin, (listIndex == null) ? -1 : (int)listIndex.GetValue(schematic), removeFromList);
            } else {
                return handler.GetFloat(key);
            }
            return 0f;
        }
        
        /// <summary>Gets the value from the variable handler.</summary>
        /// <param name="schematic">The schematic.</param>
        /// <param name="handler">The variable handler.</param>
        /// <param name="key">The variable key.</param>
        /// <returns>Returns the value.</returns>
        public UnityEngine.Vector3 GetVector3(Schematic schematic, VariableHandler handler, string key) {
            if(IsList) {
                if(handler.HasLists)
                    return handler.Lists.GetVector3(key, listOrigin, (listIndex == null) ? -1 : (int)listIndex.GetValue(schematic), removeFromList);
            } else {
                return handler.GetVector3(key);
            }
            return UnityEngine.Vector3.zero;
        }

        /// <summary>Check the variable handler value.</summary>
        /// <param name="schematic">The schematic.</param>
        /// <param name="handler">The variable handler.</param>
        /// <param name="checkExist">If the existence should be checked.</param>
        /// <param name="isValid">If the result should be valid.</param>
        /// <param name="key">The variable key.</param>
        /// <param name="value">The value.</param>
        /// <param name="type">The checking type.</param>
        /// <returns>Returns true if check is valid.</returns>
        public bool CheckString(Schematic schematic, VariableHandler handler, bool checkExist, bool isValid, string key, string value, StringValueCheck type) {
            if(IsList) {
                if(handler.HasLists)
                    return (!checkExist || handler.Lists.KeyExistsString(key)) && isValid == handler.Lists.CheckString(key, listOrigin, (listIndex == null) ? -1 : (int)listIndex.GetValue(schematic), removeFromList, value, type);
            } else {
                return (!checkExist || handler.KeyExistsString(key)) && isValid == handler.CheckString(key, value, type);
            }
            return false;
        }
        
        /// <summary>Check the variable handler value.</summary>
        /// <param name="schematic">The schematic.</param>
        /// <param name="handler">The variable handler.</param>
        /// <param name="checkExist">If the existence should be checked.</param>
        /// <param name="isValid">If the result should be valid.</param>
        /// <param name="key">The variable key.</param>
        /// <returns>Returns true if check is valid.</returns>
        public bool CheckBool(Schematic schematic, VariableHandler handler, bool checkExist, bool isValid, string key) {
            if(IsList) {
                if(handler.HasLists)
                    return (!checkExist || handler.Lists.KeyExistsBool(key)) && isValid == handler.Lists.GetBool(key, listOrigin, (listIndex == null) ? -1 : (int)listIndex.GetValue(schematic), removeFromList);
            } else {
                return (!checkExist || handler.KeyExistsBool(key)) && isValid == handler.GetBool(key);
            }
            return false;
        }
        
        /// <summary>Check the variable handler value.</summary>
        /// <param name="schematic">The schematic.</param>
        /// <param name="handler">The variable handler.</param>
        /// <param name="checkExist">If the existence should be checked.</param>
        /// <param name="isValid">If the result should be valid.</param>
        /// <param name="key">The variable key.</param>
        /// <param name="value">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <param name="type">The checking type.</param>
        /// <returns>Returns true if check is valid.</returns>
        public bool CheckInt(Schematic schematic, VariableHandler handler, bool checkExist, bool isValid, string key, int value, int value2, ValueCheckType type) {
            if(IsList) {
                if(handler.HasLists)
                    return (!checkExist || handler.Lists.KeyExistsInt(key)) && isValid == handler.Lists.CheckInt(key, listOrigin, (listIndex == null) ? -1 : (int)listIndex.GetValue(schematic), removeFromList, value, value2, type);
            } else {
                return (!checkExist || handler.KeyExistsInt(key)) && isValid == handler.CheckInt(key, value, value2, type);
            }
            return false;
        }
        
        /// <summary>Check the variable handler value.</summary>
        /// <param name="schematic">The schematic.</param>
        /// <param name="handler">The variable handler.</param>
        /// <param name="checkExist">If the existence should be checked.</param>
        /// <param name="isValid">If the result should be valid.</param>
        /// <param name="key">The variable key.</param>
        /// <param name="value">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <param name="type">The checking type.</param>
        /// <returns>Returns true if check is valid.</returns>
        public bool CheckFloat(Schematic schematic, VariableHandler handler, bool checkExist, bool isValid, string key, float value, float value2, ValueCheckType type) {
            if(IsList) {
                if(handler.HasLists)
                    return (!checkExist || handler.Lists.KeyExistsFloat(key)) && isValid == handler.Lists.CheckFloat(key, listOrigin, (listIndex == null) ? -1 : (int)listIndex.GetValue(schematic), removeFromList, value, value2, type);
            } else {
                return (!checkExist || handler.KeyExistsFloat(key)) && isValid == handler.CheckFloat(key, value, value2, type);
            }
            return false;
        }
        
        /// <summary>Check the variable handler value.</summary>
        /// <param name="schematic">The schematic.</param>
        /// <param name="handler">The variable handler.</param>
        /// <param name="checkExist">If the existence should be checked.</param>
        /// <param name="isValid">If the result should be valid.</param>
        /// <param name="key">The variable key.</param>
        /// <param name="value">The vector.</param>
        /// <param name="distance">The first distance.</param>
        /// <param name="distance2">The second distance.</param>
        /// <param name="type">The checking type.</param>
        /// <returns>Returns true if check is valid.</returns>
        public bool CheckVector3(Schematic schematic, VariableHandler handler, bool checkExist, bool isValid, string key, UnityEngine.Vector3 value, float distance, float distance2, ValueCheckType type) {
            if(IsList) {
                if(handler.HasLists)
                    return (!checkExist || handler.Lists.KeyExistsVector3(key)) && isValid == handler.Lists.CheckVector3(key, listOrigin, (listIndex == null) ? -1 : (int)listIndex.GetValue(schematic), removeFromList, value, distance, distance2, type);
            } else {
                return (!checkExist || handler.KeyExistsVector3(key)) && isValid == handler.CheckVector3(key, value, distance, distance2, type);
            }
            return false;
        }
        
        /// <summary>Check the variable handler value.</summary>
        /// <param name="schematic">The schematic.</param>
        /// <param name="handler">The variable handler.</param>
        /// <param name="checkExist">If the existence should be checked.</param>
        /// <param name="isValid">If the result should be valid.</param>
        /// <param name="axis">The axis type.</param>
        /// <param name="key">The variable key.</param>
        /// <param name="value">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <param name="type">The checking type.</param>
        /// <returns>Returns true if check is valid.</returns>
        public bool CheckAxisVector3(Schematic schematic, VariableHandler handler, bool checkExist, bool isValid, AxisType axis, string key, float value, float value2, ValueCheckType type) {
            if(IsList) {
                if(handler.HasLists)
                    return (!checkExist || handler.Lists.KeyExistsVector3(key)) && isValid == handler.Lists.CheckAxisVector3(axis, key, listOrigin, (listIndex == null) ? -1 : (int)listIndex.GetValue(schematic), removeFromList, value, value2, type);
            } else {
                return (!checkExist || handler.KeyExistsVector3(key)) && isValid == handler.CheckAxisVector3(axis, key, value, value2, type);
            }
            return false;
        }

        /// <summary>Returns a human readable string of the data.</summary>
        /// <returns>A human readable string of the data.</returns>
        public override string ToString() {
            if(ListVariableOrigin.Object == origin || ListVariableOrigin.ObjectList == origin) {
                return fromObject.ToString();
            } else if(ListVariableOrigin.ObjectID == origin || ListVariableOrigin.ObjectIDList == origin) {
                return objectID;
            } else if(ListVariableOrigin.SelectedData == origin || ListVariableOrigin.SelectedDataList == origin) {
                return selectedData.ToString();
            }
            return origin.ToString();
        }
        
        /// <summary>Gets the string for list brackets.</summary>
        /// <returns>Returns the string for list brackets.</returns>
        public string GetListString() {
            if(listOrigin == VariableListGetType.Index)
                return "["+listIndex+"]";
            else if(VariableListGetType.Random == listOrigin)
                return "[?]";
            else if(VariableListGetType.Last == listOrigin)
                return "[>]";
            return "";
        }
    }
}
