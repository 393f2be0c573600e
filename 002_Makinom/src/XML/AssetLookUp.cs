/*
 * Finds the assets named in data by their name. The XML parser hands it to the asset references
 * it reads; a reference that it can't find (or that has no look up) is loaded through Resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Makinom;

namespace Makinom.XML
{
	public class AssetLookUp
	{
		private List<UnityEngine.Object> assets = new List<UnityEngine.Object>();

		public AssetLookUp()
		{
		}

		public AssetLookUp(IEnumerable<UnityEngine.Object> assets)
		{
			if(assets != null)
			{
				foreach(UnityEngine.Object asset in assets)
				{
					this.Add(asset);
				}
			}
		}

		/// <summary>
		/// Adds an asset that data can name.
		/// </summary>
		public void Add(UnityEngine.Object asset)
		{
			if(asset != null && !this.assets.Contains(asset))
			{
				this.assets.Add(asset);
			}
		}

		/// <summary>
		/// The first asset with the name that is of the type, or null.
		/// </summary>
		public virtual UnityEngine.Object Find(string name, Type type)
		{
			for(int i = 0; i < this.assets.Count; i++)
			{
				if(this.assets[i] != null &&
					(this.assets[i].name == name || DataObject.GetAssetName(this.assets[i]) == name) &&
					(type == null || type.IsInstanceOfType(this.assets[i])))
				{
					return this.assets[i];
				}
			}
			return null;
		}
	}
}
