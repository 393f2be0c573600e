/*
 * A Makinom project: one data block (a DataFile) per settings file name, e.g. "guiBoxes" or
 * "menuSettings", plus the version that wrote it. Settings read their block in LoadProject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Makinom;

public class ProjectAsset : ScriptableObject
{
	[SerializeField]
	private string version = "";

	[SerializeField]
	private string[] filenames = new string[0];

	[SerializeField]
	private DataFile[] files = new DataFile[0];

	/// <summary>
	/// The version of the project's data.
	/// </summary>
	public string Version
	{
		get { return this.version; }
		set { this.version = value != null ? value : ""; }
	}

	/// <summary>
	/// The data block stored under the file name, or null.
	/// </summary>
	public DataFile GetData(string filename)
	{
		int index = Array.IndexOf(this.filenames, filename);
		return index >= 0 ? this.files[index] : null;
	}

	/// <summary>
	/// Stores the data block under the file name, replacing the one stored there; null removes it.
	/// </summary>
	public void SetData(string filename, DataFile file)
	{
		if(filename == null)
		{
			return;
		}
		List<string> names = new List<string>(this.filenames);
		List<DataFile> list = new List<DataFile>(this.files);
		int index = names.IndexOf(filename);
		if(index >= 0)
		{
			if(file != null)
			{
				list[index] = file;
			}
			else
			{
				names.RemoveAt(index);
				list.RemoveAt(index);
			}
		}
		else if(file != null)
		{
			names.Add(filename);
			list.Add(file);
		}
		this.filenames = names.ToArray();
		this.files = list.ToArray();
	}
}
