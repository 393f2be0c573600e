/*
 * Schematic nodes that drive Unity Animator components on game objects: they write or read body,
 * root, IK and look-at vectors, rebind, update manually, set match targets, collect bone
 * transforms as selected data and copy animator parameters into variables. Every node follows the
 * same flow. SetData loads the base fields and, if present, a nested "animate" object into
 * usedObject. Execute resolves the selected objects, skips null entries and objects without an
 * Animator on themselves, acts on the rest and passes pooled lists back to Maki.Pooling. It then
 * calls schematic.NodeFinished(next), so the schematic continues even when nothing changed.
 */
using System.Collections.Generic;
using Makinom.Schematics;
using UnityEngine;
using Makinom.Behaviours;

namespace Makinom.Schematics.Nodes
{

	/// <summary>
	/// Writes one Vector3 into the Animator of every selected object. The value is resolved once
	/// per execution, so all objects receive the same vector, and the rotation types read it as
	/// Euler angles in degrees.
	/// </summary>
	[NodeInfo("Animation + Audio/Mecanim"), EditorHelp("Animator Set Vector3", "Changes the position or rotation of the body or root of the animator of a game object.")]
	public class MecanimAnimatorSetVector3Node : BaseSchematicNode
	{
		/// <summary>
		/// Picks exactly one branch in Execute; only IKPosition and IKRotation also read goal.
		/// </summary>
		[EditorHelp("Value Type", "Select which value will be changed.")]
		public MecanimVector3Type type = MecanimVector3Type.BodyPosition;

		/// <summary>
		/// Shown in the editor only while type is IKPosition or IKRotation; for other types Execute
		/// and GetNodeDetails ignore it.
		/// </summary>
		[EditorHelp("Goal", "Select the goal that will be used.")]
		[EditorLayout(new string[] { "type", "type" }, new object[] { MecanimVector3Type.IKPosition, MecanimVector3Type.IKRotation }, needed=Needed.Needed, endCheckGroup=true)]
		public AvatarIKGoal goal = AvatarIKGoal.LeftFoot;

		[EditorInfo(titleLabel="Value", separator=true)]
		public SchematicVector3 value = new SchematicVector3();

		[EditorInfo(titleLabel="Object", separator=true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();



		public MecanimAnimatorSetVector3Node() {}

		/// <summary>
		/// When the stored data holds a nested "animate" object, it is loaded into usedObject after
		/// the base fields, so its settings are what the selection ends with.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			// Resolved before the loop, so the value source is evaluated once rather than once per
			// object.
			Vector3 v = value.GetValue(schematic);

			List<GameObject> objs = usedObject.GetObjects(schematic);
			for (int i = 0; i < objs.Count; i++)
			{
				if (objs[i] != null)
				{
					// Only an Animator on the object itself is used; children and parents are not
					// searched.
					Animator animator = objs[i].GetComponent<Animator>();
					if (animator != null)
					{
						// A type that matches none of these branches leaves the animator
						// unchanged.
						if (type == MecanimVector3Type.BodyPosition)
						{
							animator.bodyPosition = v;
						}
						else if (MecanimVector3Type.BodyRotation == type)
						{
							// Quaternion.Euler reads the vector as degrees, e.g. (0, 90, 0) turns
							// the body 90 degrees about the Y axis.
							animator.bodyRotation = Quaternion.Euler(v);
						}
						else if (MecanimVector3Type.RootPosition == type)
						{
							animator.rootPosition = v;
						}
						else if (MecanimVector3Type.RootRotation == type)
						{
							animator.rootRotation = Quaternion.Euler(v);
						}
						else if (MecanimVector3Type.IKPosition == type)
						{
							animator.SetIKPosition(goal, v);
						}
						else if (MecanimVector3Type.IKRotation == type)
						{
							animator.SetIKRotation(goal, Quaternion.Euler(v));
						}
						else if (MecanimVector3Type.LookAtPosition == type)
						{
							animator.SetLookAtPosition(v);
						}
					}
				}
			}
			// The list from GetObjects goes back to the pool once the loop is done and is not
			// touched after this line.
			Maki.Pooling.GameObjectLists.Add(objs);
			
			// Reached whether or not any object had an Animator, so the schematic always moves on.
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// The goal appears in the summary only for the IK types, since every other type ignores
		/// it.
		/// </summary>
		public override string GetNodeDetails()
		{
			if (MecanimVector3Type.IKPosition == type || MecanimVector3Type.IKRotation == type)
			{
				return usedObject.ToString() + ": " + goal.ToString() + " " + type.ToString() + " " + value.ToString();
			}
			else
			{
				return usedObject.ToString() + ": " + type.ToString() + " " + value.ToString();
			}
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
	/// Reads one Vector3 from an Animator and combines it into a Vector3 variable using
	/// vector3Operator, optionally normalizing the result.
	/// </summary>
	[NodeInfo("Animation + Audio/Mecanim"), EditorHelp("Animator Get Vector3", "Stores a Vector3 value of an animator into a Vector3 variable (e.g. the position of an IK goal).")]
	public class MecanimAnimatorGetVector3Node : BaseSchematicNode
	{
		[EditorHelp("Value Type", "Select which value will be changed.")]
		public MecanimGetVector3Type type = MecanimGetVector3Type.BodyPosition;

		[EditorHelp("Goal", "Select the goal that will be used.")]
		[EditorLayout(new string[] { "type", "type" }, new object[] { MecanimGetVector3Type.IKPosition, MecanimGetVector3Type.IKRotation }, needed=Needed.Needed, endCheckGroup=true)]
		public AvatarIKGoal goal = AvatarIKGoal.LeftFoot;

		[EditorInfo(titleLabel="Variable Settings", separator=true)]
		public SchematicVariableSet variable = new SchematicVariableSet();
		
		[EditorHelp("Operator", 
				"Defines how the variable will be changed:" + 
				"\n- Add: Adds the value to the current value of the variable." + 
				"\n- Sub: Subtracts the value from the current value of the variable." + 
				"\n- Set: Sets the current variable value to the value." + 
				"\n- Cross: The cross product of the current value (left hand side) and the defined value (right hand side)." + 
				"\n- Min: A new vector created of the smallest values of the current value and the defined value." + 
				"\n- Max: A new vector created of the largest values of the current value and the defined value." + 
				"\n- Scale: Multiplies each component of the current value by the same component of the defined value." + 
				"\n- Project: Projects the current value using the defined value as 'onNormal'." + 
				"\n- Reflect: Reflects the current value using the defined value as 'inNormal." + 
				"\nMore information on Vector3 operations can be found in the Unity documentation.")]
		[EditorInfo(separator=true)]
		public Vector3Operator vector3Operator = Vector3Operator.Set;
		
		/// <summary>
		/// Applied after the operator, e.g. Set with the value (3, 0, 4) stores (0.6, 0, 0.8) when
		/// enabled.
		/// </summary>
		[EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
		public bool vector3Normalize = false;

		[EditorInfo(titleLabel="Object", separator=true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		public MecanimAnimatorGetVector3Node() {}

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			string key = variable.key.GetValue(schematic);
			// If the variable target is the same object selection, each selected object stores its
			// own animator's value into its own variables. Otherwise one object's animator value
			// is written to every resolved variable handler.
			if (variable.IsSameObject(usedObject))
			{
				List<GameObject> objs = usedObject.GetObjects(schematic);
				for (int i = 0; i < objs.Count; i++)
				{
					if (objs[i] != null)
					{
						// Variables are found with GetComponentInChildren, while the Animator must
						// sit on the object itself; an object missing either is skipped.
						ObjectVariablesComponent varComp = objs[i].GetComponentInChildren<ObjectVariablesComponent>();
						if (varComp != null)
						{
							Animator animator = objs[i].GetComponent<Animator>();
							if (animator != null)
							{
								// GetValue is computed per object here, because each object has
								// its own animator.
								variable.ChangeVector3(schematic, varComp.Handler, key, GetValue(animator), vector3Operator, vector3Normalize);
							}
						}
					}
				}
				Maki.Pooling.GameObjectLists.Add(objs);
			}
			else
			{
				// Only a single object is read in this branch, even if the selection could yield
				// several.
				GameObject obj = usedObject.GetObject(schematic);
				if (obj != null)
				{
					Animator animator = obj.GetComponent<Animator>();
					if (animator != null)
					{
						// Read once and reused, so every handler receives the same vector.
						Vector3 value = GetValue(animator);
						List<VariableHandler> handlers = variable.GetHandlers(schematic);
						for (int i = 0; i < handlers.Count; i++)
						{
							variable.ChangeVector3(schematic, handlers[i], key, value, vector3Operator, vector3Normalize);
						}
						// The handler list is fetched and returned only inside the animator check.
						Maki.Pooling.VariableHandlerLists.Add(handlers);
					}
				}
			}
			
			schematic.NodeFinished(next);
		}
		
		/// <summary>
		/// Maps the selected type to an Animator property. Rotations are returned as eulerAngles in
		/// degrees, which Unity keeps in the 0 to 360 range, so a rotation of -90 degrees about Y
		/// reads back as (0, 270, 0).
		/// </summary>
		private Vector3 GetValue(Animator animator)
		{
			if (type == MecanimGetVector3Type.BodyPosition)
			{
				return animator.bodyPosition;
			}
			else if (MecanimGetVector3Type.BodyRotation == type)
			{
				return animator.bodyRotation.eulerAngles;
			}
			else if (MecanimGetVector3Type.RootPosition == type)
			{
				return animator.rootPosition;
			}
			else if (MecanimGetVector3Type.RootRotation == type)
			{
				return animator.rootRotation.eulerAngles;
			}
			else if (MecanimGetVector3Type.DeltaPosition == type)
			{
				return animator.deltaPosition;
			}
			else if (MecanimGetVector3Type.DeltaRotation == type)
			{
				return animator.deltaRotation.eulerAngles;
			}
			else if (MecanimGetVector3Type.PivotPosition == type)
			{
				return animator.pivotPosition;
			}
			else if (MecanimGetVector3Type.TargetPosition == type)
			{
				return animator.targetPosition;
			}
			else if (MecanimGetVector3Type.TargetRotation == type)
			{
				return animator.targetRotation.eulerAngles;
			}
			else if (MecanimGetVector3Type.IKPosition == type)
			{
				return animator.GetIKPosition(goal);
			}
			else if (MecanimGetVector3Type.IKRotation == type)
			{
				return animator.GetIKRotation(goal).eulerAngles;
			}
			// Fallback when no branch matches the type; the variable is then changed with a zero
			// vector.
			return Vector3.zero;
		}

		/// <summary>
		/// The summary includes the operator and, for the IK types only, the goal.
		/// </summary>
		public override string GetNodeDetails()
		{
			if (MecanimGetVector3Type.IKPosition == type || MecanimGetVector3Type.IKRotation == type)
			{
				return usedObject.ToString() + ": " + variable.ToString() + " " + vector3Operator + " " + goal.ToString() + " " + type.ToString();
			}
			else
			{
				return usedObject.ToString() + ": " + variable.ToString() + " " + vector3Operator + " " + type.ToString();
			}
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
	/// Calls Animator.Rebind on every selected object that has an Animator, then continues the
	/// schematic.
	/// </summary>
	[NodeInfo("Animation + Audio/Mecanim"), EditorHelp("Animator Rebind", "Rebinds all the animated properties and mesh data with the animator of a game object.")]
	public class MecanimAnimatorRebindNode : BaseSchematicNode
	{

		[EditorInfo(titleLabel="Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public MecanimAnimatorRebindNode() {}

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			List<GameObject> objs = usedObject.GetObjects(schematic);
			for (int i = 0; i < objs.Count; i++)
			{
				if (objs[i] != null)
				{
					Animator animator = objs[i].GetComponent<Animator>();
					if (animator != null)
					{
						animator.Rebind();
					}
				}
			}
			Maki.Pooling.GameObjectLists.Add(objs);
			
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString();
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
	/// Advances each selected Animator manually by a delta time that is resolved once per
	/// execution.
	/// </summary>
	[NodeInfo("Animation + Audio/Mecanim"), EditorHelp("Animator Update", "Evaluates the animator of a game object based on delta time.")]
	public class MecanimAnimatorUpdateNode : BaseSchematicNode
	{
		/// <summary>
		/// Constructed with the delta time value type as its initial source.
		/// </summary>
		[EditorHelp("Delta Time", "The value that will be used as delta time.")]
		public SchematicFloat delta = new SchematicFloat(typeof(SchematicFloat_DeltaTimeType));

		[EditorInfo(titleLabel="Object", separator=true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public MecanimAnimatorUpdateNode() {}

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			float d = delta.GetValue(schematic);
			List<GameObject> objs = usedObject.GetObjects(schematic);
			for (int i = 0; i < objs.Count; i++)
			{
				if (objs[i] != null)
				{
					Animator animator = objs[i].GetComponent<Animator>();
					if (animator != null)
					{
						// Animator.Update evaluates the animator advanced by d seconds; e.g. 0.5
						// moves it half a second forward, and 0 re-evaluates it without advancing
						// time.
						animator.Update(d);
					}
				}
			}
			Maki.Pooling.GameObjectLists.Add(objs);
			
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + delta.ToString();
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
	/// Sets the match target of each selected Animator to an avatar body part at a normalized time
	/// of the current state.
	/// </summary>
	[NodeInfo("Animation + Audio/Mecanim"), EditorHelp("Animator Target", "Sets the target of the animator of a game object.")]
	public class MecanimAnimatorTargetNode : BaseSchematicNode
	{
		[EditorHelp("Avatar Target", "Select the avatar target that will be used.")]
		public AvatarTarget target = AvatarTarget.Root;
		
		[EditorHelp("Target Normalized Time", "The normalized time of the target.")]
		[EditorInfo(separator=true)]
		public SchematicFloat time = new SchematicFloat();

		[EditorInfo(titleLabel="Object", separator=true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public MecanimAnimatorTargetNode() {}

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			float t = time.GetValue(schematic);
			List<GameObject> objs = usedObject.GetObjects(schematic);
			for (int i = 0; i < objs.Count; i++)
			{
				if (objs[i] != null)
				{
					Animator animator = objs[i].GetComponent<Animator>();
					if (animator != null)
					{
						// t is the normalized time of the current state, e.g. 0.5 means halfway
						// through it.
						animator.SetTarget(target, t);
					}
				}
			}
			Maki.Pooling.GameObjectLists.Add(objs);
			
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + target.ToString() + " " + time.ToString();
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
	/// Collects one humanoid bone's GameObject from each selected animator and hands the collection
	/// to dataChange. In clear mode it instead clears the selected data without reading any
	/// animator.
	/// </summary>
	[NodeInfo("Animation + Audio/Mecanim"), EditorHelp("Get Bone Transform", 
			"Uses a bone transform of an animator and uses it to change selected data." + 
			"\nSelected data can be used to store different data, e.g. a game object or a list of game objects.")]
	public class MecanimGetBoneTransformNode : BaseSchematicNode
	{
		/// <summary>
		/// Decides which selected data entry changes and how; its IsClear state decides whether
		/// bone and usedObject matter at all.
		/// </summary>
		public SchematicSelectedDataChange dataChange = new SchematicSelectedDataChange();
		
		[EditorHelp("Bone", "Select the bone that will be used.")]
		[EditorInfo(separator=true)]
		[EditorLayout("objectChange.changeType", ListChangeType.Clear, elseCheckGroup=true)]
		public HumanBodyBones bone = HumanBodyBones.Hips;
		
		[EditorInfo(titleLabel="Object", separator=true)]
		[EditorLayout(endCheckGroup=true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public MecanimGetBoneTransformNode() {}

		/// <summary>
		/// Change settings may come from the flat data when it holds a "globalObjects" bool, and
		/// from a nested "objectChange" object. When both exist, the nested one is applied second.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			if (data.Contains<bool>("globalObjects"))
			{
				dataChange.SetData(data);
			}
			if (data.Contains<DataObject>("objectChange"))
			{
				dataChange.SetData(data.GetFile("objectChange"));
			}
			
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			if (dataChange.IsClear)
			{
				// Clearing needs no objects, so null is passed and no animator is read.
				dataChange.Change(null, schematic, true);
			}
			else
			{
				// This pooled list gets only the bone objects that were found, so it can be
				// shorter than the selection; e.g. two selected objects, one without an Animator,
				// give one entry.
				List<GameObject> objs = Maki.Pooling.GameObjectLists.Get();
				
				List<GameObject> used = usedObject.GetObjects(schematic);
				for (int i = 0; i < used.Count; i++)
				{
					if (used[i] != null)
					{
						Animator animator = used[i].GetComponent<Animator>();
						if (animator != null)
						{
							// GetBoneTransform returns null for non-humanoid rigs or unmapped
							// bones, so such objects add nothing.
							Transform trans = animator.GetBoneTransform(bone);
							if (trans != null)
							{
								objs.Add(trans.gameObject);
							}
						}
					}
				}
				
				dataChange.Change(objs, schematic, true);
				
				// Both pooled lists go back only after Change has received objs.
				Maki.Pooling.GameObjectLists.Add(objs);
				Maki.Pooling.GameObjectLists.Add(used);
			}
			
			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			// In clear mode only the change settings are shown, because object and bone are unused
			// then.
			return dataChange.ToString() + (dataChange.IsClear ? "" : " " + usedObject.ToString() + " " + bone.ToString());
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
	/// Copies a named Animator parameter into a bool, int or float variable. Int and float values
	/// are combined with floatOperator, while bools are written without it.
	/// </summary>
	[NodeInfo("Animation + Audio/Mecanim"), EditorHelp("Store Parameter", 
			"Stores a parameter of an animator into a variable.")]
	public class MecanimStoreParameterNode : BaseSchematicNode
	{
		[EditorInfo(titleLabel="Variable Settings")]
		public SchematicVariableSet variable = new SchematicVariableSet();
		
		/// <summary>
		/// Shown only for the Int and Float types; Execute ignores it for Bool.
		/// </summary>
		[EditorHelp("Operator",  
				"Defines how the variable will be changed:" + 
				"\n- Add: Adds the value to the current value of the variable." + 
				"\n- Sub: Subtracts the value from the current value of the variable." + 
				"\n- Multiply: Multiplies the current value of the variable with the value." + 
				"\n- Divide: Divides the current value of the variable by the value." + 
				"\n- Modulo: Uses the modulo operator, current value of the variable % the value." + 
				"\n- Power Of: The current variable value to the power of the value." + 
				"\n- Log: The current variable value is used in a logarithmic calculation with the value as base." +
				"\n- Set: Sets the current variable value to the value.")]
		[EditorLayout(new string[] { "type", "type" }, new object[] { MecanimGetParameterType.Int, MecanimGetParameterType.Float }, needed=Needed.Needed, endCheckGroup=true)]
		[EditorInfo(separator=true)]
		public FloatOperator floatOperator = FloatOperator.Set;

		[EditorHelp("Parameter Name", "The name of the parameter.")]
		[EditorInfo(titleLabel="Parameter Settings", separator=true)]
		public SchematicString name = new SchematicString();

		[EditorHelp("Parameter Type", "Select the type of the value that will be used:" + 
				"\n- Bool: Sets a bool variable." + 
				"\n- Int: Sets an int variable." + 
				"\n- Float: Sets a float variable.")]
		public MecanimGetParameterType type = MecanimGetParameterType.Bool;
		
		[EditorInfo(titleLabel="Object", separator=true)]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		public MecanimStoreParameterNode() {}
		
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			
			if (data.Contains<DataObject>("animate"))
			{
				usedObject.SetData(data.GetFile("animate"));
			}
		}

		public override void Execute(Schematic schematic)
		{
			// The local shadows the field, hence this.name for the SchematicString. An empty name
			// skips all work, but the node still finishes.
			string name = this.name.GetValue(schematic);
			if (name != "")
			{
				string key = variable.key.GetValue(schematic);
				
				// Same split as the Vector3 get node: per-object variables read each object's own
				// animator, otherwise one animator feeds every handler.
				if (variable.IsSameObject(usedObject))
				{
					List<GameObject> objs = usedObject.GetObjects(schematic);
					for (int i = 0; i < objs.Count; i++)
					{
						if (objs[i] != null)
						{
							ObjectVariablesComponent varComp = objs[i].GetComponentInChildren<ObjectVariablesComponent>();
							if (varComp != null)
							{
								Animator animator = objs[i].GetComponent<Animator>();
								if (animator != null)
								{
									if (type == MecanimGetParameterType.Bool)
									{
										variable.ChangeBool(schematic, varComp.Handler, key, animator.GetBool(name));
									}
									else if (MecanimGetParameterType.Int == type)
									{
										// The integer parameter goes through the same
										// FloatOperator that the float branch uses.
										variable.ChangeInt(schematic, varComp.Handler, key, animator.GetInteger(name), floatOperator);
									}
									else if (MecanimGetParameterType.Float == type)
									{
										variable.ChangeFloat(schematic, varComp.Handler, key, animator.GetFloat(name), floatOperator);
									}
								}
							}
						}
					}
					Maki.Pooling.GameObjectLists.Add(objs);
				}
				else
				{
					GameObject obj = usedObject.GetObject(schematic);
					if (obj != null)
					{
						Animator animator = obj.GetComponent<Animator>();
						if (animator != null)
						{
							List<VariableHandler> handlers = variable.GetHandlers(schematic);
							for (int i = 0; i < handlers.Count; i++)
							{
								// Here the parameter is read inside the handler loop, once per
								// handler, always from the same animator.
								if (type == MecanimGetParameterType.Bool)
								{
									variable.ChangeBool(schematic, handlers[i], key, animator.GetBool(name));
								}
								else if (MecanimGetParameterType.Int == type)
								{
									variable.ChangeInt(schematic, handlers[i], key, animator.GetInteger(name), floatOperator);
								}
								else if (MecanimGetParameterType.Float == type)
								{
									variable.ChangeFloat(schematic, handlers[i], key, animator.GetFloat(name), floatOperator);
								}
							}
							Maki.Pooling.VariableHandlerLists.Add(handlers);
						}
					}
				}
			}
			
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Bool summaries leave out the operator, since the bool branch never uses it.
		/// </summary>
		public override string GetNodeDetails()
		{
			if (type == MecanimGetParameterType.Bool)
			{
				return usedObject.ToString() + ": " + variable.ToString() + " " + type.ToString() + " " + name.ToString();
			}
			else
			{
				return usedObject.ToString() + ": " + variable.ToString() + " " + floatOperator + " " + type.ToString() + " " + name.ToString();
			}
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
