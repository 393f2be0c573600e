/*
 * Schematic nodes that act on Unity's legacy Animation component for the objects a
 * SchematicObjectSelection resolves in the running schematic. Most nodes work the same way in
 * Execute: they fetch the object list, change the Animation component or one named AnimationState
 * on each non-null object that has one, hand the list to Maki.Pooling.GameObjectLists, and call
 * NodeFinished. The play node keeps state across calls instead. It holds the list and an index
 * between Execute and Continue, can space objects out with a delay, and records the longest clip
 * length so it can wait for it or store it. The check node sends control to next or nextFail
 * depending on whether anything is playing. Every SetData applies base data first and then reads
 * an "animate" entry into usedObject.
 */
using UnityEngine;
using System.Collections.Generic;
using Makinom.Schematics;
using Makinom;
namespace Makinom.Schematics.Nodes
{
	/// <summary>
	/// Plays the configured legacy animation on each selected object in turn, one object per
	/// Continue call. Control reaches the next node once, either right after the first object or
	/// after the last object plus any optional wait.
	/// </summary>
	[EditorHelp("Play Legacy Animation", "Plays or stops a legacy animation on a game object.")]
	[NodeInfo("Animation + Audio/Legacy Animation")]
	public class PlayLegacyAnimationNode : BaseSchematicNode
	{
		/// <summary>
		/// The objects are resolved again on every Execute, so the selection can change between
		/// runs of the schematic.
		/// </summary>
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		/// <summary>
		/// This value is read once per Execute into tmpTimeBetween. Only a positive result spaces
		/// objects out; with zero or less, every object is handled within the same call chain.
		/// </summary>
		[EditorHelp("Time Between (s)", "The time in seconds between animating two objects.\nOnly used if greater than 0 and more than one object will be animated.")]
		public SchematicFloat timeBetweenValue = new SchematicFloat();
		/// <summary>
		/// When false, Execute calls NodeFinished(next) right after the first object is handled.
		/// The final branch of Continue then skips NodeFinished, so the node never finishes twice.
		/// </summary>
		[EditorHelp("Wait Between", "Wait for all objects to start animating before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;
		/// <summary>
		/// This has effect only when waitBetween is true and the longest clip length found is above
		/// zero; otherwise the node finishes without a delay.
		/// </summary>
		[EditorHelp("Wait", "Wait until the animation has finished before the next node is executed.")]
		[EditorInfo(separator=true, titleLabel="Animation")]
		[EditorLayout("waitBetween", true, endCheckGroup=true, setDefault=true, defaultValue=false)]
		public bool wait = false;
		/// <summary>
		/// This scales the longest clip length. For example, clips of 2 s and 4 s with 0.5 give
		/// StartTime(4 * 0.5 = 2, next).
		/// </summary>
		[EditorHelp("Normalized Time (0-1)", "Define for which amount of the animation's play time to wait.\nThe value is defined between 0 and 1, 0 being no wait time and 1 being full wait time.\nE.g. 0.5 will wait for half of the animation's duration.")]
		[EditorLayout("wait", true, endCheckGroup=true)]
		[EditorLimit(0, 1)]
		public float waitNormalizedTime = 1f;
		/// <summary>
		/// Store is skipped when playType is Stop, so stopping an animation never overwrites a
		/// stored duration.
		/// </summary>
		[EditorInfo(separator=true)]
		[EditorLayout("legacy.playType", LegacyAnimationPlayMode.Stop, elseCheckGroup=true, endCheckGroup=true)]
		public StoreAnimationDuration storeDuration = new StoreAnimationDuration();
		/// <summary>
		/// Init is called only when a layer or speed is to be set. Play's returned info supplies
		/// the length used for waiting and storing.
		/// </summary>
		public SchematicLegacyAnimation legacy = new SchematicLegacyAnimation();
		
		/// <summary>
		/// This holds the pooled list from Execute until the last object is handled, then becomes
		/// null again. A non-null value means a run is still pending.
		/// </summary>
		private List<GameObject> list;
		/// <summary>
		/// This is the position in list of the next object Continue will handle. It is reset to 0
		/// both at the start and at the end of a run.
		/// </summary>
		private int index = 0;
		/// <summary>
		/// This is the longest clip length seen in the current run. It is reset in Execute and only
		/// ever increases while the run goes on.
		/// </summary>
		private float tmpTime = 0;
		/// <summary>
		/// This is the delay between objects, fixed when Execute starts, so later changes to the
		/// source value do not affect a run already in progress.
		/// </summary>
		private float tmpTimeBetween = 0;
		
		public PlayLegacyAnimationNode() {}
		
		/// <summary>
		/// A plain float saved under "timeBetween" is turned into a SchematicFloat holding that
		/// number. Nested "animate" data configures the object selection.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<float>("timeBetween"))
			{
				float num = 0;
				data.Get("timeBetween", ref num);
				timeBetweenValue = new SchematicFloat(num);
			}
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		/// <summary>
		/// Execute starts a run. It clears the timing, releases any list left from an unfinished
		/// earlier run, and handles the first object at once.
		/// </summary>
		public override void Execute (Schematic schematic)
		{
			tmpTime = 0;
			// If an earlier run is still pending, its list goes back to the pool before it is
			// replaced, so that list does not stay held by this node.
			if (list != null)
			{
				Maki.Pooling.GameObjectLists.Add(list);
			}
			list = usedObject.GetObjects(schematic);
			index = 0;
			// With no objects, the list is released at once and the flow moves on. Nothing is
			// played, waited for or stored.
			if (list.Count > 0)
			{
				tmpTimeBetween = timeBetweenValue.GetValue(schematic);
				// The first object is handled in this call, even when a delay between objects is
				// configured.
				Continue(schematic);
				// This lets the schematic continue while the remaining objects are still being
				// handled by later Continue calls.
				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				schematic.NodeFinished(next);
			}
		}
		
		/// <summary>
		/// Continue handles list[index], then either moves to the next object or closes the run.
		/// With no delay it calls itself again, so the number of nested calls grows with the number
		/// of objects.
		/// </summary>
		public override void Continue(Makinom.Schematics.Schematic schematic)
		{
			// Destroyed or missing entries are skipped, but they still advance the index, so the
			// run always reaches its end.
			if (list[index] != null)
			{
				// The component is searched for in the children as well. The other nodes here only
				// check the object itself with GetComponent.
				Animation anim = ComponentHelper.GetInChildren<Animation>(list[index]);
				if (anim != null)
				{
					if (legacy.setLayer || legacy.setSpeed)
					{
						legacy.Init(schematic, anim);
					}
					
					var info = legacy.Play(schematic, anim);
					// Only the maximum length is kept. For example, clip lengths of 1.5, 3 and 2
					// leave tmpTime at 3.
					if (info.length > tmpTime)
					{
						tmpTime = info.length;
					}
				}
			}
			index++;
			if (index < list.Count)
			{
				// With 3 objects and a delay of 0.2, the second object is handled through
				// StartContinue after 0.2 s. The third object follows the same way from there.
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
				// Stop plays nothing new, so no duration is stored for it.
				if (!LegacyAnimationPlayMode.Stop.Equals(legacy.playType))
				{
					storeDuration.Store(schematic, tmpTime);
				}
				// The list is released and index is cleared before control moves on, so a later
				// Execute starts from a clean state.
				Maki.Pooling.GameObjectLists.Add(list);
				list = null;
				index = 0;
				// When waitBetween is false, Execute has already called NodeFinished, so nothing
				// more is done here.
				if (waitBetween)
				{
					if (wait && tmpTime > 0)
					{
						schematic.StartTime(tmpTime * waitNormalizedTime, next);
					}
					else
					{
						schematic.NodeFinished(next);
					}
				}
			}
		}
		
		public override string GetNodeDetails()
		{
			// This builds the editor summary: the object selection, the animation settings, and a
			// marker when the node waits.
			return usedObject.ToString()+": "+legacy.ToString()+(wait?" (wait)":"");
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
	
	
	/// <summary>
	/// Rewinds all animations, or one named animation, on every selected object that has an
	/// Animation component on itself. The flow then always moves to next.
	/// </summary>
	[EditorHelp("Rewind Animation", "Rewinds an animation clip or all animations of a game object.")]
	[NodeInfo("Animation + Audio/Legacy Animation")]
	public class LegacyRewindAnimationNode : BaseSchematicNode
	{
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("All", "Rewind all animations of the game object.")]
		public bool all = false;
		[EditorHelp("Animation Name", "Define the name of the animation clip that will be changed.")]
		[EditorLayout("all",false,endCheckGroup=true)]
		public SchematicString name = new SchematicString();
		
		public LegacyRewindAnimationNode() {}
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute (Schematic schematic)
		{
			// The name is evaluated only when a single clip is to be rewound. With all set it
			// stays empty and is never used.
			string tmpName = all?"":name.GetValue(schematic);
			List<GameObject> list = usedObject.GetObjects(schematic);
			for (int i=0; i<list.Count; i++)
			{
				if (list[i] != null)
				{
					UnityEngine.Animation anim = list[i].GetComponent<Animation>();
					if (anim != null)
					{
						if (all)
						{
							anim.Rewind();
						}
						else
						{
							anim.Rewind(tmpName);
						}
					}
				}
			}
			// The list is released even when it was empty or nothing was rewound.
			Maki.Pooling.GameObjectLists.Add(list);
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString()+": "+(all?"All":name.ToString());
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
	
	
	
	/// <summary>
	/// Check node that takes the Success path if at least one selected object is playing the named
	/// clip. With any set, it succeeds if the object is playing any clip at all.
	/// </summary>
	[EditorHelp("Is Animation Playing", "Checks if a defined animation clip is playing.\nIf the animation clip is playing, 'Success' will be executed, otherwise 'Failed'.")]
	[NodeInfo("Animation + Audio/Legacy Animation", "Check/Animation + Audio")]
	public class LegacyIsAnimationPlayingNode : BaseSchematicCheckNode
	{
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Any", "Checks if any animation is playing.")]
		public bool any = false;
		[EditorHelp("Animation Name", "Define the name of the animation clip that will be changed.")]
		[EditorLayout("any", false, endCheckGroup=true)]
		public SchematicString name = new SchematicString();
		
		public LegacyIsAnimationPlayingNode() {}
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute (Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			// The list goes back to the pool on both branches before control moves to the chosen
			// output.
			if (Check(list, any?"":name.GetValue(schematic)))
			{
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(nextFail);
			}
		}
		
		/// <summary>
		/// Check stops at the first object that is playing. It returns false for an empty list, or
		/// when every entry is null or has no Animation component.
		/// </summary>
		private bool Check(List<GameObject> list, string tmpName)
		{
			for (int i=0; i<list.Count; i++)
			{
				if (list[i] != null)
				{
					UnityEngine.Animation anim = list[i].GetComponent<Animation>();
					if (anim != null)
					{
						// With any set, the component's isPlaying flag is used and tmpName is
						// ignored; otherwise IsPlaying is asked about that one clip.
						if (any)
						{
							if (anim.isPlaying)
							{
								return true;
							}
						}
						else
						{
							if (anim.IsPlaying(tmpName))
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString()+": "+(any?"Any":name.ToString());
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
	
	
	/// <summary>
	/// Sets the chosen culling type on the Animation component of every selected object that has
	/// one.
	/// </summary>
	[EditorHelp("Animation Culling Type", "Changes the culling type of the animation component.")]
	[NodeInfo("Animation + Audio/Legacy Animation")]
	public class LegacyAnimationCullingTypeNode : BaseSchematicNode
	{
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Culling Type", "Select the culling type that will be used.")]
		public AnimationCullingType cullingType = AnimationCullingType.AlwaysAnimate;
		
		public LegacyAnimationCullingTypeNode() {}
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute (Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			for (int i=0; i<list.Count; i++)
			{
				if (list[i] != null)
				{
					UnityEngine.Animation anim = list[i].GetComponent<Animation>();
					if (anim != null)
					{
						anim.cullingType = cullingType;
					}
				}
			}
			Maki.Pooling.GameObjectLists.Add(list);
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString()+": "+cullingType.ToString();
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
	
	
	/// <summary>
	/// Sets the layer of one named clip on each selected object. An empty name skips everything,
	/// including fetching the objects, but the flow still moves to next.
	/// </summary>
	[EditorHelp("Animation Layer", "Changes the layer of an animation clip.")]
	[NodeInfo("Animation + Audio/Legacy Animation")]
	public class LegacyAnimationLayerNode : BaseSchematicNode
	{
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Animation Name", "Define the name of the animation clip that will be changed.")]
		public SchematicString name = new SchematicString();
		[EditorHelp("Animation Layer", "Define the animation layer that will be used.\nThe value will be converted to an integer value.")]
		[EditorInfo(separator=true)]
		public SchematicFloat layer = new SchematicFloat();
		
		public LegacyAnimationLayerNode() {}
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute (Schematic schematic)
		{
			string tmpName = name.GetValue(schematic);
			if (tmpName != "")
			{
				// The float is cast to int, which cuts off the fraction toward zero. For example,
				// 2.7 becomes layer 2 and -1.5 becomes -1.
				int tmpValue = (int)layer.GetValue(schematic);
				List<GameObject> list = usedObject.GetObjects(schematic);
				for (int i=0; i<list.Count; i++)
				{
					if (list[i] != null)
					{
						UnityEngine.Animation anim = list[i].GetComponent<Animation>();
						if (anim != null)
						{
							// The indexer gives null when the component has no state with that
							// name. Such objects are left unchanged.
							if (anim[tmpName] != null)
							{
								anim[tmpName].layer = tmpValue;
							}
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(list);
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString()+": "+name.ToString()+" "+layer.ToString();
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
	
	
	/// <summary>
	/// Sets either the speed or the normalized speed of one named clip. Objects without that clip,
	/// or without an Animation component, are skipped.
	/// </summary>
	[EditorHelp("Animation Speed", "Changes the speed of an animation clip.")]
	[NodeInfo("Animation + Audio/Legacy Animation")]
	public class LegacyAnimationSpeedNode : BaseSchematicNode
	{
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Animation Name", "Define the name of the animation clip that will be changed.")]
		public SchematicString name = new SchematicString();
		[EditorHelp("Set Normalized Speed", "Set the normalized speed instead of the speed.")]
		public bool normalized = false;
		[EditorHelp("Animation Speed", "Define the speed that will be used.")]
		[EditorInfo(separator=true)]
		public SchematicFloat speed = new SchematicFloat();
		
		public LegacyAnimationSpeedNode() {}
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute (Schematic schematic)
		{
			string tmpName = name.GetValue(schematic);
			// An empty name ends the node with no change; the object list is not requested at all.
			if (tmpName != "")
			{
				float tmpValue = speed.GetValue(schematic);
				List<GameObject> list = usedObject.GetObjects(schematic);
				for (int i=0; i<list.Count; i++)
				{
					if (list[i] != null)
					{
						UnityEngine.Animation anim = list[i].GetComponent<Animation>();
						if (anim != null)
						{
							if (anim[tmpName] != null)
							{
								if (normalized)
								{
									anim[tmpName].normalizedSpeed = tmpValue;
								}
								else
								{
									anim[tmpName].speed = tmpValue;
								}
							}
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(list);
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString()+": "+name.ToString()+" "+speed.ToString()+(normalized?" (normalized)":"");
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
	
	
	/// <summary>
	/// Sets the play position of one named clip, either in seconds or as a normalized value, on
	/// every selected object that has that clip.
	/// </summary>
	[EditorHelp("Animation Time", "Changes the time of an animation clip.")]
	[NodeInfo("Animation + Audio/Legacy Animation")]
	public class LegacyAnimationTimeNode : BaseSchematicNode
	{
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Animation Name", "Define the name of the animation clip that will be changed.")]
		public SchematicString name = new SchematicString();
		[EditorHelp("Set Normalized Time", "Set the normalized time instead of the time.\nThe normalized time is a value between 0 and 1, where 0 is the start and 1 is the end of the animation.")]
		public bool normalized = false;
		[EditorHelp("Animation Time", "Define the time that will be used.\n0 is the start of the animation.")]
		[EditorInfo(separator=true)]
		public SchematicFloat time = new SchematicFloat();
		
		public LegacyAnimationTimeNode() {}
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute (Schematic schematic)
		{
			string tmpName = name.GetValue(schematic);
			// An empty name means no objects are fetched and nothing changes, but the flow still
			// continues.
			if (tmpName != "")
			{
				float tmpValue = time.GetValue(schematic);
				List<GameObject> list = usedObject.GetObjects(schematic);
				for (int i=0; i<list.Count; i++)
				{
					if (list[i] != null)
					{
						UnityEngine.Animation anim = list[i].GetComponent<Animation>();
						if (anim != null)
						{
							if (anim[tmpName] != null)
							{
								if (normalized)
								{
									anim[tmpName].normalizedTime = tmpValue;
								}
								else
								{
									anim[tmpName].time = tmpValue;
								}
							}
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(list);
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString()+": "+name.ToString()+" "+time.ToString()+(normalized?" (normalized)":"");
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
	
	
	/// <summary>
	/// Sets the blend weight of one named clip on every selected object. The value is passed on as
	/// it is, with no limiting to 0 to 1 here.
	/// </summary>
	[EditorHelp("Animation Weight", "Changes the weight of an animation clip.")]
	[NodeInfo("Animation + Audio/Legacy Animation")]
	public class LegacyAnimationWeightNode : BaseSchematicNode
	{
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Animation Name", "Define the name of the animation clip that will be changed.")]
		public SchematicString name = new SchematicString();
		[EditorHelp("Animation Weight", "Define the weight that will be used (between 0 and 1).")]
		[EditorInfo(separator=true)]
		public SchematicFloat weight = new SchematicFloat();
		
		public LegacyAnimationWeightNode() {}
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute (Schematic schematic)
		{
			string tmpName = name.GetValue(schematic);
			if (tmpName != "")
			{
				// The weight is evaluated once, before the loop, so every object gets the same
				// value.
				float tmpValue = weight.GetValue(schematic);
				List<GameObject> list = usedObject.GetObjects(schematic);
				for (int i=0; i<list.Count; i++)
				{
					if (list[i] != null)
					{
						UnityEngine.Animation anim = list[i].GetComponent<Animation>();
						if (anim != null)
						{
							if (anim[tmpName] != null)
							{
								anim[tmpName].weight = tmpValue;
							}
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(list);
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString()+": "+name.ToString()+" "+weight.ToString();
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
	
	
	
	/// <summary>
	/// Sets the wrap mode either on the whole Animation component or on one named clip. Unlike the
	/// layer, speed, time, weight and blend nodes, this one has no check for an empty name.
	/// </summary>
	[EditorHelp("Animation Wrap Mode", "Changes the wrap mode of an animation clip or animation component.")]
	[NodeInfo("Animation + Audio/Legacy Animation")]
	public class LegacyAnimationWrapModeNode : BaseSchematicNode
	{
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Set Component", "Set the wrap mode of the animation component instead of an animation clip.")]
		public bool setComponent = false;
		[EditorHelp("Animation Name", "Define the name of the animation clip that will be changed.")]
		[EditorLayout("setComponent", false, endCheckGroup=true)]
		public SchematicString name = new SchematicString();
		[EditorHelp("Wrap Mode", "Select the wrap mode that will be used.")]
		public WrapMode wrapMode = WrapMode.Once;
		
		public LegacyAnimationWrapModeNode() {}
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute (Schematic schematic)
		{
			// The name is evaluated only when a clip is targeted. When the component is set, it
			// stays empty and is not used.
			string tmpName = setComponent?"":name.GetValue(schematic);
			List<GameObject> list = usedObject.GetObjects(schematic);
			for (int i=0; i<list.Count; i++)
			{
				if (list[i] != null)
				{
					UnityEngine.Animation anim = list[i].GetComponent<Animation>();
					if (anim != null)
					{
						if (setComponent)
						{
							anim.wrapMode = wrapMode;
						}
						else
						{
							if (anim[tmpName] != null)
							{
								anim[tmpName].wrapMode = wrapMode;
							}
						}
					}
				}
			}
			Maki.Pooling.GameObjectLists.Add(list);
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			// The clip name is left out of the summary when the component itself is changed.
			return usedObject.ToString()+": "+(setComponent?"":name.ToString()+" ")+(wrapMode.ToString());
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
	
	/// <summary>
	/// Sets the blend mode of one named clip on every selected object that has an Animation
	/// component with that clip.
	/// </summary>
	[EditorHelp("Animation Blend Mode", "Changes the blend mode of an animation clip.")]
	[NodeInfo("Animation + Audio/Legacy Animation")]
	public class LegacyAnimationBlendModeNode : BaseSchematicNode
	{
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Animation Name", "Define the name of the animation clip that will be changed.")]
		public SchematicString name = new SchematicString();
		[EditorHelp("Blend Mode", "Select the blend mode that will be used.")]
		public AnimationBlendMode blendMode = AnimationBlendMode.Blend;
		
		public LegacyAnimationBlendModeNode() {}
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute (Schematic schematic)
		{
			string tmpName = name.GetValue(schematic);
			if (tmpName != "")
			{
				List<GameObject> list = usedObject.GetObjects(schematic);
				for (int i=0; i<list.Count; i++)
				{
					if (list[i] != null)
					{
						UnityEngine.Animation anim = list[i].GetComponent<Animation>();
						if (anim != null)
						{
							if (anim[tmpName] != null)
							{
								anim[tmpName].blendMode = blendMode;
							}
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(list);
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString()+": "+name.ToString()+" "+blendMode.ToString();
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
	
	
	/// <summary>
	/// Limits one named clip so it animates a child transform of each selected object. The child is
	/// found from the object by the given path.
	/// </summary>
	[EditorHelp("Add Mixing Transform", "Adds a transform that should be animated to an animation clip.")]
	[NodeInfo("Animation + Audio/Legacy Animation")]
	public class LegacyAddMixingTransformNode : BaseSchematicNode
	{
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Animation Name", "Define the name of the animation clip that will be changed.")]
		public SchematicString name = new SchematicString();
		[EditorHelp("Child Object", "Define the child object of the animated object that will be used.\nDefine the child as Path/To/Child, use / to separate game objects in the hierarchy.")]
		public SchematicString childObject = new SchematicString();
		[EditorHelp("Recursive", "All children of the object will also be animated.\nIf disabled, only the object itself will be animated.")]
		public bool recursive = true;
		
		public LegacyAddMixingTransformNode() {}
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute (Schematic schematic)
		{
			string tmpName = name.GetValue(schematic);
			if (tmpName != "")
			{
				// The child path is evaluated once and then resolved separately below each
				// selected object's own transform.
				string child = childObject.GetValue(schematic);
				List<GameObject> list = usedObject.GetObjects(schematic);
				for (int i=0; i<list.Count; i++)
				{
					if (list[i] != null)
					{
						UnityEngine.Animation anim = list[i].GetComponent<Animation>();
						if (anim != null)
						{
							if (anim[tmpName] != null)
							{
								// With recursive set, the children of the found transform are
								// included too; otherwise only that transform is added.
								anim[tmpName].AddMixingTransform(TransformHelper.GetChild(child, list[i].transform), recursive);
							}
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(list);
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString()+": "+name.ToString()+" "+childObject.ToString()+(recursive?" (recursive)":"");
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
	
	
	/// <summary>
	/// Removes a child transform, found from each selected object by path, from the transforms one
	/// named clip animates.
	/// </summary>
	[EditorHelp("Remove Mixing Transform", "Removes a transform that shouldn't be animated from an animation clip.")]
	[NodeInfo("Animation + Audio/Legacy Animation")]
	public class LegacyRemoveMixingTransformNode : BaseSchematicNode
	{
		[EditorInfo(separator=true, titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Animation Name", "Define the name of the animation clip that will be changed.")]
		public SchematicString name = new SchematicString();
		[EditorHelp("Child Object", "Define the child object of the animated object that will be used.\nDefine the child as Path/To/Child, use / to separate game objects in the hierarchy.")]
		public SchematicString childObject = new SchematicString();
		
		public LegacyRemoveMixingTransformNode() {}
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}
		
		public override void Execute (Schematic schematic)
		{
			string tmpName = name.GetValue(schematic);
			// An empty clip name skips both the child lookup and the object list, and goes
			// straight to next.
			if (tmpName != "")
			{
				string child = childObject.GetValue(schematic);
				List<GameObject> list = usedObject.GetObjects(schematic);
				for (int i=0; i<list.Count; i++)
				{
					if (list[i] != null)
					{
						UnityEngine.Animation anim = list[i].GetComponent<Animation>();
						if (anim != null)
						{
							if (anim[tmpName] != null)
							{
								anim[tmpName].RemoveMixingTransform(TransformHelper.GetChild(child, list[i].transform));
							}
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(list);
			}
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString()+": "+name.ToString()+" "+childObject.ToString();
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
}
