/*
 * Editor helper of the old version (namespace Makinom.Editor): finds the project's schematic assets
 * through the asset database. It is editor code, so it sits here with the editor tool that calls it.
 */
using System.Collections.Generic;
using UnityEditor;

namespace Makinom.Editor
{
	public static class MakinomAssetHelper
	{
		/// <summary>
		/// All schematic assets of the project, in the asset database's order.
		/// </summary>
		public static List<MakinomSchematicAsset> GetAllSchematics()
		{
			List<MakinomSchematicAsset> list = new List<MakinomSchematicAsset>();
			string[] guids = AssetDatabase.FindAssets("t:MakinomSchematicAsset");
			for(int i = 0; i < guids.Length; i++)
			{
				MakinomSchematicAsset asset = AssetDatabase.LoadAssetAtPath<MakinomSchematicAsset>(AssetDatabase.GUIDToAssetPath(guids[i]));
				if(asset != null)
				{
					list.Add(asset);
				}
			}
			return list;
		}
	}
}
