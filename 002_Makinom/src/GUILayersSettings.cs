/*
 * Holds the project's interface layer list: after loading it adds one default layer if the list is
 * empty, then assigns IDs. InitUIMatrices sets up each layer's matrix.
 */
using System;
using UnityEngine;

namespace Makinom
{
	public class GUILayersSettings : BaseListSettings<GUILayerSetting>
	{
        public GUILayersSettings(ProjectAsset project)
		{
			LoadProject(project);

			if (0 == data.Length)
			{
				data = new GUILayerSetting[] {
					new GUILayerSetting("Default Layer")
				};
			}

			// IDs are assigned after the default is added, so the default gets one too.
			SetRealIDs(data);
		}

		public override GUILayerSetting CreateNew(string name)
		{
			return new GUILayerSetting(name);
		}

		public override string Filename
		{
			get { return "guiLayers"; }
		}

		public override object Type
		{
			get { return DataType.GUILayerSettings; }
		}

		public void InitUIMatrices()
		{
			for (int i = 0; i < data.Length; i++)
			{
				data[i].InitializeMatrix();
			}
		}
	}
}
