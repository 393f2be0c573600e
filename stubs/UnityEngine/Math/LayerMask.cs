// Stand-in for Unity's LayerMask (UnityEngine): a 32-bit layer mask and the layer name table, written from the project's calls.
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		private int m_Mask;

		// the layer names; the built-in ones, more set by the host through EngineHost.SetLayerName
		private static readonly string[] layerNames = CreateLayerNames();

		private static string[] CreateLayerNames()
		{
			string[] names = new string[32];
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			return names;
		}

		internal static void SetLayerName(int layer, string name)
		{
			if(layer < 0 || layer > 31)
			{
				throw new ArgumentOutOfRangeException("layer", "A layer is 0 to 31.");
			}
			layerNames[layer] = string.IsNullOrEmpty(name) ? null : name;
		}

		public int value
		{
			get { return this.m_Mask; }
			set { this.m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask = new LayerMask();
			mask.m_Mask = intVal;
			return mask;
		}

		public static string LayerToName(int layer)
		{
			if(layer < 0 || layer > 31)
			{
				return "";
			}
			return layerNames[layer] ?? "";
		}

		public static int NameToLayer(string layerName)
		{
			if(layerName != null)
			{
				for(int i = 0; i < 32; i++)
				{
					if(layerNames[i] == layerName)
					{
						return i;
					}
				}
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			if(layerNames == null)
			{
				throw new ArgumentNullException("layerNames");
			}
			int mask = 0;
			for(int i = 0; i < layerNames.Length; i++)
			{
				int layer = NameToLayer(layerNames[i]);
				if(layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}
}
