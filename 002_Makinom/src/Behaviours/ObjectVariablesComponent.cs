/*
 * Holds the variables (and selected data) of a game object. Local variables belong to this component
 * alone; otherwise they are the game's object variables of the object ID, shared by every component
 * with that ID and kept in save games. The initial variables are set when the handler is first used:
 * for local variables once per component, for object IDs only when the game doesn't hold variables
 * for the ID yet, or each time if 'Always Initialize' is set.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Object Variables")]
	public class ObjectVariablesComponent : MonoBehaviour
	{
		/// <summary>
		/// The variables belong to this component only (not stored by object ID).
		/// </summary>
		public bool localVariables = false;

		/// <summary>
		/// The object ID the game stores the variables under (not used by local variables).
		/// </summary>
		public string objectID = "";

		/// <summary>
		/// Set the initial variables each time the component is initialized, even if the game already
		/// holds variables for the object ID.
		/// </summary>
		public bool alwaysInitialize = false;

		/// <summary>
		/// Variables set when the component is initialized.
		/// </summary>
		public SimpleVariableSetter initialVariables = new SimpleVariableSetter();

		private VariableHandler handler = null;

		private SelectedDataHandler selectedData = null;

		/// <summary>
		/// Not in Awake: a component added by code gets its settings after AddComponent.
		/// </summary>
		private void Start()
		{
			Initialize();
		}

		/// <summary>
		/// Gets the handler and sets the initial variables (once).
		/// </summary>
		private void Initialize()
		{
			if (handler == null)
			{
				if (localVariables)
				{
					handler = new VariableHandler();
					SetInitialVariables();
				}
				else
				{
					// checked before the game creates the handler for the ID
					bool exists = Maki.Game.ObjectVariablesExist(objectID);
					handler = Maki.Game.GetObjectVariables(objectID);
					if (alwaysInitialize || !exists)
					{
						SetInitialVariables();
					}
				}
			}
		}

		private void SetInitialVariables()
		{
			if (initialVariables != null && initialVariables.variable.Length > 0)
			{
				initialVariables.SetVariables(handler, new DataCall(gameObject));
			}
		}

		/// <summary>
		/// The variables of this game object.
		/// </summary>
		public VariableHandler Handler
		{
			get
			{
				Initialize();
				return handler;
			}
		}

		/// <summary>
		/// The selected data of this game object (local, or the game's for the object ID).
		/// </summary>
		public SelectedDataHandler SelectedData
		{
			get
			{
				if (selectedData == null)
				{
					selectedData = localVariables ?
						new SelectedDataHandler() :
						Maki.Game.GetObjectSelectedData(objectID);
				}
				return selectedData;
			}
		}
	}
}
