// Stand-in for Unity's ScriptableObject (UnityEngine): a data object made by CreateInstance, which gets Awake and OnEnable like Unity sends them, written from the project's calls.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public ScriptableObject()
		{
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			if(type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
			{
				Debug.LogError("Instance of " + (type != null ? type.Name : "null") + " couldn't be created because it is not a ScriptableObject type.");
				return null;
			}
			ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
			Messages.Send(instance, "Awake");
			if(!instance.m_Destroyed)
			{
				Messages.Send(instance, "OnEnable");
			}
			return instance;
		}
	}
}
