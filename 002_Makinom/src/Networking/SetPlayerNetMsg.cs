/*
 * Network message that swaps a connection's player object on the server. It can copy position,
 * rotation and scale from the old player and destroy the old player afterwards. SetPlayer applies
 * the fields, while Serialize and Deserialize carry them in one fixed order.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class SetPlayerNetMsg : MessageBase
	{
		public GameObject	newPlayer;
		public GameObject	oldPlayer;
		public short		playerControllerID	= 0;

		public bool			destroyOld			= false;
		public bool			usePosition			= false;
		public bool			useRotation			= false;
		public bool			useScale			= false;

		public SetPlayerNetMsg()
		{
		}

		public SetPlayerNetMsg( GameObject newPlayer, GameObject oldPlayer )
		{
			this.newPlayer = newPlayer;
			this.oldPlayer = oldPlayer;
		}

		public void SetPlayer( NetworkConnection conn )
		{
			if( null != newPlayer )
			{
				if( null != oldPlayer )
				{
					// With both flags set, position and rotation are applied in one
					// SetPositionAndRotation call; rotation alone is copied through eulerAngles.
					if( usePosition && useRotation )
					{
						newPlayer.transform.SetPositionAndRotation( oldPlayer.transform.position, oldPlayer.transform.rotation );
					}
					else
					{
						if( usePosition )
						{
							newPlayer.transform.position = oldPlayer.transform.position;
						}
						if( useRotation )
						{
							newPlayer.transform.eulerAngles = oldPlayer.transform.eulerAngles;
						}
					}
					if( useScale )
					{
						newPlayer.transform.localScale = oldPlayer.transform.localScale;
					}
				}

				// The player is replaced only when there is a new one, but the old player can
				// still be destroyed below even when newPlayer is null.
				NetworkServer.ReplacePlayerForConnection( conn, newPlayer, playerControllerID );
			}

			if( destroyOld && ( null != oldPlayer ) )
			{
				NetworkServer.Destroy( oldPlayer );
			}
		}

		public override void Deserialize( NetworkReader reader )
		{
			newPlayer			= reader.ReadGameObject();
			oldPlayer			= reader.ReadGameObject();
			playerControllerID	= reader.ReadInt16();

			destroyOld			= reader.ReadBoolean();
			usePosition			= reader.ReadBoolean();
			useRotation			= reader.ReadBoolean();
			useScale			= reader.ReadBoolean();
		}

		/// <summary>
		/// The field order must match Deserialize exactly, since the reader has no field names to
		/// go by.
		/// </summary>
		public override void Serialize( NetworkWriter writer )
		{
			writer.Write( newPlayer );
			writer.Write( oldPlayer );
			writer.Write( playerControllerID );

			writer.Write( destroyOld );
			writer.Write( usePosition );
			writer.Write( useRotation );
			writer.Write( useScale );
		}
	}
}
