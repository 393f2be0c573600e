/*
 * Makes a game object a scene object: it shows the name, description and icon of a scene object
 * (e.g. in tooltips and interaction HUDs), with the component's own custom text codes replaced
 * first and the scene object's codes after them. Its type content is the scene object's type,
 * wrapped so that the type's texts get the same replacements. The component only counts while
 * it's active and its conditions are valid (SceneObjectActive). On start it adds the scene
 * object's object variables (if used); the cursor entering or leaving the object (e.g. as a
 * tooltip) is tracked by CursorEnter and CursorExit, which show and reset its cursor change.
 */
using UnityEngine;

namespace Makinom.Behaviours
{
	[AddComponentMenu("Makinom/Scene Object")]
	public class SceneObjectComponent : BaseConditionComponent, IContent, ICustomTextCodes
	{
		/// <summary>
		/// The ID of the scene object (see 'Scene Objects' in the project) used by this object.
		/// </summary>
		public int sceneObjectID = 0;

		/// <summary>
		/// Text codes replaced in the scene object's texts, before the scene object's own codes.
		/// </summary>
		public SceneObjectTextCode[] customTextCode = new SceneObjectTextCode[0];

		private bool cursorOver = false;

		private bool variablesAdded = false;

		/// <summary>
		/// The scene object of the set ID.
		/// </summary>
		public SceneObject SceneObject
		{
			get { return Maki.SceneObjects.Get(sceneObjectID); }
		}

		/// <summary>
		/// True while the component is enabled on an active game object and its conditions are
		/// valid.
		/// </summary>
		public bool SceneObjectActive
		{
			get
			{
				return this != null && enabled && gameObject.activeInHierarchy && CheckConditions();
			}
		}

		/// <summary>
		/// True while the cursor is over this scene object (e.g. it's the current tooltip).
		/// </summary>
		public bool CursorOver
		{
			get { return cursorOver; }
		}

		protected override void Start()
		{
			base.Start();
			AddObjectVariables();
		}

		/// <summary>
		/// Adds the scene object's object variables to the game object if the scene object uses
		/// them.
		/// </summary>
		private void AddObjectVariables()
		{
			if (!variablesAdded)
			{
				SceneObject sceneObject = SceneObject;
				if (sceneObject != null && sceneObject.useObjectVariables && sceneObject.objectVariables != null)
				{
					variablesAdded = true;
					sceneObject.objectVariables.AddComponent(gameObject);
				}
			}
		}

		/// <summary>
		/// Uses another scene object.
		/// </summary>
		public void LoadSceneObject(int id)
		{
			sceneObjectID = id;
			variablesAdded = false;
			AddObjectVariables();
			if (cursorOver)
			{
				// the tooltip shows the new scene object
				Maki.GUI.FireHUDUpdate();
			}
		}

		public void CursorEnter()
		{
			cursorOver = true;
			SceneObject sceneObject = SceneObject;
			if (sceneObject != null)
			{
				sceneObject.Cursor.SetCursor();
			}
		}

		public void CursorExit()
		{
			cursorOver = false;
			SceneObject sceneObject = SceneObject;
			if (sceneObject != null)
			{
				sceneObject.Cursor.ResetCursor();
			}
		}

		/// <summary>
		/// The portrait of a portrait type of the scene object, or null.
		/// </summary>
		public Portrait GetPortrait(int typeID)
		{
			SceneObject sceneObject = SceneObject;
			return sceneObject != null ? sceneObject.GetPortrait(typeID) : null;
		}

		/// <summary>
		/// Replaces the component's and the scene object's custom text codes in the text.
		/// </summary>
		public string ReplaceCustomTextCodes(string text)
		{
			ReplaceCustomTextCodes(ref text);
			return text;
		}

		public void ReplaceCustomTextCodes(ref string text)
		{
			if (text != null)
			{
				for (int i = 0; i < customTextCode.Length; i++)
				{
					if (customTextCode[i] != null)
					{
						customTextCode[i].Replace(ref text);
					}
				}
				SceneObject sceneObject = SceneObject;
				if (sceneObject != null)
				{
					sceneObject.ReplaceCustomTextCodes(ref text);
				}
			}
		}

		/*
		============================================================================
		Content functions
		============================================================================
		*/
		public int ID
		{
			get { return sceneObjectID; }
		}

		public string Name
		{
			get
			{
				SceneObject sceneObject = SceneObject;
				return sceneObject != null ? ReplaceCustomTextCodes(sceneObject.Name) : "";
			}
		}

		public string ShortName
		{
			get
			{
				SceneObject sceneObject = SceneObject;
				return sceneObject != null ? ReplaceCustomTextCodes(sceneObject.ShortName) : "";
			}
		}

		public string Description
		{
			get
			{
				SceneObject sceneObject = SceneObject;
				return sceneObject != null ? ReplaceCustomTextCodes(sceneObject.Description) : "";
			}
		}

		public string IconTextCode
		{
			get
			{
				SceneObject sceneObject = SceneObject;
				return sceneObject != null ? sceneObject.IconTextCode : "";
			}
		}

		public Texture Icon
		{
			get
			{
				SceneObject sceneObject = SceneObject;
				return sceneObject != null ? sceneObject.Icon : null;
			}
		}

		public GUIContent GUIContent
		{
			get
			{
				SceneObject sceneObject = SceneObject;
				if (sceneObject != null)
				{
					GUIContent content = sceneObject.GUIContent;
					content.text = ReplaceCustomTextCodes(content.text);
					return content;
				}
				return new GUIContent("");
			}
		}

		public int TypeID
		{
			get
			{
				SceneObject sceneObject = SceneObject;
				return sceneObject != null ? sceneObject.TypeID : 0;
			}
		}

		public IContentSimple TypeContent
		{
			get
			{
				SceneObject sceneObject = SceneObject;
				if (sceneObject != null)
				{
					SceneObjectType type = Maki.SceneObjectTypes.Get(sceneObject.TypeID);
					if (type != null)
					{
						return new SceneObjectTypeWrapper(type, this);
					}
				}
				return null;
			}
		}
	}
}
