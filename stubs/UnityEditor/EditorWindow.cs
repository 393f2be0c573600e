// Stand-in for Unity's editor window and GUI (UnityEditor: EditorWindow, MenuItem, EditorGUILayout, EditorGUI, EditorStyles, MessageType): windows are kept as made and drawn when the host asks, the controls draw through GUILayout; written from 004's calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace UnityEditor
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class MenuItemAttribute : Attribute
	{
		public string menuItem;
		public bool validate;
		public int priority;

		public MenuItemAttribute(string itemName) : this(itemName, false, 1000) { }

		public MenuItemAttribute(string itemName, bool isValidateFunction) : this(itemName, isValidateFunction, 1000) { }

		public MenuItemAttribute(string itemName, bool isValidateFunction, int priority)
		{
			this.menuItem = itemName;
			this.validate = isValidateFunction;
			this.priority = priority;
		}
	}

	public enum MessageType
	{
		None = 0,
		Info = 1,
		Warning = 2,
		Error = 3
	}

	public class EditorWindow : ScriptableObject
	{
		private static readonly List<EditorWindow> s_Windows = new List<EditorWindow>();

		public GUIContent titleContent = new GUIContent("");

		public Vector2 minSize;

		/// <summary>Whether Show was called.</summary>
		public bool shown;

		/// <summary>
		/// Utility and focus are ignored and the window is not shown, unlike Unity's GetWindow,
		/// which opens it.
		/// </summary>
		public static T GetWindow<T>(bool utility, string title, bool focus) where T : EditorWindow
		{
			for(int i = 0; i < s_Windows.Count; i++)
			{
				if(s_Windows[i] is T)
				{
					return (T)s_Windows[i];
				}
			}
			T window = ScriptableObject.CreateInstance<T>();
			window.titleContent = new GUIContent(title);
			s_Windows.Add(window);
			return window;
		}

		public void Show()
		{
			this.shown = true;
		}

		/// <summary>Host-facing: draws the window once (its OnGUI in a GUI pass).</summary>
		public void DrawGUI()
		{
			MethodInfo onGUI = this.GetType().GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			GUI.BeginPass();
			try
			{
				if(onGUI != null)
				{
					onGUI.Invoke(this, null);
				}
			}
			finally
			{
				GUI.EndPass();
			}
		}

		/// <summary>Host-facing: runs the static method marked with the menu item, as the menu does.</summary>
		public static bool ExecuteMenuItem(string menuItem)
		{
			foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				// menu items sit in the assemblies that use the editor
				if(Array.Find(assembly.GetReferencedAssemblies(), n => n.Name == "UnityEditor") == null)
				{
					continue;
				}
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch(ReflectionTypeLoadException ex)
				{
					continue;
				}
				foreach(Type type in types)
				{
					foreach(MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					{
						foreach(MenuItemAttribute attribute in method.GetCustomAttributes(typeof(MenuItemAttribute), false))
						{
							if(attribute.menuItem == menuItem && !attribute.validate)
							{
								method.Invoke(null, null);
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>Host-facing: closes all windows.</summary>
		public static void Reset()
		{
			s_Windows.Clear();
		}
	}

	public static class EditorStyles
	{
		private static GUIStyle s_BoldLabel;

		public static GUIStyle boldLabel
		{
			get
			{
				if(s_BoldLabel == null)
				{
					s_BoldLabel = new GUIStyle(GUI.skin.label);
					s_BoldLabel.fontStyle = FontStyle.Bold;
				}
				return s_BoldLabel;
			}
		}
	}

	public static class EditorGUI
	{
		private static readonly Stack<bool> s_Enabled = new Stack<bool>();

		public static void BeginDisabledGroup(bool disabled)
		{
			s_Enabled.Push(GUI.enabled);
			GUI.enabled = GUI.enabled && !disabled;
		}

		public static void EndDisabledGroup()
		{
			GUI.enabled = s_Enabled.Count > 0 ? s_Enabled.Pop() : true;
		}
	}

	public static class EditorGUILayout
	{
		private static readonly Dictionary<string, UnityEngine.Object> s_Objects = new Dictionary<string, UnityEngine.Object>();

		/// <summary>Host-facing: the next object field with the label answers this object, as if it was picked.</summary>
		public static void QueueObject(string label, UnityEngine.Object obj)
		{
			s_Objects[label] = obj;
		}

		/// <summary>
		/// This stub returns an empty Rect, unlike Unity, which returns the rectangle of the group.
		/// </summary>
		public static Rect BeginVertical(params GUILayoutOption[] options)
		{
			GUILayout.BeginVertical(options);
			return new Rect();
		}

		public static void EndVertical()
		{
			GUILayout.EndVertical();
		}

		public static void HelpBox(string message, MessageType type)
		{
			// The type is ignored and a plain label is drawn, unlike Unity, which draws a box with
			// the type's icon.
			GUILayout.Label(message);
		}

		public static void Separator()
		{
			GUILayout.Space(6);
		}

		public static void LabelField(string label, string label2, params GUILayoutOption[] options)
		{
			GUILayout.Label(label + " " + label2, options);
		}

		/// <summary>
		/// The value changes only when the host has queued an object under this label, unlike
		/// Unity, where the user picks one in the field.
		/// </summary>
		public static UnityEngine.Object ObjectField(string label, UnityEngine.Object obj, Type objType, params GUILayoutOption[] options)
		{
			GUILayout.Label(label, options);
			UnityEngine.Object picked;
			if(s_Objects.TryGetValue(label, out picked))
			{
				s_Objects.Remove(label);
				if((object)picked == null || objType.IsInstanceOfType(picked))
				{
					GUI.changed = true;
					return picked;
				}
			}
			return obj;
		}

		public static bool Toggle(string label, bool value, params GUILayoutOption[] options)
		{
			return GUILayout.Toggle(value, label, options);
		}
	}
}
