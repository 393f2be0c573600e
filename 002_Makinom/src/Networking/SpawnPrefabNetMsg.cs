/*
 * Network message describing a prefab instance for the server to create. Init fills it from a
 * prefab and transform values, and the message travels through Serialize and Deserialize. On the
 * receiving side, Spawn looks the prefab up by asset ID, instantiates it and network-spawns it.
 * Subclasses override Spawn and add their serialized fields after the base ones.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class SpawnPrefabNetMsg : MessageBase
	{
		/// <summary>
		/// Must match a prefab in ClientScene.prefabs, such as one added by NetworkPrefab.Register,
		/// or Spawn returns null.
		/// </summary>
		public NetworkHash128	assetID;
		public Vector3			position				= Vector3.zero;
		/// <summary>
		/// Euler angles in degrees, turned into a Quaternion when spawning.
		/// </summary>
		public Vector3			rotation				= Vector3.zero;
		public bool				setScale				= false;
		public Vector3			scale					= Vector3.one;
		public bool				setClientAuthority		= false;
		/// <summary>
		/// Not set by Init; it is echoed back unchanged in the Spawned reply.
		/// </summary>
		public int				spawnCallbackID			= -1;

		public void Init( GameObject prefab,
						Vector3 position,
						Vector3 rotation,
						bool setScale,
						Vector3 scale,
						bool setClientAuthority
						)
		{
			this.assetID = ComponentHelper.GetNetworkAssetID( prefab );
			this.position = position;
			this.rotation = rotation;
			this.setScale = setScale;
			this.scale = scale;
			this.setClientAuthority = setClientAuthority;
		}

		public virtual GameObject Spawn( NetworkConnection conn )
		{
			GameObject prefab;
			// An unknown asset ID yields null and sends no Spawned reply.
			if( ClientScene.prefabs.TryGetValue( assetID, out prefab ) && ( null != prefab ) )
			{
				GameObject o = UnityWrapper.Instantiate( prefab, position, Quaternion.Euler( rotation ) );
				if( setScale )
				{
					o.transform.localScale = scale;
				}
				
				if( setClientAuthority && (null != conn) )
				{
					NetworkServer.SpawnWithClientAuthority( o, conn );
				}
				else
				{
					NetworkServer.Spawn( o );
				}

				if( null != conn )
				{
					NetworkServer.SendToClient( conn.connectionId, NetMsgType.Spawned,
						new CallbackGameObjectNetMsg( o, spawnCallbackID ) );
				}

				return o;
			}
			else
				return null;
		}

		public override void Deserialize( NetworkReader reader )
		{
			assetID			= reader.ReadNetworkHash128();
			position		= reader.ReadVector3();
			rotation		= reader.ReadVector3();
			setScale		= reader.ReadBoolean();
			scale			= reader.ReadVector3();
			setClientAuthority	= reader.ReadBoolean();
			spawnCallbackID	= reader.ReadInt32();
		}

		public override void Serialize( NetworkWriter writer )
		{
			writer.Write( assetID );
			writer.Write( position );
			writer.Write( rotation );
			writer.Write( setScale );
			writer.Write( scale );
			writer.Write( setClientAuthority );
			writer.Write( spawnCallbackID );
		}
	}
}
