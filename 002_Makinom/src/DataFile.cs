/*
 * The stored form of a data object: its XML text (see DataObject.cs for the form) under a name,
 * plus the assets the data refers to, so that they are found again by name when the text is read
 * back even if Resources doesn't know them.
 */
using System;
using UnityEngine;
using Makinom.XML;

namespace Makinom
{
	[Serializable]
	public class DataFile
	{
		[SerializeField]
		private string name = "";

		[SerializeField]
		private string xml = "";

		[SerializeField]
		private UnityEngine.Object[] assets = new UnityEngine.Object[0];

		public DataFile()
		{
		}

		/// <summary>
		/// A data file holding the XML text; its assets are found through Resources.
		/// </summary>
		public DataFile(string name, string xml)
		{
			this.name = name != null ? name : "";
			this.xml = xml != null ? xml : "";
		}

		/// <summary>
		/// A data file holding the XML text and the assets its data refers to.
		/// </summary>
		public DataFile(string name, string xml, UnityEngine.Object[] assets) : this(name, xml)
		{
			if(assets != null)
			{
				this.assets = assets;
			}
		}

		/// <summary>
		/// The name the data was stored under (e.g. the settings' file name).
		/// </summary>
		public string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// The XML text of the data.
		/// </summary>
		public string GetXML()
		{
			return this.xml;
		}

		/// <summary>
		/// Reads the XML text into a new data object; an empty file gives an empty data object.
		/// </summary>
		public DataObject ToDataObject()
		{
			if(string.IsNullOrEmpty(this.xml))
			{
				return new DataObject();
			}
			AssetLookUp lookUp = null;
			if(this.assets != null && this.assets.Length > 0)
			{
				lookUp = new AssetLookUp(this.assets);
			}
			return new XMLParser(this.xml, lookUp).Parse();
		}
	}
}
