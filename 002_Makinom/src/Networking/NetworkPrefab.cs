/*
 * Holds a prefab setting and adds it to, or removes it from, UNET's client-side list of spawnable
 * prefabs.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class NetworkPrefab : BaseData
	{
		[EditorHelpAttribute( "Prefab", "Select the prefab that will be registered.\nThe prefab must have a 'NetworkIdentity' component attached at its root.", "" )]
		public AssetSource<GameObject>	prefab = new AssetSource<GameObject>();

		public override void SetData( DataObject data )
		{
			base.SetData( data );
			this.prefab.Upgrade( data, "prefab" );
		}

		public void Register()
		{
			GameObject asset = (GameObject)this.prefab;
			// Only a loaded prefab with a NetworkIdentity on its root object is registered; a
			// missing asset or component is skipped without error.
			if( ( null != asset ) && ( null != asset.GetComponent<NetworkIdentity>() ) )
			{
				ClientScene.RegisterPrefab( asset );
			}
		}

		public void Unregister()
		{
			GameObject asset = (GameObject)this.prefab;
			if( ( null != asset ) && ( null != asset.GetComponent<NetworkIdentity>() ) )
			{
				ClientScene.UnregisterPrefab( asset );
			}
		}
	}
}
