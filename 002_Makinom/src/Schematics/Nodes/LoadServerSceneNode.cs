/*
 * Schematic node that starts a networked scene change, built as a SceneChangeNetMsg from the scene
 * name, load type and optional fade settings. A client that can send forwards the message to the
 * server. Otherwise, if a server is running, the message's LoadLevelServer is called directly. In
 * every case, including when neither branch applies, the schematic continues at next right away
 * without waiting for the scene to load.
 */
using UnityEngine;
using Makinom;
using Makinom.Schematics;
using Makinom.UI;
using Makinom.Networking;

using UnityEngine.Networking;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Load Server Scene", "Loads a scene on the server, causing all connected clients to change scenes as well.\nThe scene needs to be added to the build settings of your project (read the Unity documentation for details).\nThe screen fading will only happen on the clients.")]
	[NodeInfo("Networking/Server", "Game/Scene")]
	public class LoadServerSceneNode : BaseSchematicNode
	{
		[EditorHelp("Scene Name", "The name of the scene that will be loaded.")]
		public SchematicString sceneName = new SchematicString();
		
		[EditorHelp("Load Type", "Select how the scene is loaded:\n- Load Level: Closes all current loaded scenes and loads a scene.\n- Load Level Additive: Adds the scene to the current loaded scenes.\n- Load Async: Closes all current loaded scenes and loads a scene asynchronously in the background.\n- Load Async Additive: Adds the scene to the current loaded scenes and loads it asynchronously in the background.")]
		public SceneLoadType loadType = SceneLoadType.LoadLevel;
		
		[EditorHelp("Fade Out", "The screen will fade out.\nThe screen fading will only happen on the clients.")]
		[EditorInfo(separator=true, titleLabel="Fade Out Screen")]
		public bool useFadeOut = true;
		
		[EditorLayout("useFadeOut", true, endCheckGroup=true, autoInit=true)]
		public FadeColorSettings fadeOut = new FadeColorSettings(0.5f, 0, 1);
		
		[EditorHelp("Fade In", "The screen will fade in.\nThe screen fading will only happen on the clients.")]
		[EditorInfo(separator=true, titleLabel="Fade In Screen")]
		public bool useFadeIn = true;
		
		[EditorLayout("useFadeIn", true, endCheckGroup=true, autoInit=true)]
		public FadeColorSettings fadeIn = new FadeColorSettings(0.5f, 1, 0);
		
		public LoadServerSceneNode()
		{
		
		}
		
		public override void Execute(Schematic schematic)
		{
			// The client route is tested first, so when CanClientSend and NetworkServer.active are
			// both true, the request goes through the client.
			if(Maki.Networking.CanClientSend)
			{
				// A disabled fade is passed as null instead of its configured settings.
				Maki.Networking.Client.Send(NetMsgType.SceneChange, new SceneChangeNetMsg(sceneName.GetValue(schematic), loadType, useFadeOut ? fadeOut:null, useFadeIn ? fadeIn:null));
			}
			else if(NetworkServer.active)
			{
				new SceneChangeNetMsg(sceneName.GetValue(schematic), loadType, useFadeOut ? fadeOut:null, useFadeIn ? fadeIn:null).LoadLevelServer();			
			}
			// This is also reached when neither branch ran, so without networking the node just
			// passes through.
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return sceneName.ToString();
		}
		
		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.functionNodeColor; }
		}
	}
}
