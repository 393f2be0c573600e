/*
 * Extends prefab spawning on the server with mounting. Before spawning, the instance is placed
 * under the child of parent found by childName. A Mount message then sends every client the same
 * parent and child name.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class SpawnAndMountPrefabNetMsg : SpawnPrefabNetMsg
	{
		public GameObject	parent		= null;
		public string		childName	= "";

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
				if( null != parent )
				{
					o.transform.SetParent( TransformHelper.GetChild( childName, parent.transform ) );
				}
				
				if( setClientAuthority && (null != conn) )
				{
					NetworkServer.SpawnWithClientAuthority( o, conn );
				}
				else
				{
					NetworkServer.Spawn( o );
				}

				// The requesting connection gets a Spawned message carrying the new object and
				// spawnCallbackID; a null connection gets none.
				if( null != conn )
				{
					NetworkServer.SendToClient( conn.connectionId, NetMsgType.Spawned,
						new CallbackGameObjectNetMsg( o, spawnCallbackID ) );
				}

				if( null != parent )
				{
					NetworkServer.SendToAll( NetMsgType.Mount, new MountNetMsg( o, parent, childName ) );
				}

				return o;
			}
			else
				return null;
		}

		public override void Deserialize( NetworkReader reader )
		{
			// Base fields are read first, then parent and childName, matching the order in
			// Serialize.
			base.Deserialize( reader );
			parent		= reader.ReadGameObject();
			childName	= reader.ReadString();
		}

		public override void Serialize( NetworkWriter writer )
		{
			base.Serialize( writer );
			writer.Write( parent );
			writer.Write( childName );
		}
	}
}
