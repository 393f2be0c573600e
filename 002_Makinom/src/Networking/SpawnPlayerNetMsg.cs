/*
 * Spawns a registered prefab on the server as the sending connection's player under
 * playerControllerID, then replies with the new object and spawnCallbackID.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class SpawnPlayerNetMsg : SpawnPrefabNetMsg
	{
		public short playerControllerID = 0;

		public override GameObject Spawn( NetworkConnection conn )
		{
			GameObject prefab;
			if( ClientScene.prefabs.TryGetValue( assetID, out prefab ) && ( null != prefab ) )
			{
				GameObject o = UnityWrapper.Instantiate( prefab, position, Quaternion.Euler( rotation ) );
				if( setScale )
				{
					o.transform.localScale = scale;
				}

				// This path needs a connection. The object becomes that connection's player
				// instead of going through Spawn or SpawnWithClientAuthority, and
				// setClientAuthority is not read.
				NetworkServer.AddPlayerForConnection( conn, o, playerControllerID );
				NetworkServer.SendToClient( conn.connectionId, NetMsgType.Spawned,
					new CallbackGameObjectNetMsg( o, spawnCallbackID ) );

				return o;
			}
			else
				return null;
		}

		public override void Deserialize( NetworkReader reader )
		{
			base.Deserialize( reader );
			playerControllerID = reader.ReadInt16();
		}

		public override void Serialize( NetworkWriter writer )
		{
			base.Serialize( writer );
			writer.Write( playerControllerID );
		}
	}
}
