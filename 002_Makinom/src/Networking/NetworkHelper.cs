/*
 * Static helpers for network state checks and for the wire format of fade settings.
 * CheckNetworkActive and CheckGameObject turn an enum choice into a test of Unity's client and
 * server state or of an object's NetworkIdentity; ReadFadeColorSettings and Write must mirror each
 * other field for field.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public static class NetworkHelper
	{
		/// <summary>
		/// Checks run in order, and an enum value none of them matches returns false. Example: on a
		/// host, where client and server are both active, Client, Server and Both are true while
		/// ClientOnly and ServerOnly are false.
		/// </summary>
		public static bool CheckNetworkActive(NetworkActiveCheck check)
		{
			if (check == NetworkActiveCheck.Ignore)
				return true;
			if (NetworkActiveCheck.None == check)
				return !NetworkClient.active && !NetworkServer.active;
			if (NetworkActiveCheck.Client == check)
				return NetworkClient.active;
			if (NetworkActiveCheck.ClientOnly == check)
				return NetworkClient.active && !NetworkServer.active;
			if (NetworkActiveCheck.ClientConnected == check)
				return NetworkClient.active && Maki.Networking.Client != null && Maki.Networking.Client.isConnected;
			if (NetworkActiveCheck.ClientOnlyConnected == check)
				return NetworkClient.active && !NetworkServer.active && Maki.Networking.Client != null && Maki.Networking.Client.isConnected;
			if (NetworkActiveCheck.Server == check)
				return NetworkServer.active;
			if (NetworkActiveCheck.ServerOnly == check)
				return !NetworkClient.active && NetworkServer.active;
			if (NetworkActiveCheck.Both == check)
				return NetworkClient.active && NetworkServer.active;

			return false;
		}

		/// <summary>
		/// Any check other than None needs a NetworkIdentity on the object; without one, or for an
		/// unmatched type, the result is false.
		/// </summary>
		public static bool CheckGameObject(GameObject gameObject, NetworkObjectCheckType type)
		{
			if (type == NetworkObjectCheckType.None)
				return true;

			NetworkIdentity identity = ComponentHelper.GetNetworkIdentity(gameObject);
			if (identity != null)
			{
				if (NetworkObjectCheckType.HasAuthority == type)
					return identity.hasAuthority;
				if (NetworkObjectCheckType.IsLocalPlayer == type)
					return identity.isLocalPlayer;
				if (NetworkObjectCheckType.IsClient == type)
					return identity.isClient;
				if (NetworkObjectCheckType.IsServer == type)
					return identity.isServer;
			}

			return false;
		}

		public static FadeColorSettings ReadFadeColorSettings(NetworkReader reader)
		{
			FadeColorSettings result = new FadeColorSettings();
			result.time = reader.ReadSingle();
			result.interpolation = (EaseType)reader.ReadInt32();
			result.alpha = reader.ReadBoolean();
			result.red = reader.ReadBoolean();
			result.green = reader.ReadBoolean();
			result.blue = reader.ReadBoolean();
			result.fromCurrent = reader.ReadBoolean();
			// The start colour is in the stream only when fromCurrent is false, matching the
			// condition in Write.
			if (!result.fromCurrent)
				result.startColor = reader.ReadColor();
			result.endColor = reader.ReadColor();
			return result;
		}

		/// <summary>
		/// The field order here defines the layout read by ReadFadeColorSettings, so both must be
		/// changed together.
		/// </summary>
		public static void Write(FadeColorSettings fade, NetworkWriter writer)
		{
			writer.Write(fade.time);
			writer.Write(System.Convert.ToInt32(fade.interpolation));
			writer.Write(fade.alpha);
			writer.Write(fade.red);
			writer.Write(fade.green);
			writer.Write(fade.blue);
			writer.Write(fade.fromCurrent);
			if (!fade.fromCurrent)
				writer.Write(fade.startColor);
			writer.Write(fade.endColor);
		}
	}
}
