/*
 * Holds the loaded settings of the project: one instance per settings type that MakiCore was
 * initialized with (e.g. GameSettings, MenuSettings), read from the current ProjectAsset. Settings
 * are created in the registered order, each through its constructor taking the ProjectAsset, or
 * through its parameterless constructor followed by LoadProject. LoadData creates them all anew
 * from the current ProjectAsset; Get returns the loaded instance of a type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Makinom
{
	public class DataHandler
	{
		private ProjectAsset projectAsset;

		private SecurityHandler security;

		// the settings types in the order they are loaded
		private List<Type> types = new List<Type>();

		private Dictionary<Type, BaseSettings> settings = new Dictionary<Type, BaseSettings>();

		// the types loaded in the current LoadData pass, and the ones being created right now
		private HashSet<Type> loadedThisPass = new HashSet<Type>();

		private HashSet<Type> creating = new HashSet<Type>();

		private bool loading = false;

		// the project the security handler last checked, and its answer
		private ProjectAsset checkedProject;

		private bool projectAllowed = false;

		public DataHandler(ProjectAsset project, SecurityHandler security, Type[] settingsTypes)
		{
			this.projectAsset = project;
			this.security = security;
			if(settingsTypes != null)
			{
				for(int i = 0; i < settingsTypes.Length; i++)
				{
					this.Register(settingsTypes[i]);
				}
			}
		}

		/// <summary>
		/// The project the settings are read from. Setting it doesn't reload the data; call
		/// LoadData for that.
		/// </summary>
		public ProjectAsset ProjectAsset
		{
			get { return this.projectAsset; }
			set { this.projectAsset = value; }
		}

		/// <summary>
		/// Adds a settings type to the ones loaded by LoadData (types that aren't settings and
		/// types already added are ignored).
		/// </summary>
		public void Register(Type type)
		{
			if(type != null && typeof(BaseSettings).IsAssignableFrom(type) &&
				!type.IsAbstract && !this.types.Contains(type))
			{
				this.types.Add(type);
			}
		}

		/// <summary>
		/// Creates every registered settings type anew from the current project, in the registered
		/// order. A settings type reached through Get while an earlier one loads (e.g. MenuSettings
		/// reading older data into the GUI box settings) is created at that point, so it is
		/// already the newly loaded instance.
		/// </summary>
		public void LoadData()
		{
			bool wasLoading = this.loading;
			this.loading = true;
			this.loadedThisPass.Clear();
			try
			{
				for(int i = 0; i < this.types.Count; i++)
				{
					if(!this.loadedThisPass.Contains(this.types[i]))
					{
						this.Load(this.types[i]);
					}
				}
			}
			finally
			{
				this.loading = wasLoading;
				this.loadedThisPass.Clear();
			}
		}

		/// <summary>
		/// The loaded settings of the type. A type that wasn't loaded yet (or not yet in a running
		/// LoadData) is loaded now. Null while the type's own constructor runs.
		/// </summary>
		public T Get<T>() where T : BaseSettings
		{
			Type type = typeof(T);
			BaseSettings value;
			if(this.loading && !this.loadedThisPass.Contains(type))
			{
				if(this.creating.Contains(type))
				{
					return null;
				}
				this.Register(type);
				return this.Load(type) as T;
			}
			if(this.settings.TryGetValue(type, out value))
			{
				return value as T;
			}
			this.Register(type);
			return this.Load(type) as T;
		}

		/// <summary>
		/// Creates the settings of the type from the project and stores them. If reading the
		/// project fails, the error is logged and the settings are created with their defaults.
		/// </summary>
		private BaseSettings Load(Type type)
		{
			if(this.creating.Contains(type))
			{
				return null;
			}
			ProjectAsset project = this.AllowedProject;
			this.creating.Add(type);
			BaseSettings value = null;
			try
			{
				value = TryCreate(type, project);
				if(value == null && project != null)
				{
					value = TryCreate(type, null);
				}
			}
			finally
			{
				this.creating.Remove(type);
			}
			if(value != null)
			{
				this.settings[type] = value;
				if(this.loading)
				{
					this.loadedThisPass.Add(type);
				}
			}
			return value;
		}

		/// <summary>
		/// The current project if the security handler lets it be loaded, otherwise null (the
		/// settings get their defaults). Each project is checked once.
		/// </summary>
		private ProjectAsset AllowedProject
		{
			get
			{
				if(this.projectAsset == null)
				{
					return null;
				}
				if(!object.ReferenceEquals(this.checkedProject, this.projectAsset))
				{
					this.checkedProject = this.projectAsset;
					this.projectAllowed = this.security == null || this.security.CanLoad(this.projectAsset);
				}
				return this.projectAllowed ? this.projectAsset : null;
			}
		}

		/// <summary>
		/// Create, with errors logged instead of thrown (null then).
		/// </summary>
		private static BaseSettings TryCreate(Type type, ProjectAsset project)
		{
			try
			{
				return Create(type, project);
			}
			catch(Exception ex)
			{
				Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
				Debug.LogError("Loading " + type.Name + " failed: " + inner.Message + "\n" + inner.StackTrace);
				return null;
			}
		}

		/// <summary>
		/// A new instance of the settings type: through its constructor taking a ProjectAsset
		/// (which reads the project itself), or its parameterless constructor and LoadProject.
		/// </summary>
		private static BaseSettings Create(Type type, ProjectAsset project)
		{
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
			ConstructorInfo constructor = type.GetConstructor(flags, null, new Type[] { typeof(ProjectAsset) }, null);
			if(constructor != null)
			{
				return (BaseSettings)constructor.Invoke(new object[] { project });
			}
			constructor = type.GetConstructor(flags, null, Type.EmptyTypes, null);
			if(constructor != null)
			{
				BaseSettings value = (BaseSettings)constructor.Invoke(null);
				value.LoadProject(project);
				return value;
			}
			Debug.LogError(type.Name + " has no constructor taking a project or no parameters.");
			return null;
		}
	}
}
