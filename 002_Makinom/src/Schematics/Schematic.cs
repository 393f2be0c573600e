#if UNITY_EDITOR
using UnityEditor;
#endif
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using Makinom;
using Makinom.Schematics.Nodes;
using Rand = UnityEngine.Random;
using Makinom.Behaviours;

namespace Makinom.Schematics
{
	public class Schematic : CoreSchematic
	{
		protected List<NotifyChanged> notify = null;
		protected VariableHandler variableHandler = null;
		protected SelectedDataHandler selectedData = null;
		protected List<int> stopList = null;
		protected INodeUpdate waitNode = null;

		protected SchematicInputKeyCheck[] button = null;

		private Stack<float> timeScaleStack = null;

		protected List<ContinueNode> continueNodes = null;
		protected List<ContinueNode> addContinueNodes = null;
		protected List<BaseSchematicNode> lockNodes = null;

		protected List<GUIBox> guiBox = null;

		[EditorHelp("Limit Nodes per Tick", "Limit the maximum number of nodes per tick.\nIf enabled, only a defined number of nodes can be executed in a single tick.\nUse this setting if your schematic is causing frame rate drops or crashes, e.g. through a lot of loops in your schematic.")]
		[EditorInfo("Schematic Settings", "Base settings of this schematic.", "", instanceCallback = "setting:endslots")]
		public bool limitNodes = false;

		[EditorHelp("Maximum Node Count", "The maximum number of nodes executed in a single tick.")]
		[EditorLimit(0, false)]
		[EditorLayout("limitNodes", true, endCheckGroup = true)]
		public int maxNodes = 100;

		[EditorHelp("Close All Dialogues", "Closes all dialogues opened by this schematic when the schematic ends.")]
		public bool closeAllDialogues = false;


		[EditorHelp("Block Player Control", "The control of the player will be blocked while playing this schematic.\nIf disabled, the player can still be controlled - this can interfere with some of the nodes, e.g. movement.")]
		[EditorInfo(separator = true, titleLabel = "Control Blocks")]
		public bool blockPlayer = false;

		[EditorHelp("Block Camera Control", "The control of the camera will be blocked while playing this schematic.\nIf disabled, the camera can still be controlled - this can interfere with some of the nodes, e.g. camera changes, etc..")]
		public bool blockCamera = false;

		[EditorHelp("Clear Block Nodes", "All nodes blocking player/camera control will be cleared at the end of the schematic, i.e. each 'block' without an 'unblock' will be unblocked at the end.\nE.g.: the player control is blocked 2 times, but only unblocked 1 time - so 1 block is still remaining and will be removed.")]
		public bool clearBlocks = false;


		[EditorHelp("Use Main Camera", "This schematic uses the main camera.\nIf disabled, you can specify another camera to be used.")]
		[EditorInfo(separator = true, titleLabel = "Camera Settings")]
		public bool mainCamera = true;

		[EditorHelp("Find With Tag", "The camera is searched using it's tag instead of name.")]
		[EditorLayout("mainCamera", false)]
		public bool cameraTag = false;

		[EditorHelp("Camera Name", "The name (or tag) of the camera that will be used by this schematic.")]
		[EditorInfo(expandWidth = true)]
		[EditorLayout(endCheckGroup = true)]
		public string cameraName = "";


		[EditorHelp("Clear Actors", "Reset/clear actors before running the schematic.\nThis will reset the data from previous runs.")]
		[EditorInfo(separator = true, titleLabel = "Clear Run Settings")]
		public bool clearActors = true;

		[EditorHelp("Clear Prefabs", "Reset/clear prefabs before running the schematic.\nThis will reset the data from previous runs.")]
		public bool clearPrefabs = true;

		[EditorHelp("Clear Local Variables", "Reset/clear local variables before running the schematic.\nThis will reset the data from previous runs.")]
		public bool clearVariables = false;

		[EditorHelp("Clear Local Selected Data", "Reset/clear local selected data before running the schematic.\nThis will reset the data from previous runs.")]
		public bool clearSelectedData = false;


		[EditorHelp("Unity Time Scale", "This schematic's delta time is influenced by the Unity time scale.")]
		[EditorInfo(separator = true, titleLabel = "Delta Time Settings")]
		public bool useUnityTimeScale = true;

		[EditorHelp("Makinom Time Scale", "This schematic's delta time is influenced by the Makinom time scale.")]
		[EditorInfo(endFoldout = true)]
		public bool useMakinomTimeScale = true;

		[EditorInfo("Machine Start Variables", "Define local start variables that will be exposed to machine components that use this schematic.\nThis can be used to quickly set up local start variables in machine components.", "", endFoldout = true)]
		[EditorArray(false, "Add Start Variable", "Adds a local start variable that will be exposed to the machine component.", "", "Remove", "Removes this local start variable.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { "Local Start Variable", "Define the key and type of the local start variable.\nThe value will be set by the machine component using this schematic.", "" })]
		public SchematicLocalStartVariable[] machineStartVariable = new SchematicLocalStartVariable[0];


		[EditorHelp("Initialize Each Run", "The initial variables will be set each time this schematic runs.\nIf disabled, the variables will only be set the first time the schematic runs.")]
		[EditorInfo("Initial Local Variables", "Define (local) variables that will be set automatically at the start of the schematic.", "")]
		public bool initVarsEachRun = false;

		[EditorInfo(endFoldout = true)]
		public SchematicVariableSetter initialVariables = new SchematicVariableSetter();


		[EditorInfo("Actors", "Actors are game objects that are already present in the scene.\nSome actors have to be assigned to the machine component's inspector when this schematic is used in a scene.\nThey need to already be placed in a scene to be used.", "", endFoldout = true)]
		[EditorArray(false, "Add Actor", "Adds an actor to this schematic.", "", "Remove", "Removes this actor from the schematic.", "", isCopy = true, callbackRemove = nameof(actor), foldout = true, foldoutText = new string[] { "Actor", "Actors are game objects that are already present in the scene.", "" })]
		public SchematicActor[] actor = new SchematicActor[0];

		[EditorHelp("Destroy Prefabs", "All spawned prefabs will be destroyed at the end of this schematic.")]
		[EditorInfo("Prefabs", "Schematics can spawn prefabs in the scene.\nA prefab can either be selected in the schematic or in the machine component in the scene.", "")]
		public bool destroyPrefabs = false;
		[EditorInfo(endFoldout = true)]
		[EditorArray(false, "Add Prefab Resource", "Adds a prefab resource to this schematic.", "", "Remove", "Removes this prefab from the schematic.", "", isCopy = true, callbackRemove = nameof(prefab), foldout = true, foldoutText = new string[] { "Prefab", "Prefabs can be spawned in the scene by this schematic.", "" })]
		public SchematicPrefab[] prefab = new SchematicPrefab[0];


		[EditorInfo("Audio Clips", "Schematics can play audio clips in the scene.\nAudio clips can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "", endFoldout = true)]
		[EditorArray(false, "Add Audio Clip Resource", "Adds an audio clip resource to this schematic.", "", "Remove", "Removes this audio clip from the schematic.", "", isCopy = true, callbackRemove = "audio", foldout = true, foldoutText = new string[] { "Audio Clip", "Audio clips can be played by the schematic.", "" })]
		public SchematicAudioClip[] audioClip = new SchematicAudioClip[0];

		[EditorInfo("Audio Mixers", "Schematics can use audio mixers.\nAudio mixers can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "", endFoldout = true)]
		[EditorArray(false, "Add Audio Mixer Resource", "Adds an audio mixer resource to this schematic.", "", "Remove", "Removes this audio mixer from the schematic.", "", isCopy = true, callbackRemove = "audiomixer", foldout = true, foldoutText = new string[] { "Audio Mixer", "Audio mixers can be used by the schematic.", "" })]
		public SchematicAudioMixer[] audioMixer = new SchematicAudioMixer[0];

		[EditorInfo("Audio Mixer Groups", "Schematics can use audio mixer groups.\nAudio mixer groups can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "", endFoldout = true)]
		[EditorArray(false, "Add Audio Mixer Group Resource", "Adds an audio mixer group resource to this schematic.", "", "Remove", "Removes this audio mixer group from the schematic.", "", isCopy = true, callbackRemove = "audiomixergroup", foldout = true, foldoutText = new string[] { "Audio Mixer Group", "Audio mixer groups can be used by the schematic.", "" })]
		public SchematicAudioMixerGroup[] audioMixerGroup = new SchematicAudioMixerGroup[0];


		[EditorInfo("Sprites", "Schematics can change/display sprites.\nSprites can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "", endFoldout = true)]
		[EditorArray(false, "Add Sprite Resource", "Adds a sprite resource to this schematic.", "", "Remove", "Removes this sprite from the schematic.", "", isCopy = true, callbackRemove = nameof(sprite), foldout = true, foldoutText = new string[] { "Sprite", "Sprites can be changed/displayed by the schematic.", "" })]
		public SchematicSprite[] sprite = new SchematicSprite[0];

		[EditorInfo("Textures", "Schematics can change/display textures.\nTextures can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "", endFoldout = true)]
		[EditorArray(false, "Add Texture Resource", "Adds a texture resource to this schematic.", "", "Remove", "Removes this texture from the schematic.", "", isCopy = true, callbackRemove = nameof(texture), foldout = true, foldoutText = new string[] { "Texture", "Textures can be changed/displayed by the schematic.", "" })]
		public SchematicTexture[] texture = new SchematicTexture[0];


		[EditorInfo("Materials", "Schematics can change materials.\nMaterials can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "", endFoldout = true)]
		[EditorArray(false, "Add Material Resource", "Adds a material resource to this schematic.", "", "Remove", "Removes this material from the schematic.", "", isCopy = true, callbackRemove = nameof(material), foldout = true, foldoutText = new string[] { "Material", "Materials can be changed/displayed by the schematic.", "" })]
		public SchematicMaterial[] material = new SchematicMaterial[0];

		[EditorInfo("Physic Materials", "Schematics can change physic materials.\nPhysic materials can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "", endFoldout = true)]
		[EditorArray(false, "Add Physic Material Resource", "Adds a physic material resource to this schematic.", "", "Remove", "Removes this physic material from the schematic.", "", isCopy = true, callbackRemove = "physicmaterial", foldout = true, foldoutText = new string[] { "Physic Material", "Physic materials can be changed/displayed by the schematic.", "" })]
		public SchematicPhysicMaterial[] physicMaterial = new SchematicPhysicMaterial[0];

		[EditorInfo("Physics Material 2Ds", "Schematics can change physics material 2Ds.\nPhysics material 2Ds can either be defined directly in the steps where they are used, or in the schematic's settings to allow overriding them in machine components.", "", endFoldout = true)]
		[EditorArray(false, "Add Physics Material 2D Resource", "Adds a physics material 2D resource to this schematic.", "", "Remove", "Removes this physics material 2D from the schematic.", "", isCopy = true, callbackRemove = "physicsmaterial2D", foldout = true, foldoutText = new string[] { "Physic Material 2D", "Physics material 2Ds can be changed/displayed by the schematic.", "" })]
		public SchematicPhysicsMaterial2D[] physicsMaterial2D = new SchematicPhysicsMaterial2D[0];

		[EditorInfo(hide = true)]
		public BaseSchematicNode[] node = new BaseSchematicNode[0];

		protected bool variablesInitialized = false;
		protected int currentNodeFail = 0;
		protected long nodeCounter = 0;
		protected bool checkButtons = false;
		protected int buttonNext = -1;
		protected bool timeRunning = false;
		protected bool nodeFinished = false;
		protected float time = 0f;
		protected float timeScale = 1f;
		protected bool noTimeDecrease = false;

		protected bool endAfterNodes = false;

		protected int playerBlocks = 0;
		protected int cameraBlocks = 0;

		public Schematic() { }

		public Schematic(MakinomSchematicAsset asset)
		{
			if (asset != null)
			{
				schematicAsset = asset;
				SetData(asset.GetData().ToDataObject());
			}
		}

		public override string Name
		{
			get { return ""; }
		}

		public void Notify(NotifyChanged call)
		{
			if (call != null)
			{
				if (notify == null)
				{ notify = new List<NotifyChanged>(); }
				notify.Add(call);
			}
		}

		public float TimeScale
		{
			get { return timeScale; }
			set
			{
				if (timeScaleStack == null)
				{ timeScaleStack = new Stack<float>(); }
				timeScaleStack.Push(timeScale);
				timeScale = value;
				if (timeScale < 0f)
				{ timeScale = 0f; }
			}
		}

		public void ResetTimeScale()
		{
			if (timeScaleStack != null && timeScaleStack.Count > 0)
			{ timeScale = timeScaleStack.Pop(); }
		}

		public float GetDeltaTime()
		{
			if (useUnityTimeScale)
			{
				if (useMakinomTimeScale)
				{ return Maki.Game.DeltaTime * timeScale; }
				else
				{ return Time.deltaTime * timeScale; }
			}
			else
			{
				if (useMakinomTimeScale)
				{ return Maki.Core.GUIDeltaTime * Maki.Game.TimeScale * timeScale; }
				else
				{ return Maki.Core.GUIDeltaTime * timeScale; }
			}
		}

		public VariableHandler Variables
		{
			get
			{
				if (variableHandler == null)
				{ variableHandler = new VariableHandler(); }
				return variableHandler;
			}
			set
			{ variableHandler = value; }
		}

		public SelectedDataHandler SelectedData
		{
			get
			{
				if (selectedData == null)
				{ selectedData = new SelectedDataHandler(); }
				return selectedData;
			}
			set
			{ selectedData = value; }
		}

		public void DoPlayerBlock(int add)
		{
			playerBlocks += add;
			Maki.Control.SetBlockPlayer(add, true);
		}

		public void DoCameraBlock(int add)
		{
			cameraBlocks += add;
			Maki.Control.SetBlockCamera(add, true);
		}

		public override void PlaySchematic(IExecutionStarter starter, GameObject machineObject, GameObject startingObject, bool isBlocking, MachineUpdateType updateType, int inputID)
		{
			if (!Executing)
			{
				state = SchematicState.WaitForStart;
				this.starter = starter;
				this.isBlocking = isBlocking;
				if (this.isBlocking)
				{ Maki.MachineHandler.SetBlock(1); }
				this.machineObject = machineObject;
				this.startingObject = startingObject;
				this.updateType = updateType;
				this.inputID = inputID;
				isPriority = false;
				Maki.MachineHandler.Add(this);
				StartSetup();
				Start();
			}
			else
			{
				if ((starter is UnityEngine.Object && (UnityEngine.Object)starter != null) ||
					(!(starter is UnityEngine.Object) && starter != null))
				{ starter.ExecutionEnded(startingObject); }
			}
		}

		public override void PlaySchematic(int priority, IExecutionStarter starter, GameObject machinObject, GameObject startingObject, bool isBlocking, MachineUpdateType updateType, int inputID)
		{
			if (!Executing)
			{
				state = SchematicState.WaitForStart;
				this.starter = starter;
				this.isBlocking = isBlocking;
				if (this.isBlocking)
				{ Maki.MachineHandler.SetBlock(1); }
				isPriority = true;
				this.priority = priority;
				this.machineObject = machinObject;
				this.startingObject = startingObject;
				this.updateType = updateType;
				this.inputID = inputID;
				Maki.MachineHandler.AddPriority(this);
				StartSetup();
			}
			else
			{
				if ((starter is UnityEngine.Object && (UnityEngine.Object)starter != null) ||
					(!(starter is UnityEngine.Object) && starter != null))
				{ starter.ExecutionEnded(startingObject); }
			}
		}

		protected override void Start()
		{
			state = SchematicState.Running;
			nodeCounter = 0;
			currentNode = startIndex;
			playerBlocks = 0;
			cameraBlocks = 0;
			StoreCameraPosition();
			ExecuteNextNode();
		}

		public override void Stop()
		{
			if (!Executing)
			{ return; }
			state = SchematicState.Stop;
			if (currentNode >= 0 && currentNode < node.Length)
			{ node[currentNode].SchematicStopped(this); }
		}

		public void Restart(bool clearVariables, bool clearSelectedData, bool checkConditions)
		{
			bool startRun = true;
			if (variableHandler != null && clearVariables)
			{ variableHandler.Clear(); }
			if (selectedData != null && clearSelectedData)
			{ selectedData.Clear(); }
			if (initialVariables.variable.Length != 0 && (initVarsEachRun || !variablesInitialized))
			{
				initialVariables.SetVariables(this);
				variablesInitialized = true;
			}
			if (checkConditions)
			{
				if (!CheckStartConditions())
				{ startRun = false; }
			}
			if (startRun)
			{ StartTime(0f, startIndex); }
			else
			{ EndSchematic(); }
		}

		protected override void StartSetup()
		{
			ClearRun();
			if (starter is BaseMachineComponent)
			{
				BaseMachineComponent starter = (BaseMachineComponent)this.starter;
				for (int i = 0; i < actor.Length; i++)
				{
					if (actor[i].type == ActorType.MachineObject)
					{ actor[i].SetObject(machineObject); }
					else if (ActorType.StartingObject == actor[i].type)
					{
						if (startingObject != null)
						{ actor[i].SetObject(startingObject); }
					}
					else if (ActorType.GameObject == actor[i].type)
					{
						if (actor[i].isFindObject)
						{ actor[i].FindObject(this.starter.GameObject, this); }
						else if (starter != null && i < starter.actor.Length && starter.actor[i] != null)
						{ actor[i].SetObjects(starter.actor[i].actor); }
					}
				}
				if (starter != null)
				{ CheckMachineResources(starter.resources); }
			}
			else
			{
				for (int i = 0; i < actor.Length; i++)
				{
					if (actor[i].type == ActorType.MachineObject)
					{ actor[i].SetObject(machineObject); }
					else if (ActorType.StartingObject == actor[i].type)
					{
						if (startingObject != null)
						{ actor[i].SetObject(startingObject); }
					}
					else if (ActorType.GameObject == actor[i].type)
					{
						if (actor[i].isFindObject)
						{ actor[i].FindObject(starter != null ? starter.GameObject : machineObject, this); }
					}
				}
				if (starter is AnimationStateMachineComponent)
				{
					AnimationStateMachineComponent starter = (AnimationStateMachineComponent)this.starter;
					CheckMachineResources(starter.resources);
				}
			}
			if (initialVariables.variable.Length != 0 && (initVarsEachRun || !variablesInitialized))
			{
				initialVariables.SetVariables(this);
				variablesInitialized = true;
			}
			for (int i = 0; i < prefab.Length; i++)
			{ prefab[i].CheckPooling(); }
			if (blockPlayer)
			{ Maki.Control.SetBlockPlayer(1, true); }
			if (blockCamera)
			{ Maki.Control.SetBlockCamera(1, true); }
		}

		protected void CheckMachineResources(MachineResourcesSetting resources)
		{
			for (int i = 0; i < prefab.Length; i++)
			{
				if (i < resources.prefab.Length && resources.prefab[i].useOwn)
				{ prefab[i].SetPrefab(resources.prefab[i].prefabs); }
			}
			for (int i = 0; i < audioClip.Length; i++)
			{
				if (i < resources.audioClip.Length && resources.audioClip[i].useOwn)
				{ audioClip[i].SetClip(resources.audioClip[i].clips); }
			}
			for (int i = 0; i < audioMixer.Length; i++)
			{
				if (i < resources.audioMixer.Length && resources.audioMixer[i].useOwn)
				{ audioMixer[i].SetMixer(resources.audioMixer[i].mixers); }
			}
			for (int i = 0; i < audioMixerGroup.Length; i++)
			{
				if (i < resources.audioMixerGroup.Length && resources.audioMixerGroup[i].useOwn)
				{ audioMixerGroup[i].SetMixerGroup(resources.audioMixerGroup[i].mixerGroups); }
			}
			for (int i = 0; i < sprite.Length; i++)
			{
				if (i < resources.sprite.Length && resources.sprite[i].useOwn)
				{ sprite[i].SetSprite(resources.sprite[i].sprites); }
			}
			for (int i = 0; i < texture.Length; i++)
			{
				if (i < resources.texture.Length && resources.texture[i].useOwn)
				{ texture[i].SetTexture(resources.texture[i].textures); }
			}
			for (int i = 0; i < material.Length; i++)
			{
				if (i < resources.material.Length && resources.material[i].useOwn)
				{ material[i].SetMaterial(resources.material[i].materials); }
			}
			for (int i = 0; i < physicMaterial.Length; i++)
			{
				if (i < resources.physicMaterial.Length && resources.physicMaterial[i].useOwn)
				{ physicMaterial[i].SetPhysicMaterial(resources.physicMaterial[i].materials); }
			}
			for (int i = 0; i < physicsMaterial2D.Length; i++)
			{
				if (i < resources.physicsMaterial2D.Length && resources.physicsMaterial2D[i].useOwn)
				{ physicsMaterial2D[i].SetPhysicsMaterial2D(resources.physicsMaterial2D[i].materials); }
			}
		}

		protected override void EndSchematic()
		{
			if ((continueNodes == null || continueNodes.Count == 0)
			    && (addContinueNodes == null || addContinueNodes.Count == 0)
			    && (lockNodes == null || lockNodes.Count == 0))
			{
				if (useEndSlots && SchematicState.Stop == state && stopIndex != -1)
				{
					state = SchematicState.End;
					currentNode = stopIndex;
					ExecuteNextNode();
				}
				else if (useEndSlots && SchematicState.Running == state && endIndex != -1)
				{
					state = SchematicState.End;
					currentNode = endIndex;
					ExecuteNextNode();
				}
				else
				{
					IExecutionStarter tempStarter = starter;
					starter = null;
					state = SchematicState.Ended;
					timeRunning = false;
					if (closeAllDialogues)
					{ CloseAllGUIBoxes(); }
					if (destroyPrefabs)
					{
						for (int i = 0; i < prefab.Length; i++)
							prefab[i].DestroyPrefab(-1, -1f);
					}
					ClearRun();
					if (blockPlayer)
					{ Maki.Control.SetBlockPlayer(-1, true); }
					if (blockCamera)
					{ Maki.Control.SetBlockCamera(-1, true); }
					if (clearBlocks)
					{
						if (playerBlocks > 0)
						{ Maki.Control.SetBlockPlayer(-playerBlocks, true); }
						if (cameraBlocks > 0)
						{ Maki.Control.SetBlockCamera(-cameraBlocks, true); }
					}
					if (notify != null && notify.Count > 0)
					{
						for (int i = 0; i < notify.Count; i++)
							notify[i]();
						notify.Clear();
					}
					if (isPriority)
					{ Maki.MachineHandler.RemovePriority(this); }
					else
					{ Maki.MachineHandler.Remove(this); }
					if (isBlocking)
					{ Maki.MachineHandler.SetBlock(-1); }
					if (tempStarter != null && ComponentHelper.IsAlive(tempStarter))
					{ tempStarter.ExecutionEnded(startingObject); }
					calledSchematic = null;
				}
			}
			else
			{ endAfterNodes = true; }
		}

		private void ClearRun()
		{
			if (variableHandler != null && clearVariables)
			{ variableHandler.Clear(); }
			if (selectedData != null && clearSelectedData)
			{ selectedData.Clear(); }
			if (clearActors)
			{
				for (int i = 0; i < actor.Length; i++)
					actor[i].Clear();
			}
			if (clearPrefabs)
			{
				for (int i = 0; i < prefab.Length; i++)
					prefab[i].Clear();
			}
			if (stopList != null)
			{ stopList.Clear(); }
		}

		public override void Clear()
		{
			if (variableHandler != null)
			{ variableHandler.Clear(); }
			if (selectedData != null)
			{ selectedData.Clear(); }
			for (int i = 0; i < actor.Length; i++)
			{ actor[i].Clear(); }
			for (int i = 0; i < prefab.Length; i++)
			{ prefab[i].Clear(); }
		}

		public bool CheckStartConditions()
		{
			if (starter != null && ComponentHelper.IsAlive(starter))
			{
				if ((starter is BaseMachineComponent &&
				     !((BaseMachineComponent)starter).CanRestart(startingObject)) ||
					(starter is AnimationStateMachineComponent &&
						!((AnimationStateMachineComponent)starter).CanRestart(startingObject)))
				{ return false; }
			}
			return true;
		}

		public override void ExecuteNextNode()
		{
			if (Executing)
			{
				nodeFinished = false;
				if (currentNode >= 0 && currentNode < node.Length)
				{
					if (node[currentNode].active &&
					    (SchematicState.Stop != state || node[currentNode].executeOnStop))
					{ node[currentNode].Execute(this); }
					else
					{ ExecuteNextNodeStop(); }

				}
				else
				{ EndSchematic(); }
			}
		}

		public void ExecuteNextNodeStop()
		{
			if (stopList == null)
			{ stopList = new List<int>(); }
			int next = node[currentNode].GetNext();
			if (stopList.Contains(next))
			{
				currentNode = -1;
				EndSchematic();
			}
			else
			{
				stopList.Add(next);
				NodeFinished(next);
			}
		}

		public override void NodeFinished(int next)
		{
			if (limitNodes && ++nodeCounter >= maxNodes)
			{
				nodeFinished = true;
				StartTime(0f, next);
			}
			else
			{
				currentNode = next;
				ExecuteNextNode();
			}
		}

		public void WaitForButton(SchematicInputKeyCheck[] button, float t, int next, int nextFail)
		{
			checkButtons = true;
			this.button = button;
			buttonNext = next;
			if (t == -1f)
			{ 
				noTimeDecrease = true;
				StartTime(1f, nextFail);
			}
			else
			{ StartTime(t, nextFail); }
		}

		public void WaitForNode(INodeUpdate waitNode, float t, int nextFail)
		{			
			this.waitNode = waitNode;
			if (t == -1f)
			{ 
				noTimeDecrease = true;
				StartTime(1f, nextFail);
			}
			else
			{ StartTime(t, nextFail); }
		}

		public virtual void SetNextNode(int next)
		{
			currentNode = next;
		}

		public void StartTime(float t, int next)
		{
			nodeCounter = 0;
			time = t;
			currentNode = next;
			timeRunning = true;
		}

		public void StartContinue(float t, BaseSchematicNode node)
		{
			if (addContinueNodes == null)
			{ addContinueNodes = new List<ContinueNode>(); }
			if (continueNodes == null)
			{ continueNodes = new List<ContinueNode>(); }
			addContinueNodes.Add(new ContinueNode(t, node));
		}

		public void AddLockNode(BaseSchematicNode node)
		{
			if (lockNodes == null)
			{ lockNodes = new List<BaseSchematicNode>(); }
			lockNodes.Add(node);
		}

		public void RemoveLockNode(BaseSchematicNode node)
		{
			if (lockNodes != null)
			{ lockNodes.Remove(node); }
		}

		public override void Tick()
		{
			if (Executing)
			{
				float dt = GetDeltaTime();
				if (SchematicState.Stop != state && autoStopCheckTime >= 0f)
				{
					autoStopTimeout -= dt;
					if (autoStopTimeout <= 0f)
					{
						autoStopTimeout = autoStopCheckTime;
						if (!CheckStartConditions())
						{ Stop(); }
					}
				}
				if (timeRunning)
				{
					if (SchematicState.Stop == state)
					{ time = -1f; }
					if (!noTimeDecrease)
					{ time -= dt; }
					if (checkButtons)
					{
						if (button.Length == 0 && Input.anyKeyDown)
						{
							currentNode = buttonNext;
							time = 0f;
						}
						else
						{
							int next = currentNode;
							if (CheckButtons(ref next))
							{
								currentNode = next;
								time = 0f;
							}
						}
						
					}
					else if (waitNode != null)
					{
						if (waitNode.Tick(dt, this, ref currentNode))
						{ time = 0f; }
						else if (time <= 0f)
						{ waitNode.Failed(this, ref currentNode); }
					}
					if (time <= 0f)
					{
						timeRunning = false;
						button = null;
						buttonNext = -1;
						noTimeDecrease = false;
						checkButtons = false;
						waitNode = null;
						if (nodeFinished)
						{ ExecuteNextNode(); }
						else
						{ NodeFinished(currentNode); }
					}
				}
				if (addContinueNodes != null && addContinueNodes.Count > 0)
				{
					continueNodes.AddRange(addContinueNodes);
					addContinueNodes.Clear();
				}
				if (continueNodes != null && continueNodes.Count > 0)
				{
					for (int i = 0; i < continueNodes.Count; i++)
					{
						if (continueNodes[i].DoContinue(dt, this))
						{ continueNodes.RemoveAt(i--); }
					}
				}
				if (endAfterNodes && (continueNodes == null || continueNodes.Count == 0)
				    && (lockNodes == null || lockNodes.Count == 0))
				{
					endAfterNodes = false;
					EndSchematic();
				}
			}
			else if (SchematicState.WaitForStart == state)
			{ Start(); }
		}

		protected bool CheckButtons(ref int next)
		{
			for (int i = 0; i < button.Length; i++)
			{
				if (button[i].Check(this))
				{
					next = button[i].next;
					return true;
				}
			}
			return false;
		}

		public string GetActorName(int index)
		{
			if (index >= 0 && index < actor.Length)
			{ return actor[index].GetName(this); }
			return "";
		}

		public string GetActorShortName(int index)
		{
			if (index >= 0 && index < actor.Length)
			{ return actor[index].GetShortName(this); }
			return "";
		}
		public void ReplaceActorTextCodes(ref string text, int index)
		{
			if (index >= 0 && index < actor.Length)
			{ actor[index].ReplaceCustomTextCodes(this, ref text); }
		}

		public Portrait GetActorPortrait(int index, int typeID)
		{
			if (index >= 0 && index < actor.Length)
			{ return actor[index].GetPortrait(typeID, this); }
			return null;
		}

		public GameObject GetFirstActorObject(int index)
		{
			if (index >= 0 && index < actor.Length)
			{ return actor[index].GetFirstObject(this); }
			return null;
		}

		public List<GameObject> GetActorObject(int index)
		{
			if (index >= 0 && index < actor.Length)
			{ return actor[index].GetObject(this); }
			return null;
		}

		public void ReFindActors()
		{
			for (int i = 0; i < actor.Length; i++)
				actor[i].FindObject(this.starter != null ? this.starter.GameObject : this.MachineObject,this);
		}

		public GameObject SpawnPrefab(int index, Vector3 position, Vector3 rotation, bool keepReference)
		{
			if (index >= 0 && index < prefab.Length)
			{ return prefab[index].SpawnPrefab(position, rotation, keepReference); }
			return null;
		}

		public void RemovePrefab(int index, int spawnID)
		{
			if (index >= 0 && index < prefab.Length)
			{ prefab[index].RemovePrefab(spawnID); }
		}

		public void DestroyPrefab(int index, int spawnID, float time)
		{
			if (index >= 0 && index < prefab.Length)
			{ prefab[index].DestroyPrefab(spawnID, time); }
		}

		public void AddSpawnedPrefab(int index, GameObject gameObject)
		{
			if (index >= 0 && index < prefab.Length)
			{ prefab[index].AddSpawnedPrefab(gameObject); }
		}

		public GameObject GetFirstSpawnedPrefab(int index, int spawnID)
		{
			if (index >= 0 && index < prefab.Length)
			{ return prefab[index].GetFirstSpawnedPrefab(spawnID); }
			return null;
		}

		public List<GameObject> GetSpawnedPrefab(int index, int spawnID)
		{
			if (index >= 0 && index < prefab.Length)
			{ return prefab[index].GetSpawnedPrefab(spawnID); }
			return null;
		}

		public GameObject GetPrefab(int index)
		{
			if (index >= 0 && index < prefab.Length)
			{ return prefab[index].GetNextPrefab(); }
			return null;
		}

		public AudioClip GetAudioClip(int index)
		{
			if (index >= 0 && index < audioClip.Length)
			{ return audioClip[index].GetClip(); }
			return null;
		}

		public AudioMixer GetAudioMixer(int index)
		{
			if (index >= 0 && index < audioMixer.Length)
			{ return audioMixer[index].GetMixer(); }
			return null;
		}

		public AudioMixerGroup GetAudioMixerGroup(int index)
		{
			if (index >= 0 && index < audioMixerGroup.Length)
			{ return audioMixerGroup[index].GetMixerGroup(); }
			return null;
		}

		public Sprite GetSprite(int index)
		{
			if (index >= 0 && index < sprite.Length)
			{ return sprite[index].GetSprite(); }
			return null;
		}

		public Texture GetTexture(int index)
		{
			if (index >= 0 && index < texture.Length)
			{ return texture[index].GetTexture(); }
			return null;
		}

		public bool ContainsTexture(int index, Texture tex)
		{
			if (index >= 0 && index < texture.Length)
			{ return texture[index].Contains(tex); }
			return false;
		}

		public Material GetMaterial(int index)
		{
			if (index >= 0 && index < material.Length)
			{ return material[index].GetMaterial(); }
			return null;
		}

		public PhysicMaterial GetPhysicMaterial(int index)
		{
			if (index >= 0 && index < physicMaterial.Length)
			{ return physicMaterial[index].GetPhysicMaterial(); }
			return null;
		}

		public PhysicsMaterial2D GetPhysicsMaterial2D(int index)
		{
			if (index >= 0 && index < physicsMaterial2D.Length)
			{ return physicsMaterial2D[index].GetPhysicsMaterial2D(); }
			return null;
		}

		public void ChangeScene(SceneChanger sceneChanger, int next)
		{
			currentNode = next;
			if (sceneChanger != null)
			{
				DontDestroy();
				sceneChanger.SetStarter(this);
				sceneChanger.StartSceneChange(GameObject);
			}
			else
			{ NodeFinished(currentNode); }
		}

		public override Camera GetCamera()
		{
			if (camera == null)
			{
				if (mainCamera)
				{ camera = Maki.Game.Camera; }
				else
				{
					Camera[] cams = Camera.allCameras;
					for (int i = 0; i < cams.Length; i++)
					{
						if ((cameraTag && cams[i].tag == cameraName)
						    || (!cameraTag && cams[i].name == cameraName))
						{
							camera = cams[i];
							break;
						}
					}
				}
			}
			return camera;
		}

		public void StoreCameraPosition()
		{
			if (GetCamera() != null)
			{
				initialCamParent = camera.transform.parent;
				initialCamPosition = camera.transform.position;
				initialCamRotation = camera.transform.rotation;
				initialFieldOfView = camera.fieldOfView;
			}
		}

		public virtual void AddGUIBox(GUIBox box)
		{
			if (guiBox == null)
			{ guiBox = new List<GUIBox>(); }
			if (!guiBox.Contains(box))
			{ guiBox.Add(box); }
		}

		public virtual void RemoveGUIBox(GUIBox box)
		{
			if (guiBox != null && guiBox.Contains(box))
			{ guiBox.Remove(box); }
		}

		public virtual void CloseAllGUIBoxes()
		{
			if (guiBox != null)
			{
				for (int i = 0; i < guiBox.Count; i++)
				{
					if (guiBox[i] != null && !guiBox[i].IsClosing && !guiBox[i].IsClosed)
					{
						if (guiBox[i].Content != null)
						{ guiBox[i].Content.ControlInterface = null; }
						guiBox[i].InitOut();
					}
				}
				guiBox.Clear();
			}
		}
	}
}
