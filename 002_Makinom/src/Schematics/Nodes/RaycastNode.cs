/*
 * Casts a ray into the scene as a schematic check node and continues on 'next' when something was
 * hit, otherwise on 'nextFail'. The ray starts from a selected game object, from the screen
 * through a camera, or from value-defined start and direction or start and target positions. With
 * mouse/touch input active for the object or screen origin, Execute only registers a wait, and
 * Tick later fires the ray once input arrives. All hit handling goes through CheckHit and Use,
 * which can switch the selected object or data and store hit values into variables. Execute must
 * run before Tick, because Execute is where tmpDistance is set.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom;
using Makinom.Schematics;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Raycast", "Fires a raycast into the scene, optionally uses the hit object or stores hit values into variables.\nIf something was hit, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Game Object/Raycast")]
	public class RaycastNode : BaseSchematicCheckNode, INodeUpdate
	{
		/// <summary>
		/// Empty constructor; every setting gets its default from its field initializer.
		/// </summary>
		public RaycastNode()
		{
		}

		#region variables

		#region Raycast Settings
		/// <summary>
		/// Objects the ray starts from in 'Game Object' origin mode. Only the first non-null object
		/// in the selection is used.
		/// </summary>
		[EditorInfo(separator=true)]
		[EditorLayout("rayOrigin", RaycastOriginType.GameObject, autoInit=true)]
		public SchematicObjectSelection usedObject;

		/// <summary>
		/// Ray start for both value-based origins. originOffset is added to it before casting.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Start Position")]
		[EditorLayout(new string[] { "rayOrigin", "rayOrigin" }, new object[] { RaycastOriginType.ValueDirection, RaycastOriginType.ValuePosition }, needed = Needed.One, endCheckGroup = true, autoInit=true)]
		public SchematicVector3 startPosition;

		/// <summary>
		/// World-space direction for 'Value Direction' mode. It is passed to the raycast as given,
		/// without a local-to-world transform.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Direction")]
		[EditorLayout("rayOrigin", RaycastOriginType.ValueDirection, endCheckGroup=true, autoInit=true)]
		public SchematicVector3 valueDirection;

		/// <summary>
		/// Target for 'Value Position' mode. Its distance from the start also sets the ray length,
		/// so distanceValue is not used in this mode.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Target Position")]
		[EditorLayout("rayOrigin", RaycastOriginType.ValuePosition, endCheckGroup = true, autoInit = true)]
		public SchematicVector3 valueTargetPosition;
		#endregion

		#region Filter
		/// <summary>
		/// Applied in CheckHit to each hit object when useFilter is on. A rejected hit is skipped
		/// and later hits are tried.
		/// </summary>
		[EditorInfo(endFoldout = true, endFolds = 2)]
		[EditorLayout("useFilter", true, endCheckGroup = true, autoInit=true)]
		public GameObjectFilter filter;

		/// <summary>
		/// Used by Use when useObjectChange is SelectedData, to put the hit object into selected
		/// data.
		/// </summary>
		[EditorLayout("useObjectChange", UsedObjectChange.SelectedData, endCheckGroup = true, autoInit=true)]
		public SchematicSelectedDataChange dataChange;

		/// <summary>
		/// Supplies the variable handlers whose lists get one entry per used hit, when 'all' is on
		/// and storeOnHitObject is off.
		/// </summary>
		[EditorInfo(label = "Variables will be added to variable lists when using 'Raycast All'.")]
		[EditorLayout(new string[] { "all", "storeOnHitObject" }, new object[] { true, false }, endCheckGroup = true, needed = Needed.None, autoInit = true)]
		public SchematicVariableOrigin allVariableOrigin;
		#endregion

		#region Raycast All
		/// <summary>
		/// When on, every accepted hit is passed to Use instead of only the first.
		/// </summary>
		[EditorHelp("Raycast All", "Use all game objects hit by the raycast.\nIf disabled, only the first game object hit by the raycast will be used.", "")]
		[EditorInfo("Raycast Settings", "Define how the raycast will be executed.", "")]
		public bool all=false;

		/// <summary>
		/// Duplicate check in CheckHit. Example: hits A (collider 1), A (collider 2), B give A and
		/// B when on, and A, A, B when off.
		/// </summary>
		[EditorHelp("Single Objects", "Game objects will only be used once, i.e. if they're found multiple times due to having multiple colliders, only the first appearance will be used.\nIf disabled, game objects can be found multiple times.", "")]
		[EditorLayout("all", true, endCheckGroup = true)]
		public bool singleObjects=true;
		#endregion

		#region Own Raycast Type
		/// <summary>
		/// When off, the raycast type comes from Maki.GameSettings on every cast.
		/// </summary>
		[EditorHelp("Own Raycast Type", "Use a different 'Raycast Type' (2D or 3D)than defined in the game settings.", "")]
		public bool ownRaycastType=false;

		[EditorHelp("Raycast Type", "Select the type of raycast that is used:\n- Only 3D: Only 3D raycasts are used.\n- Only 2D: Only 2D raycasts are used.\n- First 3D: Uses a 3D raycast first, if no object is found, a 2D raycast are used.\n- First 2D: Uses a 2D raycast first, if no object is found, a 3D raycast is used.", "")]
		[EditorLayout("ownRaycastType", true, endCheckGroup = true)]
		public RaycastType raycastType = RaycastType.First3D;
		#endregion

		#region Raycast Origin
		/// <summary>
		/// Picks which branch Execute and Tick use to build the ray.
		/// </summary>
		[EditorHelp("Raycast Origin", "The origin position of the raycast.\n- GameObject: A game object (e.g. an actor) is the origin.\n- Screen: The screen is the origin. If you use mouse/touch control, the point you clicked/touched the screen is the origin, otherwise the center of the screen.\n- Value Direction: The start position and direction are defined by values.\n- Value Position: The start position and target position are defined by values.", "")]
		public RaycastOriginType rayOrigin=RaycastOriginType.GameObject;

		/// <summary>
		/// Ray length for every origin except 'Value Position'. It is read into tmpDistance once
		/// per Execute.
		/// </summary>
		[EditorHelp("Distance", "The distance the raycast will use.\nIf nothing is hit within this distance, no target will be found.", "")]
		[EditorLayout("rayOrigin", RaycastOriginType.ValuePosition, elseCheckGroup=true, endCheckGroup = true)]
		public SchematicFloat distanceValue = new SchematicFloat(100);

		/// <summary>
		/// The default of -1 sets every bit, so all layers are hit.
		/// </summary>
		[EditorHelp("Layer Mask", "Select the layers the raycast will use.\nOnly objects on the selected layers can be hit by the raycast.", "")]
		public LayerMask layerMask = -1;

		/// <summary>
		/// Added in world space for object and value origins, but in screen coordinates for the
		/// screen center and the cursor position.
		/// </summary>
		[EditorHelp("Origin Offset", "The offset will be added to the origin position of the raycast.", "")]
		public Vector3 originOffset=Vector3.zero;

		/// <summary>
		/// In 'Game Object' mode the ray is aimed from the object toward the world point under the
		/// cursor. In 'Screen' mode the ray goes through the cursor instead of the screen center.
		/// </summary>
		[EditorHelp("Use Cursor Position", "Use the current cursor/mouse position as target for the raycast.", "")]
		[EditorLayout(new string[] { "rayOrigin", "rayOrigin" }, new object[] { RaycastOriginType.ValueDirection, RaycastOriginType.ValuePosition }, needed = Needed.One, elseCheckGroup = true, endCheckGroup = true)] 
		public bool useCursorPosition=false;

		/// <summary>
		/// Local direction, turned into world space with the origin object's TransformDirection, so
		/// Forward follows that object's rotation.
		/// </summary>
		[EditorHelp("Direction", "The direction in local space the raycast will be sent to.\nE.g. X=0, Y=0, Z=1 will send the raycast forward.\nThis setting is only used when not using mouse/touch input.", "")]
		[EditorInfo(separator = true, titleLabel = "Direction")]
		[EditorLayout("mouseTouch.type", MouseTouchType.None, endCheckGroup = true, endGroups = 2)]
		public SchematicVector3 rayDirection = new SchematicVector3(Vector3Direction.Forward);
		#endregion

		#region Mouse/Touch Control
		/// <summary>
		/// When active for the object or screen origin, Execute defers the raycast to Tick until
		/// this control reports input.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Input Settings", label = "Select input type 'None' to not wait for player input.")]
		[EditorLayout(new string[] { "rayOrigin", "rayOrigin" }, new object[] { RaycastOriginType.GameObject, RaycastOriginType.Screen }, needed = Needed.One)]
		public MouseTouchControl mouseTouch = new MouseTouchControl();

		/// <summary>
		/// Chooses between a timed wait and an open wait for the input in Execute.
		/// </summary>
		[EditorInfo(separator=true)]
		[EditorHelp("Wait", "The schematic will wait for a set amount of time for the mouse/touch input.\nIf disabled, the schematic will wait until the mouse/touch input has been received.", "")]
		[EditorLayout("mouseTouch.type", MouseTouchType.None, elseCheckGroup = true, setDefault = true, defaultValue = false)]
		public bool wait=false;

		/// <summary>
		/// Timeout in seconds for the input wait. When it runs out, the schematic continues on
		/// 'nextFail'.
		/// </summary>
		[EditorHelp("Time (s)", "The time in seconds to wait for the mouse/touch input.", "")]
		[EditorLayout("wait", true, endCheckGroup = true, endGroups = 3)]
		public SchematicFloat timeValue = new SchematicFloat(1);
		#endregion

		/// <summary>
		/// Turning this on alone also makes the node use RaycastAll, so rejected hits can be
		/// skipped in favor of farther ones.
		/// </summary>
		[EditorHelp("Use Filter", "Filter the game objects that where found.\nYou can filter them by name, tag and attached components, and you can optionally exclude defined game objects.", "")]
		[EditorInfo("Filter Game Objects", "You can optionally filter the found game objects and exclude defined game objects.", "")]
		public bool useFilter=false;

		[EditorHelp("Use Hit Object", "Select what the hit game object will be used for:\n- None: Nothing.\n- Selected Data: The hit game object will be used to change selected data.\n- Selected Object: The hit game object will be the new selected object.", "")]
		[EditorInfo("Hit Game Object", "Define if the hit game object is used to change the object selection or local/global data.", "")]
		public UsedObjectChange useObjectChange=UsedObjectChange.None;

		/// <summary>
		/// The root is taken first, then pathToChild is looked up below it.
		/// </summary>
		[EditorHelp("Use Root", "The hit game object's root will be used.\nIf 'Path to Child' is used, the child will be searched from the root.", "")]
		[EditorLayout("useObjectChange", UsedObjectChange.None, elseCheckGroup = true)]
		public bool useRoot=false;

		/// <summary>
		/// An empty string means the hit object itself is used.
		/// </summary>
		[EditorHelp("Path to Child", "A child object of the hit game object is used.", "")]
		[EditorInfo(expandWidth=true, endFoldout=true)]
		[EditorLayout(endCheckGroup = true)]
		public string pathToChild="";

		/// <summary>
		/// Takes precedence over both variable origins. The values go into the first
		/// ObjectVariablesComponent found in the hit object's children, and nothing is stored if
		/// there is none.
		/// </summary>
		[EditorHelp("Store On Hit Object", "Store the variables into object variables of the game object that was hit by the raycast.", "")]
		[EditorInfo("Store Into Variables", "Store the hit point (Vector3), distance to the hit point (float) or the normal of the hit surface (Vector3) into variables.\nWhen using 'Raycast All', the variables will be added to variable lists.", "")]
		public bool storeOnHitObject = false;

		/// <summary>
		/// Target for storing when neither 'all' nor storeOnHitObject is on.
		/// </summary>
		[EditorLayout(new string[] { "all", "storeOnHitObject" }, new object[] { false, false }, endCheckGroup = true, needed = Needed.None, autoInit = true)]
		public SchematicVariableOriginSet variableOrigin=new SchematicVariableOriginSet();

		/// <summary>
		/// Decides which hit values are stored. When it stores nothing, Use skips all variable
		/// handling.
		/// </summary>
		[EditorInfo(endFoldout = true)]
		public SchematicRaycastOutputVariables storeVariables = new SchematicRaycastOutputVariables();
		#endregion

		#region handling
		/// <summary>
		/// After the base load, reads these keys when the data contains them: 'storeHitPoint',
		/// 'distance' and 'time', 'objectChange', 'userObject' and 'useMousePosition'. Each one is
		/// mapped onto the current fields.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			if (data.Contains<bool>("storeHitPoint"))
			{
				storeVariables.SetData(data);
			}
			// 'distance' and 'time' are read through the same local and become fixed values.
			if (data.Contains<float>("distance"))
			{
				float val=0;
				data.Get<float>("distance", ref val);
				distanceValue = new SchematicFloat(val);
				data.Get<float>("time", ref val);
				timeValue = new SchematicFloat(val);
			}
			// A stored SelectedData value becomes SelectedObject. Any other non-None value becomes
			// SelectedData with a fresh dataChange, read from 'objectKey' and 'changeType'.
			if (data.Contains<int>("objectChange"))
			{
				data.Get<UsedObjectChange>("objectChange", ref useObjectChange);
				if(useObjectChange!=UsedObjectChange.None)
				{
					if(useObjectChange==UsedObjectChange.SelectedData)
					{
						useObjectChange=UsedObjectChange.SelectedObject;
					}
					else
					{
						dataChange = new SchematicSelectedDataChange();
						// the old selected object and action origins are the schematic's local selected data now
						dataChange.selectedData.origin = SelectedDataOrigin.Local;
						useObjectChange = UsedObjectChange.SelectedData;
						dataChange.selectedData.key.SetData(data.GetFile("objectKey"));
						data.Get<ListChangeType>("changeType", ref dataChange.changeType);
					}
				}
			}
			// rayOrigin has to be loaded by base.SetData already, because the object selection is
			// only read in 'Game Object' mode.
			if(data.Contains<DataObject>("userObject") && rayOrigin==RaycastOriginType.GameObject)
			{
				usedObject = new SchematicObjectSelection();
				usedObject.SetData(data.GetFile("userObject"));
			}
			// An active mouse/touch control forces useCursorPosition on, whatever value was
			// stored.
			if (data.Contains<bool>("useMousePosition"))
			{
				data.Get<bool>("useMousePosition", ref useCursorPosition);
				if (mouseTouch.Active)
				{
					useCursorPosition = true;
				}
			}
		}
		#endregion

		/// <summary>
		/// Ray length shared by Execute, Tick and ScreenRayPoint. Tick reads the value left by the
		/// last Execute.
		/// </summary>
		float tmpDistance=0;

		/// <summary>
		/// Either registers an input wait or casts right away. The immediate path finishes the node
		/// itself with 'next' or 'nextFail'.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			tmpDistance = distanceValue.GetValue(schematic);
			if (mouseTouch.Active && (RaycastOriginType.GameObject == rayOrigin||RaycastOriginType.Screen==rayOrigin))
			{
				// With 'wait' on, the timeout is timeValue. Otherwise -1 is passed and no timeout
				// is given. Tick then gets called while the wait lasts.
				schematic.WaitForNode(this, wait ? Mathf.Max(timeValue.GetValue(schematic)) : -1, nextFail);
			}
			else
			{
				bool found = false;
				// Default ray along +Z from the world origin. It stays in use in 'Screen' mode if
				// neither camera exists.
				Ray ray = new Ray(Vector3.zero, Vector3.forward);
				if (rayOrigin == RaycastOriginType.GameObject)
				{
					Vector3 dir = rayDirection.GetValue(schematic);
					int usedNum = -1;
					// The selection list is returned to the pool after the loop and must not be
					// used after that.
					List<GameObject> objects = usedObject.GetObjects(schematic);
					for (int i=0; i<objects.Count; i++)
					{
						if(objects[i]!=null)
						{
							Vector3 pos = objects[i].transform.position + originOffset;
							ray = new Ray(pos, useCursorPosition ? VectorHelper.GetDirection(pos, ScreenRayPoint(GetMousePosition(), schematic)) : objects[i].transform.TransformDirection(dir));
							usedNum = i;
							break;
						}
					}
					Maki.Pooling.GameObjectLists.Add(objects);
					// If no selected object was non-null, no ray is cast and found stays false, so
					// 'nextFail' follows.
					if (usedNum >= 0)
					{
						// RaycastAll is used whenever a filter is set, so CheckHit can pass over
						// rejected hits. With 'all' off, CheckHit still stops at the first
						// accepted hit.
						if (all || useFilter)
						{
							CheckHit(schematic, ref found, RaycastHelper.RaycastAll(ownRaycastType ? raycastType : Maki.GameSettings.raycastType, ray.origin, ray.direction, tmpDistance, layerMask.value));
						}
						else
						{
							RaycastOutput hit = null;
							if (RaycastHelper.Raycast(ownRaycastType ? raycastType : Maki.GameSettings.raycastType, ray.origin, ray.direction, out hit, tmpDistance, layerMask.value))
							{
								Use(hit, schematic, ref found);
								// found is set only after Use, so Use sees false on the first hit.
								found = true;
							}
						}
					}
				}
				else if (RaycastOriginType.Screen == rayOrigin)
				{
					Vector3 pos = Vector3.zero;
					if (useCursorPosition)
					{
						pos = GetMousePosition();
					}
					else
					{
						// The screen center goes through the UI matrix, and its y is flipped
						// against Screen.height. Example: height 1080 and y 100 give 980, since
						// ScreenPointToRay counts y from the bottom.
						pos = Maki.GUI.Settings.GetScreenCenter() + originOffset;
						pos = Maki.Core.UIMatrix.Matrix.MultiplyPoint3x4(pos);
						pos.y = Screen.height - pos.y;
					}
					// The schematic's camera is tried first, then the game camera.
					Camera cam = schematic.GetCamera();
					if (cam != null)
					{
						ray = cam.ScreenPointToRay(pos);
					}
					else if (Maki.Game.Camera != null)
					{
						ray = Maki.Game.Camera.ScreenPointToRay(pos);
					}
					if (all || useFilter)
					{
						CheckHit(schematic, ref found, RaycastHelper.RaycastAll(ownRaycastType ? raycastType : Maki.GameSettings.raycastType, ray.origin, ray.direction, tmpDistance, layerMask.value));
					}
					else
					{
						RaycastOutput hit = null;
						if (RaycastHelper.Raycast(ownRaycastType ? raycastType : Maki.GameSettings.raycastType, ray.origin, ray.direction, out hit, tmpDistance, layerMask.value))
						{
							Use(hit, schematic, ref found);
							found = true;
						}
					}
				}
				else if (RaycastOriginType.ValueDirection == rayOrigin)
				{
					if (all || useFilter)
					{
						// The start position and the direction are evaluated in the call itself,
						// so each is read once per cast.
						CheckHit(schematic, ref found, RaycastHelper.RaycastAll(ownRaycastType ? raycastType : Maki.GameSettings.raycastType, startPosition.GetValue(schematic) + originOffset, valueDirection.GetValue(schematic), tmpDistance, layerMask.value));
					}
					else
					{
						RaycastOutput hit = null;
						if (RaycastHelper.Raycast(ownRaycastType ? raycastType : Maki.GameSettings.raycastType, startPosition.GetValue(schematic) + originOffset, valueDirection.GetValue(schematic), out hit, tmpDistance, layerMask.value))
						{
							Use(hit, schematic, ref found);
							found = true;
						}
					}
				}
				else if (RaycastOriginType.ValuePosition == rayOrigin)
				{
					Vector3 pos1=startPosition.GetValue(schematic)+originOffset;
					Vector3 pos2=valueTargetPosition.GetValue(schematic);
					// Example: start (0,0,0) and target (0,0,10) give direction (0,0,1) and length
					// 10.
					Vector3 dir = (pos2-pos1).normalized;
					if (all || useFilter)
					{
						CheckHit(schematic, ref found, RaycastHelper.RaycastAll(ownRaycastType ? raycastType : Maki.GameSettings.raycastType, pos1, dir, Vector3.Distance(pos1, pos2), layerMask.value));
					}
					else
					{
						RaycastOutput hit = null;
						if (RaycastHelper.Raycast(ownRaycastType ? raycastType : Maki.GameSettings.raycastType, pos1, dir, out hit, Vector3.Distance(pos1, pos2), layerMask.value))
						{
							Use(hit, schematic, ref found);
							found = true;
						}
					}
				}
				if (found)
				{
					schematic.NodeFinished(next);
				}
				else
				{
					schematic.NodeFinished(nextFail);
				}
			}
		}

		/// <summary>
		/// Called during the input wait. It returns true once mouseTouch reports input, which ends
		/// the wait, and false otherwise. Only the object and screen origins are handled, since
		/// Execute waits only in those modes.
		/// </summary>
		public bool Tick(float delta, Schematic schematic, ref int nextNode)
		{
			Vector3 pos = Vector3.zero;
			if (mouseTouch.Interacted(ref pos))
			{
				bool found = false;
				Ray ray = new Ray(Vector3.zero, Vector3.forward);
				if (rayOrigin == RaycastOriginType.GameObject)
				{
					Vector3 dir = rayDirection.GetValue(schematic);
					int usedNum = -1;
					List<GameObject> objects = usedObject.GetObjects(schematic);
					for (int i = 0; i < objects.Count; i++)
					{
						if (objects[i] != null)
						{
							Vector3 posr = objects[i].transform.position + originOffset;
							ray = new Ray(posr, useCursorPosition ? VectorHelper.GetDirection(posr, ScreenRayPoint(GetMousePosition(), schematic)) : objects[i].transform.TransformDirection(dir));
							usedNum = i;
							break;
						}
					}
					Maki.Pooling.GameObjectLists.Add(objects);
					if (usedNum >= 0)
					{
						if (all || useFilter)
						{
							CheckHit(schematic, ref found, RaycastHelper.RaycastAll(ownRaycastType ? raycastType : Maki.GameSettings.raycastType, ray.origin, ray.direction, tmpDistance, layerMask.value));
						}
						else
						{
							RaycastOutput hit = null;
							if (RaycastHelper.Raycast(ownRaycastType ? raycastType : Maki.GameSettings.raycastType, ray.origin, ray.direction, out hit, tmpDistance, layerMask.value))
							{
								Use(hit, schematic, ref found);
								found = true;
							}
						}
					}
				}
				else if (RaycastOriginType.Screen == rayOrigin)
				{
					Vector3 posr = Vector3.zero;
					if (useCursorPosition)
					{
						posr = GetMousePosition();
					}
					else
					{
						posr = Maki.GUI.Settings.GetScreenCenter() + originOffset;
						posr = Maki.Core.UIMatrix.Matrix.MultiplyPoint3x4(posr);
						posr.y = Screen.height - posr.y;
					}
					Camera cam = schematic.GetCamera();
					if (cam != null)
					{
						ray = cam.ScreenPointToRay(posr);
					}
					else if (Maki.Game.Camera != null)
					{
						ray = Maki.Game.Camera.ScreenPointToRay(posr);
					}
					if (all || useFilter)
					{
						CheckHit(schematic, ref found, RaycastHelper.RaycastAll(ownRaycastType ? raycastType : Maki.GameSettings.raycastType, ray.origin, ray.direction, tmpDistance, layerMask.value));
					}
					else
					{
						RaycastOutput hit = null;
						if (RaycastHelper.Raycast(ownRaycastType ? raycastType : Maki.GameSettings.raycastType, ray.origin, ray.direction, out hit, tmpDistance, layerMask.value))
						{
							Use(hit, schematic, ref found);
							found = true;
						}
					}
				}
				// nextNode is set to 'next' only on a hit. Otherwise it keeps the value it came in
				// with.
				if (found)
				{
					nextNode = next;
				}
				return true;
			}
			return false;
		}

		public void Failed(Schematic schematic, ref int nextNode)
		{

		}

		/// <summary>
		/// Walks the hit list in order, skipping null lists. A pooled list holds the objects
		/// already used, for the singleObjects duplicate check. Use gets each accepted hit and
		/// found is set after it. With 'all' off, the loop stops after the first accepted hit.
		/// </summary>
		private void CheckHit(Schematic schematic, ref bool found, List<RaycastOutput> hit)
		{
			if (hit != null)
			{
				List<GameObject> objects=Maki.Pooling.GameObjectLists.Get();
				for(int i=0; i<hit.Count; i++)
				{
					if (!singleObjects || !objects.Contains(hit[i].transform.gameObject))
					{
						if(!useFilter || filter.Check(hit[i].transform.gameObject, schematic))
						{
							objects.Add(hit[i].transform.gameObject);
							Use(hit[i], schematic, ref found);
							found = true;
							if (!all)
							{
								break;
							}
						}
					}
				}
				// The pooled list goes back to the pool once the loop is done.
				Maki.Pooling.GameObjectLists.Add(objects);
			}
		}

		/// <summary>
		/// Takes the hit object, or its root, then the child at pathToChild. It applies the object
		/// change and stores the hit values into the variables chosen by the settings.
		/// </summary>
		private void Use(RaycastOutput hit, Schematic schematic, ref bool found)
		{
			GameObject obj = useRoot ? hit.transform.root.gameObject : hit.transform.gameObject;
			if (pathToChild != "")
			{
				obj = TransformHelper.GetChildObject(pathToChild, obj);
			}
			if (UsedObjectChange.SelectedData == useObjectChange)
			{
				// !found is true only for the first hit used in this cast, which lets the data
				// change treat the first object apart from the ones added after it.
				dataChange.Change(obj, schematic, !found);
			}
			else if (UsedObjectChange.SelectedObject == useObjectChange)
			{
				// Sets the selection to the object's SelectableObject component, as returned by
				// GetComponent.
				Maki.Game.Interactions.Selected = obj.GetComponent<SelectableObject>();
			}

			if (storeVariables.StoreAny)
			{
				if (storeOnHitObject)
				{
					ObjectVariablesComponent objVariables = obj.GetComponentInChildren<ObjectVariablesComponent>();
					if (objVariables != null)
					{
						storeVariables.StoreInVariableHandler(hit, objVariables.Handler, schematic);
					}
				}
				else
				{
					if (all)
					{
						// Handlers come from a pool and go back to it after the values are added
						// to their lists.
						List<VariableHandler> handlers = allVariableOrigin.GetHandlers(schematic);
						storeVariables.StoreInVariableLists(hit, handlers, schematic);
						Maki.Pooling.VariableHandlerLists.Add(handlers);
					}
					else
					{
						storeVariables.StoreInVariableHandlers(variableOrigin, hit, schematic);
					}
				}
			}
		}

		/// <summary>
		/// Adds originOffset in raw mouse coordinates, then applies the UI matrix and flips y
		/// against Screen.height for use with ScreenPointToRay.
		/// </summary>
		Vector3 GetMousePosition()
		{
			var pos = originOffset + (Vector3)Maki.Control.MousePosition;
			pos = Maki.Core.UIMatrix.Matrix.MultiplyPoint3x4(pos);
			pos.y = Screen.height - pos.y;
			return pos;
		}

		/// <summary>
		/// Turns a screen point into a world point: the first hit along the camera ray within
		/// tmpDistance, or else the point tmpDistance along that ray. In 'Game Object' mode this
		/// aims the object ray at what the cursor is over.
		/// </summary>
		Vector3 ScreenRayPoint(Vector3 point, Schematic schematic)
		{
			Ray ray = new Ray(Vector3.zero, Vector3.forward);
			Camera cam = schematic.GetCamera();
			if (cam != null)
			{
				ray = cam.ScreenPointToRay(point);
			}
			else if (Maki.Game.Camera != null)
			{
				ray = Maki.Game.Camera.ScreenPointToRay(point);
			}
			RaycastOutput hit = null;
			if (RaycastHelper.Raycast(ownRaycastType ? raycastType : Maki.GameSettings.raycastType, ray.origin, ray.direction, out hit, tmpDistance, layerMask))
			{
				point = hit.point;
			}
			else
			{
				point = ray.GetPoint(tmpDistance);
			}
			return point;
		}

		/// <summary>
		/// The node adds no detail text.
		/// </summary>
		public override string GetNodeDetails ()
		{
			return "";
		}
		
		#region editor settings
		/// <summary>
		/// Editor color shared with the other game object nodes.
		/// </summary>
		public override Color EditorColor
		{
			get{ return Maki.EditorSettings.gameObjectNodeColor; }
		}
		#endregion
	}
}
