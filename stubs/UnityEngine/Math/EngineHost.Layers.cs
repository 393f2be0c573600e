// Part of the stand-in's host entry (UnityEngine.EngineHost): the host names layers, as a Unity project's layer settings do.
using System;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// names a layer (0..31) for LayerMask.NameToLayer, LayerToName and GetMask; null or "" clears it
		public static void SetLayerName(int layer, string name)
		{
			LayerMask.SetLayerName(layer, name);
		}
	}
}
