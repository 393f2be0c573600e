/*
 * Finds the variable handlers a variable is read from, then reads or checks typed values in them.
 * The origin field picks the source: the global variables, object variable components found
 * through a game object selection, object variables by object ID, or handlers held in selected
 * data, and each of these has a list form. GetHandlers or GetFirstHandler resolve handlers for a
 * call. The Get and Check methods then read a key from a given handler, going through its lists
 * with listOrigin, listIndex and removeFromList when IsList is true. SetData also builds
 * fromObject from a stored int fromObject entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom
{
	public class BaseVariableOriginGet : BaseData
	{
		[EditorHelpAttribute("Variable Origin", "Select the origin of the variable:\n- Global: A global variable, they are persistent and available everywhere, everytime.\n- Object: An object variable, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID: An object variable, they are bound to objects in the scene by an object ID (uses an 'Object ID').\n- Global List: A global variable list, they are persistent and available everywhere, everytime.\n- Object List: An object variable list, they are bound to objects in the scene by an object ID (uses a game object with an 'Object Variables' component).\n- Object ID List: An object variable list, they are bound to objects in the scene by an object ID (uses an 'Object ID').\n- Selected Data: Variable handlers stored in selected data.\n- Selected Data List: Variable lists of variable handlers stored in selected data.")]
		public ListVariableOriginSimple origin = ListVariableOriginSimple.Global;
		[EditorLayoutAttribute(new string[] {"origin", "origin"}, new object[] {ListVariableOriginSimple.Object, ListVariableOriginSimple.ObjectList}, 
			needed = Needed.True, endCheckGroup = true, autoInit = true)]
		public GameObjectSelection fromObject;
		[EditorLayoutAttribute(new string[] {"origin", "origin"}, new object[] {ListVariableOrigin.SelectedData, ListVariableOrigin.SelectedDataList}, 
			needed = Needed.True, endCheckGroup = true, autoInit = true)]
		public BaseSelectedData selectedData;
		[EditorHelpAttribute("Scope", "Select the scope of object variable components that will be used:\n- Single: A single object variable component attached to the game object.\n- In Children: A single object variable component attached to the game object or any child object.\n- In Parent: A single object variable component attached to the game object or any parent object.\n- From Root: A single object variable component attached to the game object's root or any child object (from the root).\n- All: All object variable components attached to the game object.\n- All In Children: All object variable components attached to the game object and child objects.\n- All In Parent: All object variable components attached to the game object and parent objects.\n- All From Root: All object variable components attached to the game object's root and child objects (from the root).")]
		[EditorLayoutAttribute(new string[] {"origin", "origin", "origin", "origin"}, new object[] {ListVariableOriginSimple.Object, ListVariableOriginSimple.ObjectList, ListVariableOriginSimple.SelectedData, ListVariableOriginSimple.SelectedDataList}, 
			needed = Needed.True, endCheckGroup = true)]
		public ComponentScope objectScope = ComponentScope.InChildren;
		[EditorHelpAttribute("Object ID", "Define the object ID of the object variable.\nIf the object ID doesn't exist yet, it will be created.")]
		[EditorInfoAttribute(expandWidth = true)]
		[EditorLayoutAttribute(new string[] {"origin", "origin"}, new object[] {ListVariableOriginSimple.ObjectID, ListVariableOriginSimple.ObjectIDList}, 
			needed = Needed.True, endCheckGroup = true, setDefault = true, defaultValue = "")]
		public string objectID = "";
		[EditorHelpAttribute("List Origin", "Select which list index will be used:\n- Index: The value of a defined index.\n- Random: The value of a random index in the list.\n- Last: The last value of the list.")]
		[EditorLayoutAttribute(new string[] {"origin", "origin", "origin", "origin"}, new object[] {ListVariableOriginSimple.GlobalList, ListVariableOriginSimple.ObjectList, ListVariableOriginSimple.ObjectIDList, ListVariableOriginSimple.SelectedDataList}, 
			needed = Needed.True)]
		public VariableListGetType listOrigin = VariableListGetType.Index;
		[EditorHelpAttribute("List Index", "Define the index that will be used.")]
		[EditorLayoutAttribute("listOrigin", VariableListGetType.Index, endCheckGroup = true, autoInit = true)]
		public FloatValue listIndex = null;
		[EditorHelpAttribute("Remove From List", "Removes the used value from the list.")]
		[EditorLayoutAttribute(endCheckGroup = true)]
		public bool removeFromList = false;

		/// <summary>
		/// Runs after base.SetData, so origin already holds whatever that call left. Only when the
		/// data holds an int under fromObject and origin is Object or ObjectList is fromObject
		/// rebuilt from it; otherwise fromObject is left as is.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			if(data.Contains<int>("fromObject") && (ListVariableOriginSimple.Object == origin || ListVariableOriginSimple.ObjectList == origin))
			{
				this.fromObject = new GameObjectSelection();
				
				data.Get("fromObject", ref fromObject.type);
				
				// For a selected data type, the key stored under objectKey becomes a global
				// selected data key; a missing objectKey leaves the empty string as key.
				if(GameObjectType.SelectedData == fromObject.type)
				{
					string s = "";
					data.Get("objectKey", ref s);
					fromObject.selectedData = new BaseSelectedData();
					fromObject.selectedData.origin = SelectedDataOriginSimple.Global;
					fromObject.selectedData.key = new StringValue(s);
				}
			}
		}

		/// <summary>
		/// True for the four list origins; it decides whether the Get and Check methods read from
		/// handler.Lists or from the handler itself.
		/// </summary>
		public bool IsList
		{
			get
			{
				return ListVariableOriginSimple.GlobalList == origin || ListVariableOriginSimple.ObjectList == origin ||
						ListVariableOriginSimple.ObjectIDList == origin || ListVariableOriginSimple.SelectedDataList == origin;
			}
		}

		/// <summary>
		/// Takes a list from Maki.Pooling.VariableHandlerLists, fills it through the overload below
		/// and hands that pooled list to the caller.
		/// </summary>
		public List<VariableHandler> GetHandlers(DataCall call)
		{
			List<VariableHandler> handlers = Maki.Pooling.VariableHandlerLists.Get();

			GetHandlers(ref handlers, call);

			return handlers;
		}

		/// <summary>
		/// Appends to handlers without clearing it, so existing entries stay. Global adds one
		/// handler, Object adds what the selection finds within objectScope, ObjectID adds the
		/// handler for objectID, and selected data adds the handlers each selected entry yields for
		/// the key.
		/// </summary>
		public void GetHandlers(ref List<VariableHandler> handlers, DataCall call)
		{
			if(ListVariableOriginSimple.Global == origin || ListVariableOriginSimple.GlobalList == origin)
			{
				handlers.Add(Maki.Game.Variables);
			}
			else if(ListVariableOriginSimple.Object == origin || ListVariableOriginSimple.ObjectList == origin)
			{
				fromObject.GetObjectVariables(call, handlers, objectScope);
			}
			else if(ListVariableOriginSimple.ObjectID == origin || ListVariableOriginSimple.ObjectIDList == origin)
			{
				handlers.Add(Maki.Game.GetObjectVariables(objectID));
			}
			else if(ListVariableOriginSimple.SelectedData == origin || ListVariableOriginSimple.SelectedDataList == origin)
			{
				// The selected data list comes from a pool and is given back after the loop; the
				// key is evaluated once and shared by every entry, and null entries are skipped.
				List<SelectedDataHandler> list = selectedData.GetHandlers(call);
				
				if(list.Count > 0)
				{
					string key = selectedData.key.GetValue(call);
					
					for(int i = 0; i < list.Count; i++)
					{
						if(list[i] != null)
						{
							list[i].GetVariableHandlers(key, ref handlers, objectScope);
						}
					}
				}
				
				Maki.Pooling.SelectedDataHandlerLists.Add(list);
			}
		}

		/// <summary>
		/// Returns one handler instead of a list. For object origins the scope is narrowed with
		/// ComponentHelper.ToSingleScope, and null comes back when no component is found; for
		/// selected data the first entry that yields a handler wins. Any origin not matched returns
		/// null.
		/// </summary>
		public VariableHandler GetFirstHandler(DataCall call)
		{
			if(ListVariableOriginSimple.Global == origin || ListVariableOriginSimple.GlobalList == origin)
			{
				return Maki.Game.Variables;
			}
			else if(ListVariableOriginSimple.Object == origin || ListVariableOriginSimple.ObjectList == origin)
			{
				var comp = fromObject.GetFirstComponent<Behaviours.ObjectVariablesComponent>(call, ComponentHelper.ToSingleScope(objectScope));
				
				if(comp != null)
				{
					return comp.Handler;
				}
			}
			else if(ListVariableOriginSimple.ObjectID == origin || ListVariableOriginSimple.ObjectIDList == origin)
			{
				return Maki.Game.GetObjectVariables(objectID);
			}
			else if(ListVariableOriginSimple.SelectedData == origin || ListVariableOriginSimple.SelectedDataList == origin)
			{
				var list = selectedData.GetHandlers(call);
				
				if(list.Count > 0)
				{
					string key = selectedData.key.GetValue(call);
					
					for(int i = 0; i < list.Count; i++)
					{
						if(list[i] != null)
						{
							var handler = list[i].GetVariableHandler(key, objectScope);
							
							if(handler != null)
							{
								// The pooled list is given back before this early return as well
								// as after the loop, so both paths return it to the pool.
								Maki.Pooling.SelectedDataHandlerLists.Add(list);
								return handler;
							}
						}
					}
				}

				Maki.Pooling.SelectedDataHandlerLists.Add(list);
			}

			return null;
		}

		/// <summary>
		/// Reads a string from the handler, which must not be null. For list origins the index is
		/// listIndex truncated to int (2.7 gives 2) or -1 without listIndex. A list origin on a
		/// handler without lists yields the empty string.
		/// </summary>
		public string GetString(DataCall call, VariableHandler handler, string key)
		{
			if(IsList)
			{
				if(handler.HasLists)
				{
					return handler.Lists.GetString(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList);
				}
			}
			else
			{
				return handler.GetString(key);
			}

			return "";
		}

		/// <summary>
		/// Same pattern as GetString; a list origin on a handler without lists yields false.
		/// </summary>
		public bool GetBool(DataCall call, VariableHandler handler, string key)
		{
			if(IsList)
			{
				if(handler.HasLists)
				{
					return handler.Lists.GetBool(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList);
				}
			}
			else
			{
				return handler.GetBool(key);
			}
			
			return false;
		}

		/// <summary>
		/// Same pattern; the fallback is 0.
		/// </summary>
		public int GetInt(DataCall call, VariableHandler handler, string key)
		{
			if(IsList)
			{
				if(handler.HasLists)
				{
					return handler.Lists.GetInt(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList);
				}
			}
			else
			{
				return handler.GetInt(key);
			}
			
			return 0;
		}

		/// <summary>
		/// Same pattern; the fallback is 0.0f.
		/// </summary>
		public float GetFloat(DataCall call, VariableHandler handler, string key)
		{
			if(IsList)
			{
				if(handler.HasLists)
				{
					return handler.Lists.GetFloat(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList);
				}
			}
			else
			{
				return handler.GetFloat(key);
			}
			
			return 0.0f;
		}

		/// <summary>
		/// Same pattern; the fallback is Vector3.zero.
		/// </summary>
		public Vector3 GetVector3(DataCall call, VariableHandler handler, string key)
		{
			if(IsList)
			{
				if(handler.HasLists)
				{
					return handler.Lists.GetVector3(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList);
				}
			}
			else
			{
				return handler.GetVector3(key);
			}
			
			return Vector3.zero;
		}

		/// <summary>
		/// With checkExist the key must exist first. Because of &amp;&amp;, a missing key returns
		/// false without running the check, so nothing is removed from a list. The result is then
		/// compared with isValid, so isValid false inverts it: a failing check with isValid false
		/// returns true.
		/// </summary>
		public bool CheckString(DataCall call, VariableHandler handler, bool checkExist, bool isValid, string key, string value, StringValueCheck type)
		{
			if(IsList)
			{
				if(handler.HasLists)
				{
					return (!checkExist || handler.Lists.KeyExistsString(key)) && isValid == handler.Lists.CheckString(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList, value, type);
				}
			}
			else
			{
				return (!checkExist || handler.KeyExistsString(key)) && isValid == handler.CheckString(key, value, type);
			}

			return false;
		}

		/// <summary>
		/// Compares the stored bool with isValid directly: isValid true passes when the value is
		/// true, and false passes when it is false. A list origin on a handler without lists
		/// returns false.
		/// </summary>
		public bool CheckBool(DataCall call, VariableHandler handler, bool checkExist, bool isValid, string key)
		{
			if(IsList)
			{
				if(handler.HasLists)
				{
					return (!checkExist || handler.Lists.KeyExistsBool(key)) && isValid == handler.Lists.GetBool(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList);
				}
			}
			else
			{
				return (!checkExist || handler.KeyExistsBool(key)) && isValid == handler.GetBool(key);
			}

			return false;
		}

		/// <summary>
		/// Same shape as CheckString; value, value2 and type are passed to the handler's int check
		/// unchanged.
		/// </summary>
		public bool CheckInt(DataCall call, VariableHandler handler, bool checkExist, bool isValid, string key, int value, int value2, ValueCheckType type)
		{
			if(IsList)
			{
				if(handler.HasLists)
				{
					return (!checkExist || handler.Lists.KeyExistsInt(key)) && isValid == handler.Lists.CheckInt(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList, value, value2, type);
				}
			}
			else
			{
				return (!checkExist || handler.KeyExistsInt(key)) && isValid == handler.CheckInt(key, value, value2, type);
			}
			
			return false;
		}

		/// <summary>
		/// Same shape as CheckInt, with float values.
		/// </summary>
		public bool CheckFloat(DataCall call, VariableHandler handler, bool checkExist, bool isValid, string key, float value, float value2, ValueCheckType type)
		{
			if(IsList)
			{
				if(handler.HasLists)
				{
					return (!checkExist || handler.Lists.KeyExistsFloat(key)) && isValid == handler.Lists.CheckFloat(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList, value, value2, type);
				}
			}
			else
			{
				return (!checkExist || handler.KeyExistsFloat(key)) && isValid == handler.CheckFloat(key, value, value2, type);
			}
			
			return false;
		}

		/// <summary>
		/// distance and distance2 are passed to the handler's Vector3 check together with value and
		/// type.
		/// </summary>
		public bool CheckVector3(DataCall call, VariableHandler handler, bool checkExist, bool isValid, string key, Vector3 value, float distance, float distance2, ValueCheckType type)
		{
			if(IsList)
			{
				if(handler.HasLists)
				{
					return (!checkExist || handler.Lists.KeyExistsVector3(key)) && isValid == handler.Lists.CheckVector3(key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList, value, distance, distance2, type);
				}
			}
			else
			{
				return (!checkExist || handler.KeyExistsVector3(key)) && isValid == handler.CheckVector3(key, value, distance, distance2, type);
			}

			return false;
		}

		/// <summary>
		/// Checks one axis of a stored Vector3 against value and value2; the existence check uses
		/// the Vector3 key.
		/// </summary>
		public bool CheckAxisVector3(DataCall call, VariableHandler handler, bool checkExist, bool isValid, AxisType axis, string key, float value, float value2, ValueCheckType type)
		{
			if(IsList)
			{
				if(handler.HasLists)
				{
					return (!checkExist || handler.Lists.KeyExistsVector3(key)) && isValid == handler.Lists.CheckAxisVector3(axis, key, listOrigin, listIndex != null ? (int)listIndex.GetValue(call) : -1, removeFromList, value, value2, type);
				}
			}
			else
			{
				return (!checkExist || handler.KeyExistsVector3(key)) && isValid == handler.CheckAxisVector3(axis, key, value, value2, type);
			}
			
			return false;
		}

		/// <summary>
		/// Object origins show the selection, ID origins show the object ID and selected data shows
		/// its own text; Global and GlobalList show the enum name.
		/// </summary>
		public override string ToString()
		{
			if(origin == ListVariableOriginSimple.Object || origin == ListVariableOriginSimple.ObjectList)
			{
				return fromObject.ToString();
			}
			else if(origin == ListVariableOriginSimple.ObjectID || origin == ListVariableOriginSimple.ObjectIDList)
			{
				return objectID;
			}
			else if(origin == ListVariableOriginSimple.SelectedData || origin == ListVariableOriginSimple.SelectedDataList)
			{
				return selectedData.ToString();
			}
			else
			{
				return origin.ToString();
			}
		}
		
		/// <summary>
		/// Index gives the index in brackets, Random gives [?], Last gives [&gt;], and any other
		/// list origin gives the empty string.
		/// </summary>
		public string GetListString()
		{
			if(listOrigin == VariableListGetType.Index)
			{
				return "[" + listIndex.ToString() + "]";
			}
			else if(VariableListGetType.Random == listOrigin)
			{
				return "[?]";
			}
			else if(VariableListGetType.Last == listOrigin)
			{
				return "[>]";
			}

			return "";
		}
	}
}
