// Stand-in for the newer version's data assets and asset selections (IMakinomGenericAsset, MakinomGenericAsset<V>, BaseIndexData, AssetSource, AssetSelection<T>): each asset keeps a GUID and the data set on it; written from 004's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamingIsLove.Makinom
{
	/// <summary>The editor's settings of a data asset: its GUID.</summary>
	public class AssetEditorSettings
	{
		public string GUID = System.Guid.NewGuid().ToString("N");
	}

	public interface IMakinomGenericAsset
	{
		AssetEditorSettings EditorSettings { get; }

		void SetData(DataObject data);

		DataObject GetData();
	}

	/// <summary>Base of the data an asset holds: keeps the data set on it.</summary>
	public class BaseIndexData
	{
		private DataObject data = new DataObject();

		public BaseIndexData()
		{
		}

		public virtual void SetData(DataObject data)
		{
			this.data = data != null ? data : new DataObject();
		}

		public virtual DataObject GetData()
		{
			return this.data;
		}
	}

	public abstract class MakinomGenericAsset<V> : ScriptableObject, IMakinomGenericAsset where V : BaseIndexData, new()
	{
		private AssetEditorSettings editorSettings = new AssetEditorSettings();

		public V Settings = new V();

		public AssetEditorSettings EditorSettings
		{
			get { return this.editorSettings; }
		}

		public void SetData(DataObject data)
		{
			this.Settings.SetData(data);
		}

		public DataObject GetData()
		{
			return this.Settings.GetData();
		}

		public override string ToString()
		{
			return this.GetType().FullName + " " + this.editorSettings.GUID + "\n" + this.GetData().ToString();
		}
	}

	/// <summary>A reference to an asset, stored in data as {"asset": asset, "guid": GUID of a data asset}.</summary>
	public abstract class AssetSource
	{
		public abstract DataObject GetData();
	}

	public class AssetSelectionSettings<T> where T : UnityEngine.Object
	{
		public T EditorAsset;
	}

	public class AssetSelection<T> : AssetSource where T : UnityEngine.Object
	{
		public AssetSelectionSettings<T> settings = new AssetSelectionSettings<T>();

		public AssetSelection()
		{
		}

		public override DataObject GetData()
		{
			DataObject data = new DataObject();
			if(this.settings.EditorAsset != null)
			{
				data.SetAsset("asset", this.settings.EditorAsset);
				IMakinomGenericAsset generic = this.settings.EditorAsset as IMakinomGenericAsset;
				if(generic != null)
				{
					data.Set("guid", generic.EditorSettings.GUID);
				}
			}
			return data;
		}

		public void SetData(DataObject data)
		{
			this.settings.EditorAsset = data != null ? data.GetAsset("asset") as T : null;
		}
	}

	/// <summary>Where a variable comes from.</summary>
	public enum VariableOriginType
	{
		Local = 0, LocalList = 1, Global = 2, GlobalList = 3, Object = 4, ObjectList = 5,
		ObjectID = 6, ObjectIDList = 7, Selected = 8, SelectedList = 9
	}
}
