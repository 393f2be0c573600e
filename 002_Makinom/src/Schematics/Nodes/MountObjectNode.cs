/*
 * Parents each selected game object under a target object, or detaches it from its parent,
 * handling one object per step with an optional delay between steps. Execute fetches the object
 * and target lists into fields and starts Continue. Continue handles the object at index, then
 * either calls itself directly or asks the schematic to call it again after the delay. These
 * fields make the node stateful across calls, and the lists are returned to the pool after the
 * last object is handled. waitBetween decides whether the next node starts when all objects are
 * done or right after the first step.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.Schematics.Nodes
{
	[EditorHelp("Mount Object", "Mounts or unmounts a game object to another game object.\n" +
		"This will set the parent of the game object's transform.", "")]
	[NodeInfo("Game Object/Game Object")]
	public class MountObjectNode : BaseSchematicNode 
	{
		[EditorHelp("Mount", "If enabled, the game object will be mounted to another game object.\n" +
			"If disabled, the game object will be unmounted from it's current parent object.")]
		public bool mount = false;

		[EditorInfo(separator = true, titleLabel = "Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Time Between (s)", "The time in seconds between mounting two objects.\n" +
			"Only used if greater than 0 and more than one object will be used.")]
		public SchematicFloat timeBetweenValue = new SchematicFloat();

		[EditorHelp("Wait Between", "Wait for all objects to mount before executing the next node.\n" +
			"If disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;

		[EditorInfo(separator = true, titleLabel = "Target Object")]
		[EditorLayout("mount", true, autoInit = true)]
		public SchematicObjectSelection targetObject;

		[EditorLayout("placeObject", true, endCheckGroup = true, endGroups = 2, autoInit = true)]
		public MountSettings mountSettings;
		
		/// <summary>
		/// Objects being mounted or unmounted; kept across Continue calls and pooled when the run
		/// ends.
		/// </summary>
		private List<GameObject> list;
		/// <summary>
		/// Target objects paired with list by index; null when unmounting.
		/// </summary>
		private List<GameObject> target;

		[EditorHelp("Place Object", "The game object will also be placed at the parent object when mounting it.\n" +
						"If disabled, the object will only be made a child object of the parent.")]
		public bool placeObject = true;
		/// <summary>
		/// Position in list of the object that Continue handles next.
		/// </summary>
		private int index = 0;
		/// <summary>
		/// Delay between steps, read once per Execute so it stays fixed for the whole run.
		/// </summary>
		private float tmpTimeBetween = 0;

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<float>("timeBetween"))
			{
				float tmpTime = 0;
				data.Get("timeBetween", ref tmpTime);
				timeBetweenValue = new SchematicFloat(tmpTime);
			}
			if (data.Contains<DataObject>("useObject"))
			{
				usedObject.SetData(data.GetFile("useObject"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			// Lists left over from an earlier run are returned to the pool before being replaced.
			if (list != null) { Maki.Pooling.GameObjectLists.Add(list); }
			list = usedObject.GetObjects(schematic);

			if (target != null) { Maki.Pooling.GameObjectLists.Add(target); }
			// target is only read inside the mount branch of Continue, so leaving it null when
			// unmounting is fine.
			target = (mount && targetObject != null) ? targetObject.GetObjects(schematic) : null;
			
			index = 0;
			if (list.Count > 0)
			{
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);

				Continue(schematic);

				// With waitBetween off, the next node starts right after the first step, while the
				// remaining steps run on the schematic's timer.
				if (!waitBetween) 
				{ 
					schematic.NodeFinished(next);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;

				Maki.Pooling.GameObjectLists.Add(target);
				target = null;

				schematic.NodeFinished(next);
			}
		}	

		public override void Continue(Schematic schematic)
		{
			if (list[index] != null)
			{
				if (mount)
				{
					if (target.Count > 0)
					{
						// Objects are paired with targets by index. With 3 objects and 1 target,
						// index 0 mounts to target 0, and indexes 1 and 2 go to the object
						// returned by TransformHelper.GetFirstObject.
						if (index < target.Count)
						{
							// placeObject hands positioning to mountSettings; otherwise only the
							// parent changes and the object keeps its place.
							if (placeObject)
							{
								mountSettings.MountTo(target[index].transform, list[index].transform);
							}
							else
							{
								list[index].transform.SetParent(target[index].transform);
							}
						}
						else
						{
							GameObject firstTarget = TransformHelper.GetFirstObject(target);
							if (firstTarget != null)
							{
								if (placeObject)
								{
									mountSettings.MountTo(firstTarget.transform, list[index].transform);
								}
								else
								{
									list[index].transform.SetParent(firstTarget.transform);
								}
							}
						}
					}
				}
				else
				{
					// A null parent moves the object to the scene root.
					list[index].transform.SetParent(null);
				}
			}

			index++;

			if (index < list.Count)
			{
				// With a delay, the schematic calls Continue again later. Without one, Continue
				// recurses, so all objects are handled within the current call.
				if (tmpTimeBetween > 0)
				{
					schematic.StartContinue(tmpTimeBetween, this);
				}
				else
				{
					Continue(schematic);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				Maki.Pooling.GameObjectLists.Add(target);
				target = null;
				
				index = 0;

				// With waitBetween on, the next node is started only here, after the last object.
				if (waitBetween) 
				{ 
					schematic.NodeFinished(next);
				}
			}
		}	

		public override string GetNodeDetails()
		{
			return (usedObject.ToString() + ": " + (mount ? "Mount on " + targetObject.ToString() : "Unmount"));
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
