// Part of the Unity stand-in's core: Object.Instantiate. Copies a GameObject tree and its components' serialized fields (public and [SerializeField], deep for [Serializable] classes, arrays and lists), with references into the copied tree pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class ObjectCloner
	{
		private const int MaxDepth = 10;
		private const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;
		private static readonly Dictionary<Type, FieldInfo[]> s_FieldCache = new Dictionary<Type, FieldInfo[]>();

		private sealed class ReferenceMap
		{
			public readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>(new ReferenceComparer());
		}

		private sealed class ReferenceComparer : IEqualityComparer<Object>
		{
			public bool Equals(Object x, Object y)
			{
				return object.ReferenceEquals(x, y);
			}

			public int GetHashCode(Object obj)
			{
				return RuntimeHelpers.GetHashCode(obj);
			}
		}

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, bool setPose, Vector3 position, Quaternion rotation)
		{
			if((object)original == null || original.m_Destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceObject = original as GameObject;
			if((object)sourceObject == null)
			{
				Component sourceComponent = original as Component;
				if((object)sourceComponent != null)
				{
					sourceObject = sourceComponent.m_GameObject;
				}
			}
			if((object)sourceObject == null)
			{
				return CloneLoose(original);
			}

			ReferenceMap references = new ReferenceMap();
			GameObject copy;
			CoreRuntime.s_Suspended++;
			try
			{
				List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
				copy = CloneTree(sourceObject, references, pairs);
				for(int i = 0; i < pairs.Count; i++)
				{
					CopyComponent(pairs[i].Key, pairs[i].Value, references);
				}
				copy.m_Name = sourceObject.m_Name + "(Clone)";

				Transform source = sourceObject.transform;
				Transform target = copy.transform;
				if((object)parent != null && !parent.m_Destroyed)
				{
					target.SetParent(parent, false);
					target.m_LocalScale = source.m_LocalScale;
					if(setPose)
					{
						target.position = position;
						target.rotation = rotation;
					}
					else if(worldPositionStays)
					{
						target.position = source.position;
						target.rotation = source.rotation;
					}
					else
					{
						target.m_LocalPosition = source.m_LocalPosition;
						target.m_LocalRotation = source.m_LocalRotation;
					}
				}
				else
				{
					target.m_LocalPosition = setPose ? position : source.position;
					target.m_LocalRotation = setPose ? rotation : source.rotation;
					target.m_LocalScale = source.m_LocalScale;
					CoreRuntime.SetSceneOfTree(copy, SceneManagement.SceneManager.HandleForNewObjects, false);
				}
			}
			finally
			{
				CoreRuntime.s_Suspended--;
			}
			CoreRuntime.RefreshTree(copy);

			if(original is GameObject)
			{
				return copy;
			}
			Object mapped;
			return references.map.TryGetValue(original, out mapped) ? mapped : null;
		}

		// creates the copy of a GameObject tree with empty components of the same types
		private static GameObject CloneTree(GameObject source, ReferenceMap references, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.m_Name);
			copy.m_ActiveSelf = source.m_ActiveSelf;
			copy.m_Tag = source.m_Tag;
			copy.m_Layer = source.m_Layer;
			copy.hideFlags = source.hideFlags;
			references.map[source] = copy;

			Transform sourceTransform = source.transform;
			Transform copyTransform = copy.transform;
			if(sourceTransform.GetType() != typeof(Transform))
			{
				copyTransform = CoreRuntime.ReplaceTransform(copy, sourceTransform.GetType());
			}
			copyTransform.m_LocalPosition = sourceTransform.m_LocalPosition;
			copyTransform.m_LocalRotation = sourceTransform.m_LocalRotation;
			copyTransform.m_LocalScale = sourceTransform.m_LocalScale;
			references.map[sourceTransform] = copyTransform;
			pairs.Add(new KeyValuePair<Component, Component>(sourceTransform, copyTransform));

			for(int i = 1; i < source.m_Components.Count; i++)
			{
				Component sourceComponent = source.m_Components[i];
				if(sourceComponent.m_Destroyed)
				{
					continue;
				}
				Component copyComponent = (Component)CreateInstance(sourceComponent.GetType());
				CoreRuntime.Attach(copy, copyComponent);
				references.map[sourceComponent] = copyComponent;
				pairs.Add(new KeyValuePair<Component, Component>(sourceComponent, copyComponent));
			}

			for(int i = 0; i < sourceTransform.m_Children.Count; i++)
			{
				Transform child = sourceTransform.m_Children[i];
				if(child.m_Destroyed)
				{
					continue;
				}
				GameObject childCopy = CloneTree(child.m_GameObject, references, pairs);
				childCopy.transform.SetParent(copyTransform, false);
			}
			return copy;
		}

		private static void CopyComponent(Component source, Component target, ReferenceMap references)
		{
			Behaviour sourceBehaviour = source as Behaviour;
			if((object)sourceBehaviour != null)
			{
				((Behaviour)target).m_Enabled = sourceBehaviour.m_Enabled;
			}
			target.hideFlags = source.hideFlags;
			CopyFields(source, target, references, 0);
		}

		// Instantiate of an Object that is not part of a GameObject (ScriptableObject, material, ...)
		private static Object CloneLoose(Object original)
		{
			Object copy = (Object)CreateInstance(original.GetType());
			CopyFields(original, copy, new ReferenceMap(), 0);
			copy.m_Name = original.m_Name + "(Clone)";
			copy.hideFlags = original.hideFlags;
			if(copy is ScriptableObject)
			{
				Messages.Send(copy, "Awake");
				Messages.Send(copy, "OnEnable");
			}
			return copy;
		}

		// a new instance through the parameterless constructor where there is one, so that field initializers run
		private static object CreateInstance(Type type)
		{
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch(MissingMethodException)
			{
				object instance = RuntimeHelpers.GetUninitializedObject(type);
				Object engineObject = instance as Object;
				if((object)engineObject != null)
				{
					engineObject.m_InstanceID = CoreRuntime.NextInstanceID();
					engineObject.m_Name = "";
					CoreRuntime.RegisterObject(engineObject);
				}
				return instance;
			}
		}

		// the fields that Instantiate copies: of the stand-in's own types every field that is not [NonSerialized];
		// of the project's types the ones Unity serializes (public or [SerializeField], not [NonSerialized], not readonly)
		private static FieldInfo[] GetFields(Type type)
		{
			FieldInfo[] fields;
			if(s_FieldCache.TryGetValue(type, out fields))
			{
				return fields;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			for(Type current = type; current != null && current != typeof(object); current = current.BaseType)
			{
				if(current == typeof(Object) || current == typeof(Component) || current == typeof(Behaviour) ||
					current == typeof(MonoBehaviour) || current == typeof(Transform) || current == typeof(ScriptableObject))
				{
					break;
				}
				bool engineType = current.Assembly == s_EngineAssembly;
				FieldInfo[] declared = current.GetFields(DeclaredFields);
				for(int i = 0; i < declared.Length; i++)
				{
					FieldInfo field = declared[i];
					if(field.IsLiteral || field.IsNotSerialized || typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						continue;
					}
					if(!engineType)
					{
						if(field.IsInitOnly || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)))
						{
							continue;
						}
						Type fieldType = field.FieldType;
						if(fieldType == typeof(object) || fieldType.IsInterface || (fieldType.IsAbstract && !typeof(Object).IsAssignableFrom(fieldType)))
						{
							continue;
						}
					}
					list.Add(field);
				}
			}
			fields = list.ToArray();
			s_FieldCache[type] = fields;
			return fields;
		}

		private static void CopyFields(object source, object target, ReferenceMap references, int depth)
		{
			ISerializationCallbackReceiver sourceReceiver = source as ISerializationCallbackReceiver;
			if(sourceReceiver != null)
			{
				try
				{
					sourceReceiver.OnBeforeSerialize();
				}
				catch(Exception ex)
				{
					Debug.LogException(ex);
				}
			}
			FieldInfo[] fields = GetFields(source.GetType());
			for(int i = 0; i < fields.Length; i++)
			{
				FieldInfo field = fields[i];
				bool engineField = field.DeclaringType.Assembly == s_EngineAssembly;
				object value = field.GetValue(source);
				object copy;
				if(CloneValue(value, engineField, references, depth, out copy))
				{
					field.SetValue(target, copy);
				}
			}
			ISerializationCallbackReceiver targetReceiver = target as ISerializationCallbackReceiver;
			if(targetReceiver != null)
			{
				try
				{
					targetReceiver.OnAfterDeserialize();
				}
				catch(Exception ex)
				{
					Debug.LogException(ex);
				}
			}
		}

		// false: the value is not serialized and the target keeps what its constructor gave it
		private static bool CloneValue(object value, bool engineRule, ReferenceMap references, int depth, out object copy)
		{
			copy = null;
			// A null value stays null here. Unity doesn't keep null for fields of [Serializable]
			// classes, so in Unity such a field comes out of Instantiate as a new default
			// instance.
			if(value == null)
			{
				return true;
			}
			Object engineObject = value as Object;
			if((object)engineObject != null)
			{
				Object mapped;
				copy = references.map.TryGetValue(engineObject, out mapped) ? mapped : engineObject;
				return true;
			}
			Type type = value.GetType();
			if(type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type.IsValueType)
			{
				copy = value;
				return true;
			}
			if(value is Delegate)
			{
				return false;
			}
			if(depth >= MaxDepth)
			{
				copy = value;
				return true;
			}
			if(type.IsArray)
			{
				Array array = (Array)value;
				// A multidimensional array is copied with a shallow Clone here, in project scripts
				// too. Unity doesn't serialize multidimensional arrays, so there the clone's field
				// keeps its initial value.
				if(array.Rank != 1)
				{
					copy = array.Clone();
					return true;
				}
				// An element whose value isn't serialized is left null in the new array. For an
				// array of a class without [Serializable], the copy therefore has the same length
				// and holds nulls. Unity doesn't serialize such a field, and the clone keeps its
				// initial value.
				Array newArray = Array.CreateInstance(type.GetElementType(), array.Length);
				for(int i = 0; i < array.Length; i++)
				{
					object element;
					if(CloneValue(array.GetValue(i), engineRule, references, depth + 1, out element))
					{
						newArray.SetValue(element, i);
					}
				}
				copy = newArray;
				return true;
			}
			if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList newList = (IList)Activator.CreateInstance(type);
				for(int i = 0; i < list.Count; i++)
				{
					object element;
					// An element that isn't serialized is added as null, so a list of a class
					// without [Serializable] keeps its count but holds nulls. Unity skips such a
					// field entirely, and the clone keeps its initial list.
					newList.Add(CloneValue(list[i], engineRule, references, depth + 1, out element) ? element : null);
				}
				copy = newList;
				return true;
			}
			if(type.Assembly == s_EngineAssembly)
			{
				object newObject = CreateInstance(type);
				CopyFields(value, newObject, references, depth + 1);
				copy = newObject;
				return true;
			}
			if(engineRule)
			{
				IDictionary dictionary = value as IDictionary;
				if(dictionary != null && type.GetConstructor(Type.EmptyTypes) != null)
				{
					IDictionary newDictionary = (IDictionary)Activator.CreateInstance(type);
					foreach(DictionaryEntry entry in dictionary)
					{
						object element;
						newDictionary[entry.Key] = CloneValue(entry.Value, engineRule, references, depth + 1, out element) ? element : null;
					}
					copy = newDictionary;
					return true;
				}
				copy = value;
				return true;
			}
			if(type.IsSerializable && !type.IsAbstract && type.Assembly != typeof(object).Assembly)
			{
				object newObject = CreateInstance(type);
				CopyFields(value, newObject, references, depth + 1);
				copy = newObject;
				return true;
			}
			return false;
		}
	}
}
