/*
 * A schematic check node that sweeps a shape through the scene with Unity's Physics or Physics2D
 * and branches on whether anything was hit. The shape is a 3D capsule or sphere, or a 2D box or
 * circle. Execute picks the cast for shapeType. When 'all' or the filter is on, it runs the All
 * variant and passes the array to CheckHit or CheckHit2D, which skip repeated objects, apply the
 * filter and forward each accepted hit to Use. Otherwise the single cast's hit goes straight to
 * Use. Use resolves the responding object, changes selection or selected data, and stores hit
 * values into variables. A shared found flag tells Use whether this is the first hit of the
 * execution.
 */
using System;
using System.Linq;

using System.Collections.Generic;

using UnityEngine;

using Makinom;
using Makinom.Behaviours;
using Makinom.Schematics;

namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Check node with two exits: 'next' when at least one hit was used, 'nextFail' otherwise.
	/// </summary>
	[NodeInfo("Game Object/Raycast")]
	[EditorHelp("Shapecast", "Casts a shape into the scene, optionally uses the hit object or stores hit values into variables.\nIf something was hit, 'Success' will be executed, otherwise 'Failed'.\nCapsule and sphere shapes will use 'Collider' components. Box and circle shapes will use 'Collider2D'.", "")]
	public class ShapecastNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// Only the field group matching this value is read in Execute; the other shapes' fields
		/// are ignored.
		/// </summary>
		[EditorHelp("Shape", "Select the shape that will be cast:\n- Capsule 3D: Casts a capsule into the scene (uses 'Collider').\n- Sphere 3D: Casts a sphere into the scene (uses 'Collider').\n- Box 2D: Casts a box into the scene (uses 'Collider2D').\n- Circle 2D: Casts a circle into the scene (uses 'Collider2D').", "")]
		[EditorInfo("Cast Settings", "Define how the shapecast will be executed.", "")]
		public ShapeCastType shapeType = ShapeCastType.Capsule3D;

		/// <summary>
		/// Like every Schematic value here, this is evaluated through GetValue(schematic) on each
		/// execution, not cached.
		/// </summary>
		[EditorInfo(separator = true, titleLabel = "Point 1", label = "The centre of the sphere at the start of the capsule.")]
		[EditorLayout("shapeType", ShapeCastType.Capsule3D, autoInit = true)]
		public SchematicVector3 capsulePoint1;

		[EditorInfo(separator = true, titleLabel = "Point 2", label = "The centre of the sphere at the end of the capsule.")]
		[EditorLayout(autoInit = true)]
		public SchematicVector3 capsulePoint2;

		[EditorHelp("Radius", "The radius of the capsule.", "")]
		[EditorInfo(separator = true, titleLabel = "Radius")]
		[EditorLayout(autoInit = true, endCheckGroup = true)]
		public SchematicFloat capsuleRadius;


		[EditorInfo(separator = true, titleLabel = "Origin", label = "The center of the sphere at the start of the sweep.")]
		[EditorLayout("shapeType", ShapeCastType.Sphere3D, autoInit = true)]
		public SchematicVector3 sphereOrigin;

		[EditorHelp("Radius", "The radius of the sphere.", "")]
		[EditorInfo(separator = true, titleLabel = "Radius")]
		[EditorLayout(autoInit = true, endCheckGroup = true)]
		public SchematicFloat sphereRadius;


		[EditorInfo(separator = true, titleLabel = "Origin", label = "The point in 2D space where the shape originates.\nIgnores the Z-axis.")]
		[EditorLayout("shapeType", ShapeCastType.Box2D, autoInit = true)]
		public SchematicVector3 boxOrigin;

		[EditorInfo(separator = true, titleLabel = "Size", label = "The size of the shape.\nIgnores the Z-axis.")]
		[EditorLayout(autoInit = true)]
		public SchematicVector3 boxSize;

		[EditorHelp("Angle", "The angle of the shape (in degrees).", "")]
		[EditorInfo(separator = true, titleLabel = "Angle")]
		[EditorLayout(autoInit = true, endCheckGroup = true)]
		public SchematicFloat boxAngle;


		[EditorInfo(separator = true, titleLabel = "Origin", label = "The point in 2D space where the shape originates.\nIgnores the Z-axis.")]
		[EditorLayout("shapeType", ShapeCastType.Circle2D, autoInit = true)]
		public SchematicVector3 circleOrigin;

		[EditorHelp("Radius", "The radius of the shape.", "")]
		[EditorInfo(separator = true, titleLabel = "Radius")]
		[EditorLayout(autoInit = true, endCheckGroup = true)]
		public SchematicFloat circleRadius;


		/// <summary>
		/// Execute also takes the All path when useFilter is set, even if this is false; the first
		/// hit that passes the filter, in the returned array's order, is then used.
		/// </summary>
		[EditorHelp("Cast All", "Use all game objects hit by the raycast.\nIf disabled, only the first game object hit by the raycast will be used.", "")]
		public bool all = false;

		/// <summary>
		/// Only read inside the CheckHit loops, so it has no effect on the single-cast path.
		/// </summary>
		[EditorHelp("Single Objects", "Game objects will only be used once, i.e. if they're found multiple times due to having multiple colliders, only the first appearance will be used.\nIf disabled, game objects can be found multiple times.", "")]
		[EditorLayout("all", true, endCheckGroup = true)]
		public bool singleObjects = true;

		[EditorInfo(separator = true, titleLabel = "Direction", label = "The direction into which to sweep the shape.")]
		public SchematicVector3 direction = new SchematicVector3(Vector3Direction.Forward);

		[EditorHelp("Maximum Distance", "The maximum distance of the cast.", "")]
		[EditorInfo(separator = true, titleLabel = "Maximum Distance")]
		public SchematicFloat maxDistance = new SchematicFloat(typeof(SchematicFloat_InfinityType));

		/// <summary>
		/// Stored as a float and cast to int in Execute; for example 5.0 becomes mask 5, which is
		/// layers 0 and 2.
		/// </summary>
		[EditorHelp("Layer Mask", "The layer mask used for the cast.", "")]
		[EditorInfo(separator = true, titleLabel = "Layer Mask")]
		public SchematicFloat layerMask = new SchematicFloat(typeof(SchematicFloat_LayerMaskType));

		/// <summary>
		/// Passed only to the Physics2D casts; the 3D casts take no depth range.
		/// </summary>
		[EditorHelp("Minimum Depth", "Only include objects with a Z coordinate (depth) greater than this value.", "")]
		[EditorInfo(separator = true, titleLabel = "Minimum Depth")]
		[EditorLayout(new string[] { "shapeType", "shapeType" }, new object[] { ShapeCastType.Box2D, ShapeCastType.Circle2D }, needed = Needed.One)]
		public SchematicFloat minDepth = new SchematicFloat(typeof(SchematicFloat_NegativeInfinityType));

		[EditorHelp("Maximum Depth", "Only include objects with a Z coordinate (depth) less than this value.", "")]
		[EditorInfo(separator = true, titleLabel = "Maximum Depth")]
		[EditorLayout(endCheckGroup = true)]
		public SchematicFloat maxDepth = new SchematicFloat(typeof(SchematicFloat_InfinityType));


		[EditorHelp("Use Filter", "Filter the game objects that where found.\nYou can filter them by name, tag and attached components, and you can optionally exclude defined game objects.", "")]
		[EditorInfo("Filter Game Objects", "You can optionally filter the found game objects and exclude defined game objects.", "")]
		public bool useFilter = false;

		/// <summary>
		/// Checked only in CheckHit and CheckHit2D, which is why enabling the filter forces the All
		/// cast variants.
		/// </summary>
		[EditorInfo(endFoldout = true, endFolds = 2)]
		[EditorLayout("useFilter", true, endCheckGroup = true, autoInit = true)]
		public GameObjectFilter filter;


		[EditorHelp("Use Hit Object", "Select what the hit game object will be used for:\n- None: Nothing.\n- Selected Data: The hit game object will be used to change selected data.\n- Selected Object: The hit game object will be the new selected object.", "")]
		[EditorInfo("Hit Game Object", "Define if the hit game object is used to change the object selection or local/global data.", "")]
		public UsedObjectChange useObjectChange = UsedObjectChange.None;

		[EditorLayout("useObjectChange", UsedObjectChange.SelectedData, endCheckGroup = true, autoInit = true)]
		public SchematicSelectedDataChange dataChange;


		/// <summary>
		/// Applied in Use before pathToChild, so the child path is resolved from the root when both
		/// are set.
		/// </summary>
		[EditorHelp("Use Root", "The hit game object's root will be used.\nIf 'Path to Child' is used, the child will be searched from the root.", "")]
		[EditorLayout("useObjectChange", UsedObjectChange.None, elseCheckGroup = true)]
		public bool useRoot = false;

		/// <summary>
		/// An empty string means the hit object (or its root) itself responds.
		/// </summary>
		[EditorHelp("Path to Child", "A child object of the hit game object is used.", "")]
		[EditorInfo(expandWidth = true, endFoldout = true)]
		[EditorLayout(endCheckGroup = true)]
		public string pathToChild = "";


		[EditorHelp("Store On Hit Object", "Store the variables into object variables of the game object that was hit by the raycast.", "")]
		[EditorInfo("Store Into Variables", "Store the hit point (Vector3), distance to the hit point (float) or the normal of the hit surface (Vector3) into variables.\nWhen using 'Cast All', the variables will be added to variable lists.", "")]
		public bool storeOnHitObject = false;

		/// <summary>
		/// Used when 'all' is on and values are not stored on the hit object; each hit appends to
		/// lists in these handlers.
		/// </summary>
		[EditorInfo(label = "Variables will be added to variable lists when using 'Raycast All'.")]
		[EditorLayout(new string[] { "all", "storeOnHitObject" }, new object[] { true, false }, endCheckGroup = true, needed = Needed.All, autoInit = true)]
		public SchematicVariableOrigin allVariableOrigin;

		/// <summary>
		/// Used when 'all' is off and values are not stored on the hit object.
		/// </summary>
		[EditorLayout(new string[] { "all", "storeOnHitObject" }, new object[] { false, false }, endCheckGroup = true, needed = Needed.All, autoInit = true)]
		public SchematicVariableOriginSet variableOrigin = new SchematicVariableOriginSet();

		[EditorInfo(endFoldout = true)]
		public SchematicRaycastOutputVariables storeVariables = new SchematicRaycastOutputVariables();

		/// <summary>
		/// Reads the node's settings from saved data, then remaps the older key layout if it is
		/// present.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// The presence of the 'storeHitPoint' key marks variable settings stored flat in this
			// data object, so storeVariables reads from the same object.
			if (data.Contains<bool>("storeHitPoint"))
			{
				storeVariables.SetData(data);
			}

			// update
			if (data.Contains<int>("objectChange"))
			{
				// The 'objectChange' value is remapped: SelectedData becomes SelectedObject, and
				// any other non-None value becomes SelectedData with a new dataChange.
				data.Get<UsedObjectChange>("objectChange", ref useObjectChange);

				if (useObjectChange != UsedObjectChange.None)
				{
					if (useObjectChange == UsedObjectChange.SelectedData)
					{
						useObjectChange = UsedObjectChange.SelectedObject;
					}
					else
					{
						dataChange = new SchematicSelectedDataChange();
						// This must run before the next line overwrites useObjectChange; a
						// SelectedObject value maps to a Local origin, anything else to Global.
						dataChange.selectedData.origin = (useObjectChange == UsedObjectChange.SelectedObject) ? SelectedDataOrigin.Local : SelectedDataOrigin.Global;
						useObjectChange = UsedObjectChange.SelectedData;
						dataChange.selectedData.key.SetData(data.GetFile("objectKey"));
						data.Get<ListChangeType>("changeType", ref dataChange.changeType);
					}
				}
			}
		}

		/// <summary>
		/// Runs exactly one cast, uses the resulting hits, then finishes into next or nextFail.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			// Stays false unless a hit reaches Use, so it decides the exit branch.
			bool outputtedResult = false;

			// capsule cast
			if (shapeType == ShapeCastType.Capsule3D)
			{
				// The single-hit cast is used only when neither 'all' nor the filter needs the
				// full hit list.
				if (all || useFilter)
				{
					CheckHit(schematic, ref outputtedResult, Physics.CapsuleCastAll(capsulePoint1.GetValue(schematic), capsulePoint2.GetValue(schematic), capsuleRadius.GetValue(schematic), direction.GetValue(schematic), maxDistance.GetValue(schematic), (int)layerMask.GetValue(schematic)));
				}
				else
				{
					RaycastHit hit;						
		
					if (Physics.CapsuleCast(capsulePoint1.GetValue(schematic), capsulePoint2.GetValue(schematic), capsuleRadius.GetValue(schematic), direction.GetValue(schematic), out hit, maxDistance.GetValue(schematic), (int)layerMask.GetValue(schematic)))
					{
						// Use sees found as false here, so a selected-data change is told this is
						// the first hit.
						Use(new RaycastOutput(hit), schematic, ref outputtedResult);
						// Set after Use, not before, so the first-hit signal above stays true.
						outputtedResult = true;
					}
				}
			}
			// sphere cast
			else if (ShapeCastType.Sphere3D == shapeType)
			{
				if (all || useFilter)
				{
					CheckHit(schematic, ref outputtedResult, Physics.SphereCastAll(sphereOrigin.GetValue(schematic), sphereRadius.GetValue(schematic), direction.GetValue(schematic), maxDistance.GetValue(schematic), (int)layerMask.GetValue(schematic)));
				}
				else
				{
					RaycastHit hit;
			
					if (Physics.SphereCast(sphereOrigin.GetValue(schematic), sphereRadius.GetValue(schematic), direction.GetValue(schematic), out hit, maxDistance.GetValue(schematic), (int)layerMask.GetValue(schematic)))
					{
						Use(new RaycastOutput(hit), schematic, ref outputtedResult);
						outputtedResult = true;
					}
				}
			}
			// box cast
			else if (ShapeCastType.Box2D == shapeType)
			{
				if (all || useFilter)
				{
					// The min and max depth restrict 2D hits by Z coordinate; the Z of origin,
					// size and direction is ignored by the 2D API.
					CheckHit2D(schematic, ref outputtedResult, Physics2D.BoxCastAll(boxOrigin.GetValue(schematic), boxSize.GetValue(schematic), boxAngle.GetValue(schematic), direction.GetValue(schematic), maxDistance.GetValue(schematic), (int)layerMask.GetValue(schematic), minDepth.GetValue(schematic), maxDepth.GetValue(schematic)));
				}
				else
				{
					// Physics2D returns a struct rather than a bool, so a hit is detected by a
					// non-null collider below.
					RaycastHit2D hit = Physics2D.BoxCast(boxOrigin.GetValue(schematic), boxSize.GetValue(schematic), boxAngle.GetValue(schematic), direction.GetValue(schematic), maxDistance.GetValue(schematic), (int)layerMask.GetValue(schematic), minDepth.GetValue(schematic), maxDepth.GetValue(schematic));
		
					// if something was hit
					if (hit.collider != null)
					{
						Use(new RaycastOutput(hit), schematic, ref outputtedResult);
						outputtedResult = true;
					}
				}
			}
			// circle cast
			else if (ShapeCastType.Circle2D == shapeType)
			{
				if (all || useFilter)
				{
					CheckHit2D(schematic, ref outputtedResult, Physics2D.CircleCastAll(circleOrigin.GetValue(schematic), circleRadius.GetValue(schematic), direction.GetValue(schematic), maxDistance.GetValue(schematic), (int)layerMask.GetValue(schematic), minDepth.GetValue(schematic), maxDepth.GetValue(schematic)));
				}
				else
				{
					RaycastHit2D hit = Physics2D.CircleCast(circleOrigin.GetValue(schematic), circleRadius.GetValue(schematic), direction.GetValue(schematic), maxDistance.GetValue(schematic), (int)layerMask.GetValue(schematic), minDepth.GetValue(schematic), maxDepth.GetValue(schematic));
		
					// if something was hit
					if (hit.collider != null)
					{
						Use(new RaycastOutput(hit), schematic, ref outputtedResult);
						outputtedResult = true;
					}
				}
			}

			// finish into next
			if (outputtedResult)
			{
				schematic.NodeFinished(next);
			}
			// finish into failNext
			else
			{
				schematic.NodeFinished(nextFail);
			}
		}

		// find all hits
		private void CheckHit(Schematic schematic, ref bool found, RaycastHit[] hit)
		{
			// Walks the hits in array order, skipping repeated objects if singleObjects is set and
			// rejected objects if the filter is on; stops after the first accepted hit unless
			// 'all' is set.
			if (hit != null)
			{
				// Pooled list that records accepted objects for the duplicate check; it is handed
				// back to the pool after the loop, including after a break.
				List<GameObject> objects = Maki.Pooling.GameObjectLists.Get();

				for (int i = 0; i < hit.Length; ++i)
				{
					// if the game object was not added twice, or if it is allowed to be found twice
					if (!singleObjects || !objects.Contains(hit[i].transform.gameObject))
					{
						// if there is no filter, or if the filter checks out
						if (!useFilter || filter.Check(hit[i].transform.gameObject, schematic))
						{
							// Added even when singleObjects is off; then the list is simply never
							// consulted.
							objects.Add(hit[i].transform.gameObject);
							Use(new RaycastOutput(hit[i]), schematic, ref found);
							// Set after Use so only the first accepted hit passes true to
							// dataChange.Change; for three hits the flags are true, false, false.
							found = true;

							// stop loop if not 'cast all'
							if (!all)
							{
								break;
							}
						}
					}
				}

				Maki.Pooling.GameObjectLists.Add(objects);
			}
		}

		// find all 2d hits
		private void CheckHit2D(Schematic schematic, ref bool found, RaycastHit2D[] hit)
		{
			// Same selection logic as CheckHit, for RaycastHit2D arrays returned by the 2D casts.
			if (hit != null)
			{
				List<GameObject> objects = Maki.Pooling.GameObjectLists.Get();

				for (int i = 0; i < hit.Length; ++i)
				{
					// if the game object was not added twice, or if it is allowed to be found twice
					if (!singleObjects || !objects.Contains(hit[i].transform.gameObject))
					{
						// if there is no filter, or if the filter checks out
						if (!useFilter || filter.Check(hit[i].transform.gameObject, schematic))
						{
							objects.Add(hit[i].transform.gameObject);
							Use(new RaycastOutput(hit[i]), schematic, ref found);
							found = true;

							// stop loop if not 'cast all'
							if (!all)
							{
								break;
							}
						}
					}
				}

				Maki.Pooling.GameObjectLists.Add(objects);
			}
		}

		// use hit
		private void Use(RaycastOutput hit, Schematic schematic, ref bool found)
		{
			// Resolves the responding object, updates selection or selected data, then stores hit
			// values.
			GameObject respondingObj = useRoot ? hit.transform.root.gameObject : hit.transform.gameObject;

			if (pathToChild != "")
			{
				respondingObj = TransformHelper.GetChildObject(pathToChild, respondingObj);
			}

			//  change data for game object
			if (UsedObjectChange.SelectedData == useObjectChange)
			{
				// !found is true only for the first hit of this execution; with 'all' and three
				// hits, Change receives true, false, false.
				dataChange.Change(respondingObj, schematic, !found);
			}
			// change selected game object
			else if (UsedObjectChange.SelectedObject == useObjectChange)
			{
				// With several hits under 'all', each assignment replaces the previous one, so the
				// last accepted hit ends up selected.
				Maki.Game.Interactions.Selected = respondingObj.GetComponent<SelectableObject>();
			}

			// store variables into var handlers
			if (storeVariables.StoreAny)
			{
				if (storeOnHitObject)
				{
					// Searches the object and its children; if none has the component, nothing is
					// stored for this hit.
					var objVariables = respondingObj.GetComponentInChildren<ObjectVariablesComponent>();

					if (objVariables != null)
					{
						storeVariables.StoreInVariableHandler(hit, objVariables.Handler, schematic);
					}
				}
				// store into lists
				else if (all)
				{
					// Handlers are fetched for every hit and returned to the pool right after
					// storing, so each hit appends its values to the same lists.
					var handlers = allVariableOrigin.GetHandlers(schematic);

					storeVariables.StoreInVariableLists(hit, handlers, schematic);

					Maki.Pooling.VariableHandlerLists.Add(handlers);
				}
				// store into defined variable handlers
				else
				{
					storeVariables.StoreInVariableHandlers(variableOrigin, hit, schematic);
				}
			}
		}

		/// <summary>
		/// The chosen shape name is shown as the node's detail text.
		/// </summary>
		public override string GetNodeDetails()
		{
			return shapeType.ToString();
		}

		/// <summary>
		/// Shares the editor color used by game object nodes.
		/// </summary>
		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
