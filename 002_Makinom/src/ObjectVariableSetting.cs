/*
 * The settings of an 'Object Variables' component that is added automatically to a game object
 * (e.g. the player or a scene object): local or shared by object ID, and the initial variables.
 */
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom
{
	public class ObjectVariableSetting : BaseData
	{
		[EditorHelp("Local Variables", "The game object uses local variables, i.e. they're only used by this game object and not saved.\n" +
			"If disabled, the variables are bound to the object ID.", "")]
		public bool localVariables = false;

		[EditorHelp("Object ID", "The ID of the object variables.\nGame objects with the same object ID share their variables.", "")]
		[EditorInfo(expandWidth = true)]
		[EditorLayout("localVariables", false, endCheckGroup = true)]
		public string objectID = "";

		[EditorHelp("Always Initialize", "The initial variables are set each time the component is initialized.\n" +
			"If disabled, they're only set when the variables are created.", "")]
		public bool alwaysInitialize = false;

		[EditorInfo(separator = true, titleLabel = "Initial Variables")]
		public SimpleVariableSetter initialVariables = new SimpleVariableSetter();

		public ObjectVariableSetting()
		{
		}

		/// <summary>
		/// Adds an 'Object Variables' component with these settings to the game object, unless it
		/// already has one; returns the game object's component.
		/// </summary>
		public ObjectVariablesComponent AddComponent(GameObject gameObject)
		{
			if(gameObject == null)
			{
				return null;
			}
			ObjectVariablesComponent component = gameObject.GetComponent<ObjectVariablesComponent>();
			if(component == null)
			{
				component = gameObject.AddComponent<ObjectVariablesComponent>();
				component.localVariables = this.localVariables;
				component.objectID = this.objectID;
				component.alwaysInitialize = this.alwaysInitialize;
				component.initialVariables = new SimpleVariableSetter();
				component.initialVariables.SetData(this.initialVariables.GetData());
			}
			return component;
		}
	}
}
