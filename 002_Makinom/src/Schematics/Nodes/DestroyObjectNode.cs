/*
 * Destroys each selected game object immediately, after a delay, or through a networked destroy
 * message. The delay is evaluated once per execution and shared by all objects. With wait enabled,
 * the next node is scheduled after that delay instead of running at once. SetData wraps a flat
 * "time" float into timeValue and reads the selection from "useObject".
 */
using Makinom.Networking;
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Destroy Object", "Destroys a game object.\n" +
		"When destroying the machine's game object, the machine might be stopped (due to it's settings).", "")]
	[NodeInfo("Game Object/Game Object")]
	public class DestroyObjectNode : BaseSchematicNode
	{
		[EditorInfo(separator = true, titleLabel = "Destroy Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Destroy After Time", "The prefab will be destroyed after a defined amount of time.\n" +
			"If disabled, the prefab is destroyed immediately.\n" +
			"You can use this setting to destroy prefabs after the schematic has ended.")]
		[EditorInfo(separator = true)]
		public bool destroyAfter = false;

		[EditorHelp("Time (s)", "The time in seconds before the prefab is destroyed.")]
		[EditorLayout("destroyAfter", true, autoInit = true)]
		public SchematicFloat timeValue;

		[EditorHelp("Wait", "Wait until the prefab is destroyed before the next node is executed.")]
		[EditorLayout(endCheckGroup = true)]
		public bool wait = false;

		[EditorHelp("Network Destroy", "Destroy the game object on the server and all clients.\n" +
			"The game object must have a 'NetworkIdentity' component attached and must have been spawned by the server.")]
		public bool networkDestroy = false;

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// A stored "time" float becomes a fixed SchematicFloat and replaces whatever timeValue
			// held.
			if (data.Contains<float>("time"))
			{
				float time = 0;
				data.Get("time", ref time);
				timeValue = new SchematicFloat(time);
			}

			if (data.Contains<DataObject>("useObject"))
			{
				usedObject.SetData(data.GetFile("useObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			var objects = usedObject.GetObjects(schematic);
			// Negative delays are clamped to 0, so -2 becomes 0. When destroyAfter is off, -1 is
			// what the network messages receive; the local branches choose by destroyAfter rather
			// than by this value.
			float time = destroyAfter ? Mathf.Max(0, timeValue.GetValue(schematic)) : -1;
			for (int i = 0; i < objects.Count; i++)
			{
				if (objects[i] != null)
				{
					// Branch order matters here. A client that can send forwards a destroy
					// message, and an active server destroys through the message directly. The
					// object is destroyed locally only when networkDestroy is off or neither
					// network role applies.
					if (networkDestroy && Maki.Networking.CanClientSend) { Maki.Networking.Client.Send(NetMsgType.DestroyGameObject, new DestroyGameObjectNetMsg(objects[i], time)); }
					else if (networkDestroy && NetworkServer.active) { new DestroyGameObjectNetMsg(objects[i], time).Destroy(); }
					else if (destroyAfter) { TransformHelper.Destroy(objects[i], time); }
					else { TransformHelper.Destroy(objects[i]); }
				}
			}

			Maki.Pooling.GameObjectLists.Add(objects);

			if (destroyAfter && wait)
			{
				// Waiting reuses the same clamped delay, so the next node runs once that many
				// seconds have passed.
				schematic.StartTime(time, next);
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}	

		public override string GetNodeDetails()
		{
			return (networkDestroy ? "Network " : "") + usedObject.ToString() + (destroyAfter ? " after " + timeValue.ToString() + (wait ? "s (Wait)" : "s") : "");
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
