/*
 * A schematic stored as an asset: the schematic's data in one data block. A Schematic is created
 * from it with new Schematic(asset).
 */
using System;
using UnityEngine;
using Makinom;

public class MakinomSchematicAsset : ScriptableObject
{
	[SerializeField]
	private DataFile data = new DataFile("schematic", "");

	/// <summary>
	/// The schematic's data block.
	/// </summary>
	public DataFile GetData()
	{
		return this.data;
	}

	/// <summary>
	/// Replaces the schematic's data block.
	/// </summary>
	public void SetData(DataFile file)
	{
		this.data = file != null ? file : new DataFile("schematic", "");
	}
}
