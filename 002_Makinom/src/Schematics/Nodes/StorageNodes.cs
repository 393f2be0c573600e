/*
 * Schematic nodes for variable storage and scenes: sorting, copying and checking variable lists,
 * saving and loading a variable source as XML text through file settings, reading and writing
 * PlayerPrefs, and loading, checking, storing and unloading scenes. Each node resolves its
 * Schematic* settings against the running schematic in Execute, does its work, then passes control
 * on with schematic.NodeFinished, using next, or nextFail when a check node's test fails. Handler
 * lists fetched from variable settings go to Maki.Pooling.VariableHandlerLists once a node is done
 * with them. LoadSceneNode works differently: for a scene change it passes next, together with a
 * new SceneChanger object, to schematic.ChangeScene instead of finishing itself, and for the
 * server origin it waits for a network callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
using Makinom;
using Makinom.Schematics;
using Makinom.XML;

namespace Makinom.Schematics.Nodes
{
	#region Variable Nodes

	[EditorHelpAttribute("Sort Variable List", "Sorts a variable list.", "")]
	[NodeInfoAttribute("Value/Variable")]
	public class SortVariableListNode : BaseSchematicNode
	{
		/// <summary>
		/// Selects the variable handlers and the list key to sort. The key is resolved once per
		/// execution and used for every handler.
		/// </summary>
		public SchematicVariable variable = new SchematicVariable();

		/// <summary>
		/// Reuses VariableRemoveType to pick which typed list is sorted. All runs every typed sort
		/// on the same key.
		/// </summary>
		[EditorInfoAttribute(separator=true)]
		[EditorHelpAttribute("Type", "Select the type of the variable list that will be sorted:\n"+
			"- All: All types will be sorted.\n"+
			"- String: A string variable list will be sorted.\n"+
			"- Bool: A bool variable list will be sorted.\n"+
			"- Int: An int variable list will be sorted.\n"+
			"- Float: A float variable list will be sorted.\n"+
			"- Vector3: A Vector3 variable list will be sorted.", "")]
		public VariableRemoveType type = VariableRemoveType.All;

		[EditorHelpAttribute("Sort Type", "Select how the list will be sorted:\n"+
			"- Ascending: Sorts from lowest to highest value.\n"+
			"- Descending: Sorts from highest to lowest value.\n"+
			"- Reverse: Reverses the current order.\n"+
			"- Random: Randomly sorts the list.", "")]
		public ListSortType sortType = ListSortType.Ascending;

		/// <summary>
		/// Only passed to SortVector3, so it has no effect when type is String, Bool, Int or Float.
		/// </summary>
		[EditorLayoutAttribute(new string[]{"type", "type", "type", "type", "sortType", "sortType"}, 
			new object[]{VariableRemoveType.String, VariableRemoveType.Bool, VariableRemoveType.Int, 
				VariableRemoveType.Float, ListSortType.Reverse, ListSortType.Random}, 
			needed=Needed.Any, elseCheckGroup=true, endCheckGroup=true)]
		[EditorHelpAttribute("Vector3 Sort Type", "Select the order of Vector3 axes:\n"+
			"- XYZ: X > Y > Z.\n"+
			"- XZY: X > Z > Y.\n" +
			"- YXZ: Y > X > Z.\n"+
			"- YZX: Y > Z > X.\n"+
			"- ZXY: Z > X > Y.\n"+
			"- ZYX: Z > Y > X.\n" +
			"- Square Magnitude: Sorts using the square magnitude of the Vector3.", "")]
		public Vector3ListSortType vector3SortType = Vector3ListSortType.XYZ;

		public SortVariableListNode() { }

		/// <summary>
		/// Sorts the lists named by key in every resolved handler, skipping handlers whose HasLists
		/// is false, then continues to next. There is no fail branch, even when no handler had a
		/// matching list.
		/// </summary>
		public override void Execute (Schematic schematic)
		{
			string key = variable.key.GetValue(schematic);
			List<VariableHandler> handlers = variable.GetHandlers(schematic);
			for(int i=0; i<handlers.Count; i++) {
				if(handlers[i].HasLists) {
					// All calls every typed sort with the same key in turn, from string through
					// Vector3, so lists of several types under one key are all reordered with the
					// same sortType.
					if(type == VariableRemoveType.All) {
						handlers[i].Lists.SortString(key, sortType);
						handlers[i].Lists.SortBool(key, sortType);
						handlers[i].Lists.SortInt(key, sortType);
						handlers[i].Lists.SortFloat(key, sortType);
						handlers[i].Lists.SortVector3(key, sortType, vector3SortType);
					} else if(VariableRemoveType.String == type) {
						handlers[i].Lists.SortString(key, sortType);
					} else if(VariableRemoveType.Bool == type) {
						handlers[i].Lists.SortBool(key, sortType);
					} else if(VariableRemoveType.Int == type) {
						handlers[i].Lists.SortInt(key, sortType);
					} else if(VariableRemoveType.Float == type) {
						handlers[i].Lists.SortFloat(key, sortType);
					} else if(VariableRemoveType.Vector3 == type) {
						handlers[i].Lists.SortVector3(key, sortType, vector3SortType);
					}
				}
			}

			// The handler list goes to the pool only after the loop, and nothing in this method
			// reads it afterwards.
			Maki.Pooling.VariableHandlerLists.Add(handlers);
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails ()
		{
			return variable.ToString() + " " + type.ToString() + " " + sortType.ToString();
		}

		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	[EditorHelpAttribute("Copy Variable List", "Stores all values of a variable list in another variable list.", "")]
	[NodeInfoAttribute("Value/Variable")]
	public class CopyVariableListNode : BaseSchematicNode
	{
		[EditorInfoAttribute(titleLabel="Source Variable Settings")]
		public SchematicVariable sourceVariable = new SchematicVariable();

		[EditorHelpAttribute("Type", "Select the type of the variable list that will be copied:\n"+
			"- All: All types will be copied.\n"+
			"- String: A string variable list will be copied.\n"+
			"- Bool: A bool variable list will be copied.\n"+
			"- Int: An int variable list will be copied.\n"+
			"- Float: A float variable list will be copied.\n"+
			"- Vector3: A Vector3 variable list will be copied.", "")]
		public VariableRemoveType type = VariableRemoveType.All;

		[EditorHelpAttribute("Remove Source", "Remove the source list.", "")]
		public bool removeSource = false;

		[EditorInfoAttribute(separator=true, titleLabel="Target Variable Settings")]
		public SchematicVariable targetVariable = new SchematicVariable();

		public CopyVariableListNode() { }
		
		/// <summary>
		/// Copies from the first source handler only, into every target handler, under the resolved
		/// target key. If there is no source handler, or it has no lists, nothing is copied, no
		/// targets are fetched and the node still continues to next.
		/// </summary>
		public override void Execute (Schematic schematic)
		{
			VariableHandler source = sourceVariable.GetFirstHandler(schematic);
			if(source != null && source.HasLists) {
				string sourceKey = sourceVariable.key.GetValue(schematic);
				string targetKey = targetVariable.key.GetValue(schematic);
				List<VariableHandler> targets = targetVariable.GetHandlers(schematic);
				for(int i=0; i<targets.Count; i++) {
					// Each target receives the type-filtered lists found under sourceKey in
					// source.Lists, stored under targetKey. With two targets, both get the same
					// source data.
					targets[i].Lists.CopyList(targetKey, type, sourceKey, source.Lists);
				}

				// Removal runs only after every target has copied, so the source data is still
				// present while copying. The same type value is passed to the removal.
				if(removeSource) {
					source.Lists.Remove(sourceKey, VariableListChangeType.Add, -1, type);
				}

				// Sits inside the if because the targets list is only fetched on that path.
				Maki.Pooling.VariableHandlerLists.Add(targets);
			}

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails ()
		{
			return type.ToString() + " " + sourceVariable.ToString() + (removeSource ? "(remove) to " : " to ") + targetVariable.ToString();
		}
		
		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	[EditorHelpAttribute("Variable List Contains", "Checks if a variable list contains a defined value.\nIf the variable list contains the value, " +
	                     "'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfoAttribute("Value/Variable", "Check/Value")]
	public class VariableListContainsNode : BaseSchematicCheckNode
	{
		[EditorHelpAttribute("Needed", "Either all or just one of the conditions needs to be valid.", "")]
		[EditorInfoAttribute(isEnumToolbar = true, toolbarWidth=75)]
		public Needed needed = Needed.All;

		/// <summary>
		/// Conditions are evaluated in array order. An empty array makes the check pass.
		/// </summary>
		[EditorArrayAttribute(false, "Add Variable", "Adds a new variable condition.", "", "Remove", 
		                      "Removes the variable condition.", "", 
		                      isMove=true, isCopy=true, foldout = true, foldoutText = new string[]{
			"Variable List Contains", 
			"Define the variable list and the value it must contain to be valid.", ""
		})]
		public SchematicVariableListContains[] variable = new SchematicVariableListContains[0];
		
		public VariableListContainsNode() { }

		/// <summary>
		/// Routes to next when DoCheck passes and to nextFail otherwise. No variables are changed.
		/// </summary>
		public override void Execute (Schematic schematic)
		{
			if(DoCheck(schematic)) {
				schematic.NodeFinished(next);
			} else {
				schematic.NodeFinished(nextFail);
			}
		}
		
		/// <summary>
		/// Short-circuits in array order. Under Any, the first true condition returns true; under
		/// All, the first false one returns false; later conditions are not evaluated. Example: Any
		/// with results false, true, false returns true at the second; All with true, false returns
		/// false at the second. If the loop completes, All has seen only true results and returns
		/// true, and Any has seen only false ones and returns false.
		/// </summary>
		private bool DoCheck(Schematic schematic)
		{
			if(variable.Length > 0) {
				for(int i = 0; i<variable.Length; i++) {
					if(variable[i].Check(schematic)) {
						if(Needed.Any == needed) {
							return true;
						}
					} else if(needed == Needed.All) {
						return false;
					}
				}
				
				if(needed == Needed.All) {
					return true;
				} else {
					return false;
				}
			}
			// No conditions at all counts as success for both Needed values.
			return true;
		}
		
		public override string GetNodeDetails ()
		{
			// The builder is passed by ref so each condition appends its own text. A ", "
			// separator is added only once something has already been written.
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			for(int i=0; i<variable.Length; i++) {
				if(builder.Length > 0) {
					builder.Append(", ");
				}
				variable[i].ToString(ref builder);
			}
			return builder.ToString();
		}
		
		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	#endregion

	#region Storage Nodes

	[EditorHelpAttribute("Store Variables", "Stores the data from a defined variable source into a file or PlayerPrefs variable (string).\n"+
	                     "The data is stored as an XML-formatted string.", "")]
	[NodeInfoAttribute("Value/Variable")]
	public class StoreVariablesNode : BaseSchematicNode
	{
		/// <summary>
		/// Only the first handler this resolves to is saved.
		/// </summary>
		[EditorInfoAttribute(titleLabel="Source Variable Settings")]
		public SchematicVariableOrigin sourceVariable = new SchematicVariableOrigin();
		
		[EditorHelpAttribute("File Name", "The file name used to save the file (or PlayerPrefs variable).\n"+
		                     "This includes the file's extension, e.g. 'file.data'.", "")]
		[EditorInfoAttribute(separator=true, titleLabel="File Settings")]
		public SchematicString fileName = new SchematicString();
		
		[EditorInfoAttribute(separator=true)]
		public TextFileSettings fileSettings = new TextFileSettings();
		
		public StoreVariablesNode() { }
		
		/// <summary>
		/// Serializes the first source handler with SaveGame, wraps the result in a data file named
		/// "variables" and writes its XML text under the resolved file name through fileSettings.
		/// With no handler nothing is written, but the node still continues.
		/// </summary>
		public override void Execute (Schematic schematic)
		{
			VariableHandler source = sourceVariable.GetFirstHandler(schematic);
			if(source != null) {
				fileSettings.fileSettings.SaveFile(fileName.GetValue(schematic), 
				                                   source.SaveGame().GetDataFile("variables", false).GetXML());
			}

			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails ()
		{
			return fileName.ToString() + " (" + fileSettings.ToString() + "): " + sourceVariable.ToString();
		}
		
		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	[EditorHelpAttribute("Load Variables", "Loads the data stored in a file or PlayerPrefs variable (string) into a defined variable source.\n"+
	                     "The data is loaded from an XML-formatted string.\n"+
	                     "Please note that loading variables into a source will remove all current variables from the source.", "")]
	[NodeInfoAttribute("Value/Variable")]
	public class LoadVariablesNode : BaseSchematicNode
	{
		/// <summary>
		/// Only the first handler this resolves to receives the loaded data.
		/// </summary>
		[EditorInfoAttribute(titleLabel="Source Variable Settings")]
		public SchematicVariableOrigin sourceVariable = new SchematicVariableOrigin();
		
		[EditorHelpAttribute("File Name", "The file name used to load the file (or PlayerPrefs variable).\n"+
		                     "This includes the file's extension, e.g. 'file.data'.", "")]
		[EditorInfoAttribute(separator=true, titleLabel="File Settings")]
		public SchematicString fileName = new SchematicString();
		
		[EditorInfoAttribute(separator=true)]
		public TextFileSettings fileSettings = new TextFileSettings();
		
		public LoadVariablesNode() { }
		
		/// <summary>
		/// Reads the text stored under the resolved file name, parses it as XML and passes the
		/// result to LoadGame of the first source handler. A null or empty result skips LoadGame,
		/// so the handler keeps its current variables when the stored text is missing or blank.
		/// Either way the node continues to next.
		/// </summary>
		public override void Execute (Schematic schematic)
		{
			VariableHandler source = sourceVariable.GetFirstHandler(schematic);
			if(source != null) {
				string val = fileSettings.fileSettings.LoadFile(fileName.GetValue(schematic));
				if(!string.IsNullOrEmpty(val)) {
					// No AssetLookUp is given to the parser; the cast picks the constructor
					// overload that takes one.
					source.LoadGame(new XMLParser(val, (AssetLookUp)null).Parse());
				}
			}
			
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails ()
		{
			return fileName.ToString() + " (" + fileSettings.ToString() + "): " + sourceVariable.ToString();
		}
		
		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	#region PlayerPrefs Nodes

	[EditorHelpAttribute("Set String PlayerPrefs", "Sets a string value to a PlayerPrefs variable.", "")]
	[NodeInfoAttribute("Value/PlayerPrefs")]
	public class SetStringPlayerPrefsNode : BaseSchematicNode
	{
		[EditorHelpAttribute("PlayerPrefs Key", "Define the key of the PlayerPrefs variable.", "")]
		public SchematicString key = new SchematicString();

		[EditorHelpAttribute("String Value", "Define the value the PlayerPrefs variable will be set to.", "")]
		public SchematicString value = new SchematicString();

		public SetStringPlayerPrefsNode() { }

		public override void Execute (Schematic schematic)
		{
			// Key and value are both resolved against the schematic on each execution, so the key
			// can come from schematic data.
			PlayerPrefs.SetString(key.GetValue(schematic), value.GetValue(schematic));
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails ()
		{
			return key.ToString() + ": " + value.ToString();
		}

		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	[EditorHelpAttribute("Set Int PlayerPrefs", "Sets an integer value to a PlayerPrefs variable.", "")]
	[NodeInfoAttribute("Value/PlayerPrefs")]
	public class SetIntPlayerPrefsNode : BaseSchematicNode
	{
		[EditorHelpAttribute("PlayerPrefs Key", "Define the key of the PlayerPrefs variable.", "")]
		public SchematicString key = new SchematicString();

		[EditorInfoAttribute(separator=true)]
		[EditorHelpAttribute("Integer Value", "The value that will be stored in the int PlayerPrefs variable.", "")]
		public SchematicFloat value = new SchematicFloat();

		public SetIntPlayerPrefsNode() { }

		public override void Execute (Schematic schematic)
		{
			// The float value is cast to int, which truncates toward zero: 3.9 stores 3 and -2.7
			// stores -2.
			PlayerPrefs.SetInt(key.GetValue(schematic), (int)value.GetValue(schematic));
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails ()
		{
			return key.ToString() + ": " + value.ToString();
		}

		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	[EditorHelpAttribute("Set Float PlayerPrefs", "Sets a float value to a PlayerPrefs variable.", "")]
	[NodeInfoAttribute("Value/PlayerPrefs")]
	public class SetFloatPlayerPrefsNode : BaseSchematicNode
	{
		[EditorHelpAttribute("PlayerPrefs Key", "Define the key of the PlayerPrefs variable.", "")]
		public SchematicString key = new SchematicString();
		
		[EditorInfoAttribute(separator=true)]
		[EditorHelpAttribute("Float Value", "The value that will be stored in the float PlayerPrefs variable.", "")]
		public SchematicFloat value = new SchematicFloat();
		
		public SetFloatPlayerPrefsNode() { }
		
		public override void Execute (Schematic schematic)
		{
			// Stores the resolved float unchanged, with no rounding, unlike the int node.
			PlayerPrefs.SetFloat(key.GetValue(schematic), value.GetValue(schematic));
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails ()
		{
			return key.ToString() + ": " + value.ToString();
		}
		
		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	[EditorHelpAttribute("Remove PlayerPrefs", "Removes a PlayerPrefs variable.", "")]
	[NodeInfoAttribute("Value/PlayerPrefs")]
	public class RemovePlayerPrefsNode : BaseSchematicNode
	{
		[EditorHelpAttribute("Remove All", "All PlayerPrefs variables are removed.\n" +
			"If disabled, only a selected PlayerPrefs variable will be removed.", "")]
		public bool all = false;

		[EditorHelpAttribute("PlayerPrefs Key", "Define the key of the PlayerPrefs variable.", "")]
		[EditorLayoutAttribute("all", false, endCheckGroup=true, autoInit=true)]
		public SchematicString key = new SchematicString();
		
		public RemovePlayerPrefsNode() { }
		
		public override void Execute (Schematic schematic)
		{
			// With all set, every PlayerPrefs key is deleted and key is never resolved.
			if(all) {
				PlayerPrefs.DeleteAll();
			} else {
				PlayerPrefs.DeleteKey(key.GetValue(schematic));
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails ()
		{
			return all ? "All" : key.ToString();
		}
		
		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}

	[EditorHelpAttribute("Has PlayerPrefs", "Checks if a PlayerPrefs variable exists.\nIf the check is true, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfoAttribute("Value/PlayerPrefs", "Check/Value")]
	public class HasPlayerPrefsNode : BaseSchematicCheckNode
	{
		[EditorHelpAttribute("PlayerPrefs Key", "Define the key of the PlayerPrefs variable.", "")]
		public SchematicString key = new SchematicString();
		
		public HasPlayerPrefsNode() { }
		
		public override void Execute (Schematic schematic)
		{
			// HasKey tests existence only, not the stored type, so a key written by any of the Set
			// nodes passes.
			if(PlayerPrefs.HasKey(key.GetValue(schematic))) {
				schematic.NodeFinished(next);
			} else {
				schematic.NodeFinished(nextFail);
			}
		}
		
		public override string GetNodeDetails ()
		{
			return key.ToString();
		}
		
		public override Color EditorColor {
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}
	
	#endregion

	#endregion

	#region Scene Nodes

	[EditorHelpAttribute("Load Scene", "Loads a scene and spawns the player.\nThe scene needs to be added to the build settings of your project (read the Unity documentation for details).", "")]
	[NodeInfoAttribute("Game/Scene")]
	public class LoadSceneNode : BaseSchematicNode
	{
		/// <summary>
		/// Holds the schematic from the last execution that took the Server origin path, so
		/// ServerScene can pass it to ChangeScene when the network callback arrives. The other
		/// paths pass their schematic directly.
		/// </summary>
		private Schematic schematic;
		
		[EditorHelpAttribute("Scene Origin", "Select where the scene originates:\n"+
		                     "- Define: The scene is defined here.\n"+
		                     "- Stored: Loads the currently stored scene. If no stored scene is available, nothing happens.\n" +
		                     "- Server: Loads the scene currently loaded on the server. If the client isn't connected to a server, nothing happens.", "")]
		public SceneOrigin origin = SceneOrigin.Define;
		
		/// <summary>
		/// Each entry is turned into a SceneTarget at execution time, and all of them are handed to
		/// the changer together.
		/// </summary>
		[EditorArrayAttribute(true, "Add Target Scene", "Adds a target scene to the list.\n"+
		                      "If a more than one scene is available, one of the scenes is chosen at random.", "", "Remove", 
		                      "Removes the target scene.", "", noRemoveCount=1)]
		[EditorLayoutAttribute("origin", SceneOrigin.Define, endCheckGroup=true, autoInit=true, autoSize = 1)]
		public SchematicSceneTarget[] target = new SchematicSceneTarget[]{new SchematicSceneTarget()};
		
		[EditorHelpAttribute("Fade Out", "The screen will fade out.", "")]
		[EditorInfoAttribute(separator=true, titleLabel="Fade Out Screen")]
		public bool useFadeOut = true;
		[EditorLayoutAttribute("useFadeOut", true, endCheckGroup=true, autoInit=true)]
		public FadeColorSettings fadeOut = new FadeColorSettings(0.5f, 0, 1);
		
		[EditorHelpAttribute("Wait Fade In", "Wait for the fade in to finish before executing the next node.", "")]
		[EditorInfoAttribute(separator=true, titleLabel="Fade In Screen")]
		public bool wait = false;
		
		[EditorHelpAttribute("Fade In", "The screen will fade in.", "")]
		public bool useFadeIn = true;
		[EditorLayoutAttribute("useFadeIn", true, endCheckGroup=true, autoInit=true)]
		public FadeColorSettings fadeIn = new FadeColorSettings(0.5f, 1, 0);
		
		public LoadSceneNode() { }
		
		/// <summary>
		/// After the base load, a true "stored" bool in the data forces origin to Stored. A false
		/// or missing value leaves origin as the base call loaded it.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if(data.Contains<bool>("stored")) {
				bool val = false;
				data.Get<bool>("stored", ref val);
				if(val) {
					origin = SceneOrigin.Stored;
				}
			}
		}
		
		/// <summary>
		/// Define, Stored with a stored scene, and the Server callback all go through ChangeScene,
		/// which leaves continuing to next to the schematic. Every other branch calls
		/// NodeFinished(next) at once, so the node does not stall when there is nothing to load.
		/// </summary>
		public override void Execute (Schematic schematic)
		{
			if(origin == SceneOrigin.Define) {
				// A fresh SceneTarget array is built on each run from the configured targets.
				SceneTarget[] targets = new SceneTarget[target.Length];
				for(int i=0; i<targets.Length; i++) {
					targets[i] = target[i].Create(schematic);
				}
				ChangeScene(targets, schematic);
			} else if(origin == SceneOrigin.Stored) {
				// GetStoredScene is read twice: once to test for null, and once for the target
				// passed on.
				if(Maki.Game.GetStoredScene() != null) {
					ChangeScene(new SceneTarget[]{Maki.Game.GetStoredScene()}, schematic);
				} else {
					schematic.NodeFinished(next);
				}
			} else if(SceneOrigin.Server == origin) {
				// When the client can send, the node asks for the server's scene and registers
				// ServerScene as the string callback. No NodeFinished call is made here, so next
				// is reached only through ServerScene.
				if(Maki.Networking.CanClientSend) {
					this.schematic = schematic;
					Maki.Networking.Client.Send(Networking.NetMsgType.GetServerScene, 
					                                 new Networking.CallbackNetMsg(
						Maki.Networking.ClientCallback.RegisterString(ServerScene)));
				} else {
					schematic.NodeFinished(next);
				}
			} else {
				schematic.NodeFinished(next);
			}
		}
		
		/// <summary>
		/// Creates a new GameObject named "_SceneChanger" with a SceneChanger component, copies the
		/// targets and all fade settings onto it, and hands it, with next, to
		/// schematic.ChangeScene. With a null schematic the changer object is still created but
		/// ChangeScene is not called, so next is not reached from here.
		/// </summary>
		private void ChangeScene(SceneTarget[] targets, Schematic schematic)
		{
			Behaviours.SceneChanger changer = new GameObject("_SceneChanger").AddComponent<Behaviours.SceneChanger>();
			changer.target = targets;
			changer.useFadeOut = useFadeOut;
			changer.fadeOut = fadeOut;
			changer.waitFaidIn = wait;
			changer.useFadeIn = useFadeIn;
			changer.fadeIn = fadeIn;
			if(schematic != null) {
				schematic.ChangeScene(changer, next);
			}
		}
		
		/// <summary>
		/// Network callback for the server's scene name. Builds a single target with
		/// SceneLoadType.LoadLevel and SceneTargetType.None, then changes scene using the schematic
		/// saved in the field during Execute.
		/// </summary>
		public void ServerScene(string sceneName)
		{
			SceneTarget target = new SceneTarget();
			target.sceneName = sceneName;
			target.loadType = SceneLoadType.LoadLevel;
			target.positionType = SceneTargetType.None;
			ChangeScene(new SceneTarget[]{target}, schematic);
		}
		
		/// <summary>
		/// Under Define, each target's text is joined with ", "; other origins show their enum
		/// name. " (wait)" is appended when wait is set, for example "Stored (wait)".
		/// </summary>
		public override string GetNodeDetails ()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			if(origin == SceneOrigin.Define) {
				for(int i=0; i<target.Length; i++) {
					if(i>0) {
						builder.Append(", ");
					}
					builder.Append(target[i].ToString());
				}
			} else {
				builder.Append(origin.ToString());
			}
			if(wait) {
				builder.Append(" (wait)");
			}
			return builder.ToString();
		}
		
		public override Color EditorColor {
			get { return Maki.EditorSettings.gameNodeColor; }
		}
	}

	[EditorHelpAttribute("Can Load Scene", "Checks if a streamed level can be loaded using.\n" +
	                     "If the level can be loaded, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfoAttribute("Game/Scene", "Check/Game")]
	public class CanLoadSceneNode : BaseSchematicCheckNode
	{
		[EditorHelpAttribute("Scene Name", "Define the name of the scene.", "")]
		public SchematicString name = new SchematicString();
		
		public CanLoadSceneNode() { }
		
		public override void Execute (Schematic schematic)
		{
			// The resolved scene name is passed to Application.CanStreamedLevelBeLoaded. True
			// leads to next, false to nextFail.
			if(Application.CanStreamedLevelBeLoaded(name.GetValue(schematic))) {
				schematic.NodeFinished(next);
			} else {
				schematic.NodeFinished(nextFail);
			}
		}
		
		public override string GetNodeDetails ()
		{
			return name.ToString();
		}
		
		public override Color EditorColor {
			get { return Maki.EditorSettings.gameNodeColor; }
		}
	}

	[EditorHelpAttribute("Store Stream Progress", "Stores the stream progress of a level into a float variable.\n"+
	                     "The progress is a float between 0 and 1, where 1 means fully loaded.", "")]
	[NodeInfoAttribute("Game/Scene")]
	public class StoreStreamProgressNode : BaseSchematicNode
	{
		[EditorHelpAttribute("Scene Name", "Define the name of the scene.", "")]
		public SchematicString name = new SchematicString();

		[EditorInfoAttribute(separator=true, titleLabel="Variable Settings")]
		public SchematicVariableSet variable = new SchematicVariableSet();
		
		public StoreStreamProgressNode() { }
		
		/// <summary>
		/// Progress is read once, and the same value is set with FloatOperator.Set on the resolved
		/// key in every handler, replacing any earlier value.
		/// </summary>
		public override void Execute (Schematic schematic)
		{
			float progress = Application.GetStreamProgressForLevel(name.GetValue(schematic));
			string key = variable.key.GetValue(schematic);
			List<VariableHandler> handlers = variable.GetHandlers(schematic);
			for(int i=0; i<handlers.Count; i++) {
				variable.ChangeFloat(schematic, handlers[i], key, progress, FloatOperator.Set);
			}

			Maki.Pooling.VariableHandlerLists.Add(handlers);
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails ()
		{
			return variable.ToString() + ": " + name.ToString();
		}
		
		public override Color EditorColor {
			get { return Maki.EditorSettings.gameNodeColor; }
		}
	}

	[EditorHelpAttribute("Store Scene", "Stores the current scene and player position/rotation.\nThe stored scene can be used in load scene nodes.", "")]
	[NodeInfoAttribute("Game/Scene")]
	public class StoreSceneNode : BaseSchematicNode
	{
		[EditorHelpAttribute("Clear Scene", "Removes the currently stored scene.", "")]
		public bool clear = false;
		
		public StoreSceneNode() { }
		
		public override void Execute (Schematic schematic)
		{
			// Clear and store exclude each other: with clear set, the stored scene is removed and
			// nothing new is stored.
			if(clear) {
				Maki.Game.ClearStoredScene();
			} else {
				Maki.Game.StoreScene();
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails ()
		{
			return clear ? "Clear" : "";
		}
		
		public override Color EditorColor {
			get { return Maki.EditorSettings.gameNodeColor; }
		}
	}

	[EditorHelpAttribute("Check Scene", "Check's the current scene's name or index.\n"+
	                     "If the check is valid, 'Success' is executed, otherwise 'Failed'.", "")]
	[NodeInfoAttribute("Game/Scene", "Check/Game")]
	public class CheckSceneNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// Has no initializer here, unlike name. Execute reads it only when checkIndex is true.
		/// </summary>
		[EditorHelpAttribute("Scene Index", "Define the index of the scene.", "")]
		[EditorLayoutAttribute("checkIndex", true, autoInit=true)]
		public SchematicFloat index;
		
		[EditorHelpAttribute("Check Index", "Check the index of the scene.\nIf disabled, the name of the scene will be checked.", "")]
		public bool checkIndex = false;
		
		[EditorHelpAttribute("Scene Name", "Define the name of the scene.", "")]
		[EditorInfoAttribute(separator=true)]
		[EditorLayoutAttribute(elseCheckGroup=true, endCheckGroup=true, autoInit=true)]
		public SchematicString name = new SchematicString();
		
		public CheckSceneNode() { }
		
		public override void Execute (Schematic schematic)
		{
			// The && checks mean only the field chosen by checkIndex is resolved. The index is
			// truncated to int before comparing, so 2.9 matches build index 2. The name comparison
			// is exact and case-sensitive.
			if((checkIndex && SceneManager.GetActiveScene().buildIndex == (int)index.GetValue(schematic)) ||
			   (!checkIndex && SceneManager.GetActiveScene().name == name.GetValue(schematic))) {
				schematic.NodeFinished(next);
			} else {
				schematic.NodeFinished(nextFail);
			}
		}
		
		public override string GetNodeDetails ()
		{
			return checkIndex ? "Index: " + index.ToString() : "Name: " + name.ToString();
		}
		
		public override Color EditorColor {
			get { return Maki.EditorSettings.gameNodeColor; }
		}
	}
	
	[EditorHelpAttribute("Unload Scene", "Unloads all game objects associated with a defined scene name.", "")]
	[NodeInfoAttribute("Game/Scene")]
	public class UnloadSceneNode : BaseSchematicNode
	{
		[EditorHelpAttribute("Scene Name", "Define the name of the scene.", "")]
		public SchematicString name = new SchematicString();
		
		public UnloadSceneNode() { }
		
		public override void Execute (Schematic schematic)
		{
			// The AsyncOperation returned by UnloadSceneAsync is not kept, so next runs at once,
			// before the unload has finished.
			SceneManager.UnloadSceneAsync(name.GetValue(schematic));
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails ()
		{
			return name.ToString();
		}
		
		public override Color EditorColor {
			get { return Maki.EditorSettings.gameNodeColor; }
		}
	}
	
	#endregion
}
