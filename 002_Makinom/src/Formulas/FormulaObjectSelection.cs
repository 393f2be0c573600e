/*
 * Selects game objects inside formulas: the formula's user or target, the player, objects stored
 * in selected data, the selected object, or a grid's root or cell objects; then optionally their
 * root and a child object. The formula twin of GameObjectSelection, evaluated on a FormulaCall.
 * Lists handed out come from the game object list pool.
 */
using System.Collections.Generic;
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom.Formulas
{
	/// <summary>
	/// A class that holds settings for selecting objects in formulas.
	/// </summary>
	[HighlightSettings(4)]
	public class FormulaObjectSelection : BaseData
	{
		[EditorLayout("type",FormulaObjectType.SelectedData,autoInit = true)]
		public FormulaSelectedData selectedData;

		[EditorHelp("Grid Key","The key used to store the grid.\nYou can store multiple grids by using different keys.","")]
		[EditorLayout("type",FormulaObjectType.GridRoot,endCheckGroup = true,autoInit = true)]
		public FormulaString gridKey;
		[EditorLayout("type",FormulaObjectType.GridCell,endCheckGroup = true,autoInit = true)]
		public FormulaGridIndex gridIndex;

		[EditorHelp("Game Object","Select the game object that will be used:\n- User: The user of the formula.\n- Target: The target of the formula.\n- Player: The player. If there is no player, no object will be used.\n- Selected Data: Game object(s) stored in selected data. If none is found, no object will be used.\n- Selected Object: The currently selected object (see 'Base/Control > Game Controls > Object Selection' for details).\n- Grid Root: The root game object of a grid.\n- Grid Cell: The game object(s) of grid cells.","")]
		public FormulaObjectType type = FormulaObjectType.User;
		[EditorHelp("Only Game Objects","Only use actual stored game objects, e.g. game objects of stored components will not be used.","")]
		[EditorLayout(endCheckGroup = true)]
		public bool selectedOnlyGameObjects = false;
		[EditorHelp("Use Root","Use the root of the game object (i.e. the uppermost parent game object).\nWhen using 'Child Object' they'll be searched from the root.","")]
		public bool useRoot = false;
		[EditorHelp("Child Object","A child object of the selected object will be used (e.g. Path/to/Child).\nLeave empty if you don't want to use a child object.","")]
		[EditorInfo(expandWidth = true)]
		public string childName = "";
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Makinom.Formulas.FormulaObjectSelection"/> class.
		/// </summary>
		public FormulaObjectSelection()
		{
		}

		/// <summary>
		/// Overrides the settings of this object with data from a supplied data object.
		/// </summary>
		/// <param name="data">Data object to use.</param>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			//new data format
			if (data.Contains<DataObject>("objectKey") == true && FormulaObjectType.SelectedData == type)
			{
				//create selected data
				selectedData = new FormulaSelectedData();
				selectedData.origin = SelectedDataOrigin.Global;
				selectedData.key.SetData(data.GetFile("objectKey"));
			}
		}

		/// <summary>
		/// Whether both select the same objects (the same type and the settings that type uses).
		/// </summary>
		public bool Equals(FormulaObjectSelection check)
		{
			if (check != null &&
				type == check.type &&
				useRoot == check.useRoot &&
				childName == check.childName)
			{
				if (FormulaObjectType.SelectedData == type)
				{
					return selectedOnlyGameObjects == check.selectedOnlyGameObjects &&
						selectedData != null && check.selectedData != null &&
						selectedData.Equals(check.selectedData);
				}
				else if (FormulaObjectType.GridRoot == type)
				{
					return gridKey != null && check.gridKey != null &&
						gridKey.Equals(check.gridKey);
				}
				else if (FormulaObjectType.GridCell == type)
				{
					return gridIndex != null && check.gridIndex != null &&
						gridIndex.ToString() == check.gridIndex.ToString();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets a game object, based on the set values of this object and the supplied formula call.
		/// </summary>
		/// <param name="call">Formula call to use.</param>
		/// <returns>The found game object (can be null).</returns>
		public GameObject GetObject(FormulaCall call)
		{
			GameObject foundObject = null;

			if (FormulaObjectType.User == type)
			{
				//use user
				foundObject = call.user;
			}
			else if (FormulaObjectType.Target == type)
			{
				//use target
				foundObject = call.target;
			}
			else if (FormulaObjectType.Player == type)
			{
				//use player
				foundObject = Maki.Game.Player.GameObject;
			}
			else if (FormulaObjectType.SelectedData == type)
			{
				List<SelectedDataHandler> handlers = selectedData.GetHandlers(call);
				if (handlers.Count > 0)
				{
					string nameValue = selectedData.key.GetValue(call);

					for (int hi = 0; hi < handlers.Count; hi++)
					{
						if (handlers[hi] != null)
						{
							if (selectedOnlyGameObjects == true)
							{
								foundObject = handlers[hi].GetOnlyGameObject(nameValue);
							}
							else
							{
								foundObject = handlers[hi].GetGameObject(nameValue);
							}
							//check if any game object was found
							if (foundObject != null)
							{
								break;
							}
						}
					}
				}
				//pooling
				Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
			}
			else if (FormulaObjectType.SelectedObject == type)
			{
				//use selected
				if (Maki.Game.Interactions.Selected != null)
				{
					foundObject = Maki.Game.Interactions.Selected.gameObject;
				}
			}
			else if (FormulaObjectType.GridRoot == type)
			{
				//get grid
				GameObjectGrid foundGrid = Maki.Game.GetGrid(gridKey.GetValue(call));
				if (foundGrid != null)
				{
					//use grid root object
					foundObject = foundGrid.GameObject;
				}
			}
			else if (FormulaObjectType.GridCell == type)
			{
				//get first cell object
				foundObject = gridIndex.GetFirstCellObject(call);
			}

			//check if use root
			if (foundObject != null)
			{
				if (useRoot == true)
				{
					//use root
					foundObject = foundObject.transform.root.gameObject;
				}
				//apply child object
				if (childName != "")
				{
					//child name specified
					foundObject = TransformHelper.GetChildObject(childName,foundObject);
				}
			}

			return foundObject;
		}
		/// <summary>
		/// Gets the game object(s), based on the set values of this object and the supplied formula call.
		/// </summary>
		/// <param name="call">Formula call to use.</param>
		/// <returns>The found game object(s) (list can be empty).</returns>
		public List<GameObject> GetObjects(FormulaCall call)
		{
			List<GameObject> foundObjects = null;

			if (FormulaObjectType.User == type)
			{
				//use user
				if (call.user != null)
				{
					foundObjects = Maki.Pooling.GameObjectLists.Get();
					foundObjects.Add(call.user);
				}
			}
			else if (FormulaObjectType.Target == type)
			{
				//use target
				if (call.target != null)
				{
					foundObjects = Maki.Pooling.GameObjectLists.Get();
					foundObjects.Add(call.target);
				}
			}
			else if (FormulaObjectType.Player == type)
			{
				//use player
				if (Maki.Game.Player.GameObject != null)
				{
					foundObjects = Maki.Pooling.GameObjectLists.Get();
					foundObjects.Add(Maki.Game.Player.GameObject);
				}
			}
			else if (FormulaObjectType.SelectedData == type)
			{
				List<SelectedDataHandler> handlers = selectedData.GetHandlers(call);
				if (handlers.Count > 0)
				{
					foundObjects = Maki.Pooling.GameObjectLists.Get();
					string nameValue = selectedData.key.GetValue(call);
					
					for (int hi = 0; hi < handlers.Count; hi++)
					{
						if (handlers[hi] != null)
						{
							if (selectedOnlyGameObjects == true)
							{
								handlers[hi].GetOnlyGameObjects(nameValue,ref foundObjects);
							}
							else
							{
								handlers[hi].GetGameObjects(nameValue,ref foundObjects);
							}
						}
					}
				}
				//pooling
				Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
			}
			else if (FormulaObjectType.SelectedObject == type)
			{
				//use selected
				if (Maki.Game.Interactions.Selected != null)
				{
					foundObjects = Maki.Pooling.GameObjectLists.Get();
					foundObjects.Add(Maki.Game.Interactions.Selected.gameObject);
				}
			}
			else if (FormulaObjectType.GridRoot == type)
			{
				//get grid
				GameObjectGrid foundGrid = Maki.Game.GetGrid(gridKey.GetValue(call));
				if (foundGrid != null && foundGrid.GameObject != null)
				{
					foundObjects = Maki.Pooling.GameObjectLists.Get();
					foundObjects.Add(foundGrid.GameObject);
				}
			}
			else if (FormulaObjectType.GridCell == type)
			{
				//get cell objects
				foundObjects = Maki.Pooling.GameObjectLists.Get();
				gridIndex.GetCellObjects(ref foundObjects,call);
			}

			//check if found object list is null
			if (foundObjects == null)
			{
				//pooling
				foundObjects = Maki.Pooling.GameObjectLists.Get();
			}
			else if (foundObjects.Count > 0)
			{
				//check if use root
				if (useRoot == true)
				{
					//use roots
					for (int foi = 0; foi < foundObjects.Count; foi++)
					{
						foundObjects[foi] = foundObjects[foi].transform.root.gameObject;
					}
				}
				//check if child object exists
				if (childName != "")
				{
					for (int foi = 0; foi < foundObjects.Count; foi++)
					{
						foundObjects[foi] = TransformHelper.GetChildObject(childName,foundObjects[foi]);
					}
				}
			}

			return foundObjects;
		}
		/// <summary>
		/// Gets the first compoent found.
		/// </summary>
		/// <param name="call">Formula call to use.</param>
		/// <param name="scope">Component scope to use.</param>
		/// <typeparam name="T">Type of component.</typeparam>
		/// <returns>Found component (null if none found).</returns>
		public T GetFirstComponent<T>(FormulaCall call, ComponentScopeSingle scope) where T : Component
		{
			if (FormulaObjectType.SelectedData == type && !selectedOnlyGameObjects)
			{
				//components stored in selected data
				List<SelectedDataHandler> handlers = selectedData.GetHandlers(call);
				string nameValue = selectedData.key.GetValue(call);
				T foundComponent = null;
				for (int hi = 0; hi < handlers.Count && foundComponent == null; hi++)
				{
					if (handlers[hi] != null)
					{
						foundComponent = handlers[hi].GetComponent<T>(nameValue,ComponentHelper.FromSingleScope(scope));
					}
				}
				//pooling
				Maki.Pooling.SelectedDataHandlerLists.Add(handlers);
				return foundComponent;
			}
			List<GameObject> gameObjects = GetObjects(call);
			T component = ComponentHelper.Get<T>(gameObjects,scope);
			//pooling
			Maki.Pooling.GameObjectLists.Add(gameObjects);
			return component;
		}
		/// <summary>
		/// Gets the object variable handler(s) of the found object(s).
		/// </summary>
		/// <param name="call">Formula call to use.</param>
		/// <param name="handlers">List of variable handlers to add to (cannot be null).</param>
		/// <param name="scope">Component scope to use.</param>
		public void GetObjectVariables(FormulaCall call, List<VariableHandler> handlers, ComponentScope scope)
		{
			if (FormulaObjectType.SelectedData == type && !selectedOnlyGameObjects)
			{
				//variable handlers stored in selected data
				List<SelectedDataHandler> selectedDataHandlers = selectedData.GetHandlers(call);
				string nameValue = selectedData.key.GetValue(call);
				for (int hi = 0; hi < selectedDataHandlers.Count; hi++)
				{
					if (selectedDataHandlers[hi] != null)
					{
						selectedDataHandlers[hi].GetVariableHandlers(nameValue,ref handlers,scope);
					}
				}
				//pooling
				Maki.Pooling.SelectedDataHandlerLists.Add(selectedDataHandlers);
			}
			else
			{
				AddFromComponents(call, handlers, scope, component => component.Handler);
			}
		}

		/// <summary>
		/// Gets the selected data of the found object(s).
		/// </summary>
		/// <param name="call">Formula call to use.</param>
		/// <param name="handlers">List of selected data handlers to add to (cannot be null).</param>
		/// <param name="scope">Component scope to use.</param>
		public void GetSelectedData(FormulaCall call, List<SelectedDataHandler> handlers, ComponentScope scope)
		{
			AddFromComponents(call, handlers, scope, component => component.SelectedData);
		}

		/// <summary>
		/// Adds what the object variables components of the found object(s) hold (e.g. their
		/// variable handlers) to the list, searching the components in the scope.
		/// </summary>
		private void AddFromComponents<T>(FormulaCall call, List<T> list, ComponentScope scope, System.Func<ObjectVariablesComponent, T> get)
		{
			List<GameObject> gameObjects = GetObjects(call);
			for (int goi = 0; goi < gameObjects.Count; goi++)
			{
				if (ComponentHelper.IsSingleScope(scope) == true)
				{
					ObjectVariablesComponent foundComponent = ComponentHelper.GetSingle<ObjectVariablesComponent>(gameObjects[goi],scope);
					if (foundComponent != null)
					{
						list.Add(get(foundComponent));
					}
				}
				else
				{
					ObjectVariablesComponent[] foundComponents = ComponentHelper.GetAll<ObjectVariablesComponent>(gameObjects[goi],scope);
					if (foundComponents != null)
					{
						for (int co = 0; co < foundComponents.Length; co++)
						{
							list.Add(get(foundComponents[co]));
						}
					}
				}
			}
			//pooling
			Maki.Pooling.GameObjectLists.Add(gameObjects);
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			if (FormulaObjectType.SelectedData == type)
			{
				return selectedData.ToString();
			}
			else if (FormulaObjectType.GridRoot == type)
			{
				return "Grid Root("+gridKey.ToString()+")";
			}
			else if (FormulaObjectType.GridCell == type)
			{
				return "Grid Cell("+gridIndex.gridKey.ToString()+")";
			}
			return type.ToString();
		}
	}
}
