/*
 * Defines the message type IDs used by Makinom's network messages. Each ID is computed on every
 * read as Maki.Networking.messageTypeOffset plus a fixed number. Because the IDs are not stored,
 * changing the offset moves all of them at once, and server and client only understand each other
 * when both use the same offset. The fixed numbers fall into blocks: from 1000 for spawning,
 * mounting and object state, from 1050 for client readiness, game states, scenes and shutdown,
 * from 1100 for variables, and from 1150 for tagged machines.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public static class NetMsgType
	{
		/// <summary>
		/// Example: with an offset of 200 this returns 1200, and TaggedMachineTag returns 1356. The
		/// sum is cast to short, so the offset plus 1156 must stay at or below 32767 for the
		/// largest ID to keep its value.
		/// </summary>
		public static short SpawnPlayer			{ get { return (short)( Maki.Networking.messageTypeOffset + 1000 ); } }
		public static short SetPlayer			{ get { return (short)( Maki.Networking.messageTypeOffset + 1001 ); } }
		public static short Spawned				{ get { return (short)( Maki.Networking.messageTypeOffset + 1002 ); } }
		public static short SpawnPrefab			{ get { return (short)( Maki.Networking.messageTypeOffset + 1003 ); } }
		public static short SpawnAndMountPrefab	{ get { return (short)( Maki.Networking.messageTypeOffset + 1004 ); } }
		public static short DestroyGameObject	{ get { return (short)( Maki.Networking.messageTypeOffset + 1005 ); } }
		public static short ActivateGameObject	{ get { return (short)( Maki.Networking.messageTypeOffset + 1006 ); } }
		public static short Mount				{ get { return (short)( Maki.Networking.messageTypeOffset + 1007 ); } }
		public static short Unmount				{ get { return (short)( Maki.Networking.messageTypeOffset + 1008 ); } }

		/// <summary>
		/// Each block starts at its own round number and counts up by one, so blocks do not overlap
		/// while each holds fewer than 50 types.
		/// </summary>
		public static short SetClientNotReady		{ get { return (short)( Maki.Networking.messageTypeOffset + 1050 ); } }
		public static short GameStateSync			{ get { return (short)( Maki.Networking.messageTypeOffset + 1051 ); } }
		public static short GameStateChanged		{ get { return (short)( Maki.Networking.messageTypeOffset + 1052 ); } }
		public static short GetGameState			{ get { return (short)( Maki.Networking.messageTypeOffset + 1053 ); } }
		public static short GameStatesSynced		{ get { return (short)( Maki.Networking.messageTypeOffset + 1054 ); } }
		public static short GetServerScene			{ get { return (short)( Maki.Networking.messageTypeOffset + 1055 ); } }
		public static short SceneChange				{ get { return (short)( Maki.Networking.messageTypeOffset + 1056 ); } }
		public static short StopServer				{ get { return (short)( Maki.Networking.messageTypeOffset + 1057 ); } }
		public static short DisconnectAll			{ get { return (short)( Maki.Networking.messageTypeOffset + 1058 ); } }

		/// <summary>
		/// Single variables use 1100 to 1104, and their list forms follow in the same order shifted
		/// by five, from 1105 to 1109.
		/// </summary>
		public static short StringVariable			{ get { return (short)( Maki.Networking.messageTypeOffset + 1100 ); } }
		public static short BoolVariable			{ get { return (short)( Maki.Networking.messageTypeOffset + 1101 ); } }
		public static short IntVariable				{ get { return (short)( Maki.Networking.messageTypeOffset + 1102 ); } }
		public static short FloatVariable			{ get { return (short)( Maki.Networking.messageTypeOffset + 1103 ); } }
		public static short Vector3Variable			{ get { return (short)( Maki.Networking.messageTypeOffset + 1104 ); } }
		public static short StringVariableList		{ get { return (short)( Maki.Networking.messageTypeOffset + 1105 ); } }
		public static short BoolVariableList		{ get { return (short)( Maki.Networking.messageTypeOffset + 1106 ); } }
		public static short IntVariableList			{ get { return (short)( Maki.Networking.messageTypeOffset + 1107 ); } }
		public static short FloatVariableList		{ get { return (short)( Maki.Networking.messageTypeOffset + 1108 ); } }
		public static short Vector3VariableList		{ get { return (short)( Maki.Networking.messageTypeOffset + 1109 ); } }
		public static short RemoveVariable			{ get { return (short)( Maki.Networking.messageTypeOffset + 1110 ); } }
		public static short RemoveVariableList		{ get { return (short)( Maki.Networking.messageTypeOffset + 1111 ); } }
		public static short VariableSync			{ get { return (short)( Maki.Networking.messageTypeOffset + 1112 ); } }
		public static short GetVariable				{ get { return (short)( Maki.Networking.messageTypeOffset + 1113 ); } }
		public static short GetVariableList			{ get { return (short)( Maki.Networking.messageTypeOffset + 1114 ); } }
		public static short VariableSynced			{ get { return (short)( Maki.Networking.messageTypeOffset + 1115 ); } }

		public static short TaggedMachineID			{ get { return (short)( Maki.Networking.messageTypeOffset + 1150 ); } }
		public static short StartTaggedMachine		{ get { return (short)( Maki.Networking.messageTypeOffset + 1151 ); } }
		public static short TaggedMachineFinished	{ get { return (short)( Maki.Networking.messageTypeOffset + 1152 ); } }
		public static short TaggedMachineObject		{ get { return (short)( Maki.Networking.messageTypeOffset + 1153 ); } }
		public static short TaggedStartingObject	{ get { return (short)( Maki.Networking.messageTypeOffset + 1154 ); } }
		public static short TaggedMachineVariable	{ get { return (short)( Maki.Networking.messageTypeOffset + 1155 ); } }
		public static short TaggedMachineTag		{ get { return (short)( Maki.Networking.messageTypeOffset + 1156 ); } }
	}
}
