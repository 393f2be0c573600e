/*
 * Base of the project's settings (one per data block of the project asset). LoadProject reads the
 * block stored under Filename into the settings' fields; list settings (BaseListSettings) override
 * the list members.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public abstract class BaseSettings : BaseData
	{
		public BaseSettings()
		{
		}

		/// <summary>
		/// The name of the settings' data block in the project asset.
		/// </summary>
		public virtual string Filename
		{
			get { return ""; }
		}

		/// <summary>
		/// The data type of the settings' entries (used in messages and change notifications).
		/// </summary>
		public virtual object Type
		{
			get { return null; }
		}

		/// <summary>
		/// Whether the settings have general settings besides their entries.
		/// </summary>
		public virtual bool HasGeneralSettings
		{
			get { return false; }
		}

		/// <summary>
		/// Reads the settings from the project's data block stored under Filename; without a
		/// project or block, the settings keep their values.
		/// </summary>
		public void LoadProject(ProjectAsset project)
		{
			if(project != null)
			{
				DataFile file = project.GetData(this.Filename);
				if(file != null)
				{
					this.SetData(file.ToDataObject());
				}
			}
		}

		/// <summary>
		/// Called once Makinom has started and its handlers exist. Does nothing here.
		/// </summary>
		public virtual void Register()
		{
		}


		/*
		============================================================================
		List members
		============================================================================
		*/
		public virtual int Count
		{
			get { return 0; }
		}

		/// <summary>
		/// Adds a new entry; returns its index (-1 when the settings have no entries).
		/// </summary>
		public virtual int Add()
		{
			return -1;
		}

		/// <summary>
		/// Adds a copy of the entry at the index; returns the copy's index (-1 when the settings
		/// have no entries).
		/// </summary>
		public virtual int Copy(int index)
		{
			return -1;
		}

		public virtual void Remove(int index)
		{
		}

		public virtual void Move(int index, bool down)
		{
		}

		public virtual string GetName(int index)
		{
			return "";
		}

		public virtual string[] GetNames(bool addIndex)
		{
			return new string[0];
		}

		/// <summary>
		/// The names as popups show them; the plain names unless overridden.
		/// </summary>
		public virtual string[] GetTypedNames(bool addIndex)
		{
			return this.GetNames(addIndex);
		}

		public virtual BaseData GetSetting(int index)
		{
			return null;
		}

		/// <summary>
		/// Sets each entry's RealID to its index.
		/// </summary>
		public virtual void SetRealIDs()
		{
		}

		/// <summary>
		/// Sets each entry's RealID to its index in the list.
		/// </summary>
		protected void SetRealIDs(BaseIndexData[] list)
		{
			if(list != null)
			{
				for(int i = 0; i < list.Length; i++)
				{
					if(list[i] != null)
					{
						list[i].RealID = i;
					}
				}
			}
		}
	}
}
