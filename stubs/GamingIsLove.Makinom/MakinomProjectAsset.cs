// Stand-in for the newer version's project asset: version, save time and one data block per settings name; written from 004's calls.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace GamingIsLove.Makinom
{
	public class MakinomProjectAsset : ScriptableObject
	{
		public string Version = "";

		public string SaveTime = "";

		private Dictionary<string, DataObject> data = new Dictionary<string, DataObject>();

		/// <summary>The data block stored under the settings name, or null.</summary>
		public DataObject GetData(string name)
		{
			DataObject found;
			return this.data.TryGetValue(name, out found) ? found : null;
		}

		public void SetData(string name, DataObject value)
		{
			this.data[name] = value;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("version = ").Append(this.Version).Append("\nsaveTime = ").Append(this.SaveTime).Append("\n");
			List<string> names = new List<string>(this.data.Keys);
			names.Sort(StringComparer.Ordinal);
			foreach(string name in names)
			{
				builder.Append("[").Append(name).Append("]\n").Append(this.data[name]);
			}
			return builder.ToString();
		}
	}

	public class MakinomSchematicAsset : ScriptableObject
	{
		public string Version = "";

		public string SaveTime = "";

		private DataObject data = new DataObject();

		// the saved form of the data (SaveData)
		private string savedData = "";

		public void SetData(DataObject data)
		{
			this.data = data != null ? data : new DataObject();
		}

		public DataObject GetData()
		{
			return this.data;
		}

		/// <summary>Writes the data into the asset's saved form.</summary>
		public void SaveData(bool encrypt)
		{
			this.savedData = this.data.ToString();
		}

		public string SavedData
		{
			get { return this.savedData; }
		}

		public override string ToString()
		{
			return "version = " + this.Version + "\nsaveTime = " + this.SaveTime + "\n" + this.savedData;
		}
	}
}
