/*
 * Network message describing a scene load with optional fade out and fade in, and the code that
 * performs it. LoadLevelServer runs only on an active server, starts the change locally and then
 * sends this same message to all clients; LoadLevelClient runs only where no server is active, so
 * on a host it does nothing.
 */
using Makinom.Behaviours;
using UnityEngine;
using UnityEngine.Networking;

namespace Makinom.Networking
{
	public class SceneChangeNetMsg : MessageBase
	{
		private string sceneName = "";
		private SceneLoadType loadType = SceneLoadType.LoadLevel;
		public int callbackID = -1;
		public bool useFadeOut = false;
		public FadeColorSettings fadeOut;
		public bool useFadeIn = true;
		public FadeColorSettings fadeIn;

		public SceneChangeNetMsg()
		{
		}

		public SceneChangeNetMsg(string sceneName)
		{
			this.sceneName = sceneName;
		}

		public SceneChangeNetMsg(string sceneName, SceneLoadType loadType, FadeColorSettings fadeOut, FadeColorSettings fadeIn)
		{
			this.sceneName = sceneName;
			this.loadType = loadType;
			// Passing null for a fade turns it off, so after this constructor each use flag agrees
			// with its settings.
			this.useFadeOut = fadeOut != null;
			this.fadeOut = fadeOut;
			this.useFadeIn = fadeIn != null;
			this.fadeIn = fadeIn;
		}

		public void LoadLevelClient()
		{
			if (!NetworkServer.active)
			{
				SceneTarget target = new SceneTarget();
				target.sceneName = sceneName;
				target.loadType = loadType;
				target.positionType = SceneTargetType.None;

				// Each call creates a new GameObject with a SceneChanger that targets one scene
				// with no position change and has NotifyNetworkMachines set.
				SceneChanger sceneChanger = new GameObject("_NetworkSceneChanger").AddComponent<SceneChanger>();
				sceneChanger.target = new SceneTarget[] { target };
				sceneChanger.useFadeOut = useFadeOut;
				sceneChanger.fadeOut = fadeOut;
				sceneChanger.useFadeIn = useFadeIn;
				sceneChanger.fadeIn = fadeIn;
				sceneChanger.NotifyNetworkMachines = true;
				sceneChanger.StartSceneChange(null);
			}
		}

		public void LoadLevelServer()
		{
			if (NetworkServer.active)
			{
				SceneTarget target = new SceneTarget();
				target.sceneName = sceneName;
				target.loadType = loadType;
				target.positionType = SceneTargetType.None;

				SceneChanger sceneChanger = new GameObject("_NetworkSceneChanger").AddComponent<SceneChanger>();
				sceneChanger.target = new SceneTarget[] { target };
				sceneChanger.useFadeOut = useFadeOut;
				sceneChanger.fadeOut = fadeOut;
				sceneChanger.useFadeIn = useFadeIn;
				sceneChanger.fadeIn = fadeIn;
				sceneChanger.NotifyNetworkMachines = true;
				sceneChanger.StartSceneChange(null);

				// The broadcast follows the local start, so clients receive the same scene name,
				// load type and fades.
				NetworkServer.SendToAll(NetMsgType.SceneChange, this);
			}
		}

		public override void Deserialize(NetworkReader reader)
		{
			sceneName = reader.ReadString();
			loadType = (SceneLoadType)reader.ReadInt32();
			callbackID = reader.ReadInt32();
			useFadeOut = reader.ReadBoolean();
			if (useFadeOut)
				fadeOut = NetworkHelper.ReadFadeColorSettings(reader);
			useFadeIn = reader.ReadBoolean();
			if (useFadeIn)
				fadeIn = NetworkHelper.ReadFadeColorSettings(reader);
		}

		/// <summary>
		/// A fade flag is written as true only when its settings exist, so a true use flag with
		/// null settings goes out as no fade; Deserialize reads settings only behind a true flag.
		/// </summary>
		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(sceneName);
			writer.Write(System.Convert.ToInt32(loadType));
			writer.Write(callbackID);
			writer.Write(useFadeOut && fadeOut != null);
			if (useFadeOut && fadeOut != null)
				NetworkHelper.Write(fadeOut, writer);
			writer.Write(useFadeIn && fadeIn != null);
			if (useFadeIn && fadeIn != null)
				NetworkHelper.Write(fadeIn, writer);
		}
	}
}
