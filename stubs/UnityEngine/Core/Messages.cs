// Part of the Unity stand-in's core: finds and calls message methods (Awake, Update, SendMessage targets, ...) by name through reflection, at any access level, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		// all instance methods named so on the type and its bases (down to, not including, Object), most derived first
		internal static MethodInfo[] Find(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if(!s_Cache.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo[]>();
				s_Cache[type] = byName;
			}
			MethodInfo[] methods;
			if(!byName.TryGetValue(name, out methods))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				HashSet<MethodInfo> seenBases = new HashSet<MethodInfo>();
				for(Type current = type; current != null && current != typeof(Object) && current != typeof(object); current = current.BaseType)
				{
					MethodInfo[] declared = current.GetMethods(Flags);
					for(int i = 0; i < declared.Length; i++)
					{
						MethodInfo method = declared[i];
						if(method.Name != name || method.IsGenericMethodDefinition || method.IsAbstract)
						{
							continue;
						}
						// an override is already represented by the most derived declaration
						MethodInfo baseDefinition = method.GetBaseDefinition();
						if(seenBases.Contains(baseDefinition))
						{
							continue;
						}
						seenBases.Add(baseDefinition);
						list.Add(method);
					}
				}
				methods = list.ToArray();
				byName[name] = methods;
			}
			return methods;
		}

		internal static bool Has(Object target, string name)
		{
			return Find(target.GetType(), name).Length > 0;
		}

		// picks the overload to call: with a value one parameter that takes it, else none (engine messages like Update take none); a null value takes none where there is one
		private static MethodInfo Pick(MethodInfo[] methods, object value, bool hasValue, out object[] args)
		{
			args = null;
			MethodInfo noParameter = null;
			MethodInfo oneParameter = null;
			for(int i = 0; i < methods.Length; i++)
			{
				ParameterInfo[] parameters = methods[i].GetParameters();
				if(parameters.Length == 0)
				{
					if(noParameter == null)
					{
						noParameter = methods[i];
					}
				}
				else if(parameters.Length == 1 && oneParameter == null)
				{
					Type parameterType = parameters[0].ParameterType;
					if(value == null ? !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null : parameterType.IsInstanceOfType(value))
					{
						oneParameter = methods[i];
					}
				}
			}
			if(hasValue && oneParameter != null && (value != null || noParameter == null))
			{
				args = new object[] { value };
				return oneParameter;
			}
			if(noParameter != null)
			{
				args = new object[0];
				return noParameter;
			}
			return null;
		}

		private static object Call(MethodInfo method, object target, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch(TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException ?? ex);
			}
			catch(Exception ex)
			{
				Debug.LogException(ex);
			}
			return null;
		}

		// sends a message without a value; a returned IEnumerator (e.g. from Start) runs as a coroutine
		internal static bool Send(Object target, string name)
		{
			return Send(target, name, null, false);
		}

		internal static bool Send(Object target, string name, object value, bool hasValue)
		{
			if((object)target == null || target.m_Destroyed)
			{
				return false;
			}
			MethodInfo[] methods = Find(target.GetType(), name);
			if(methods.Length == 0)
			{
				return false;
			}
			object[] args;
			MethodInfo method = Pick(methods, value, hasValue, out args);
			if(method == null)
			{
				return false;
			}
			object result = Call(method, target, args);
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour behaviour = target as MonoBehaviour;
			if(routine != null && (object)behaviour != null && !behaviour.m_Destroyed)
			{
				behaviour.StartCoroutine(routine);
			}
			return true;
		}

		// calls a method by name and hands back what it returned (StartCoroutine(string))
		internal static bool TryCallForResult(Object target, string name, object value, out object result)
		{
			result = null;
			MethodInfo[] methods = Find(target.GetType(), name);
			object[] args;
			MethodInfo method = Pick(methods, value, value != null, out args);
			if(method == null)
			{
				return false;
			}
			result = Call(method, target, args);
			return true;
		}

		// SendMessage on one GameObject: every MonoBehaviour on it that has the method (Unity skips inactive objects)
		internal static bool SendToGameObject(GameObject gameObject, string name, object value)
		{
			if((object)gameObject == null || gameObject.m_Destroyed || !gameObject.activeInHierarchy)
			{
				return false;
			}
			bool received = false;
			Component[] components = gameObject.m_Components.ToArray();
			for(int i = 0; i < components.Length; i++)
			{
				MonoBehaviour behaviour = components[i] as MonoBehaviour;
				if((object)behaviour != null && !behaviour.m_Destroyed && Has(behaviour, name))
				{
					if(Send(behaviour, name, value, true))
					{
						received = true;
					}
				}
			}
			return received;
		}
	}
}
