/*
 * Moves a game object by an offset or to a position through whichever component the selected type
 * picks, and can cancel its movement. Each move call first runs CheckGameObject, which looks
 * components up once per distinct object and keeps them in private fields. In Auto only the first
 * component found is kept, in the order character controller, Rigidbody, Rigidbody2D,
 * NavMeshAgent, and the transform is the fallback. GetLocked and DoLock apply the axis locks to a
 * target or an offset before the caller passes it on. GetData and SetData store the three settings
 * under fixed keys.
 */
using UnityEngine;

namespace Makinom
{
	/// <summary>
	/// As a struct, the cached object and components belong to the value, so a copy has its own
	/// cache and lookups made through a copy do not fill the original's.
	/// </summary>
	public struct MoveComponentSettings : IBaseData
	{
		[EditorHelp("Move Component", "Select how the object will be moved:\n- Auto: Looks for a movement component in the order 'Character Controller' > 'Rigidbody (3D > 2D)' > 'Nav Mesh Agent' > 'Transform'. 'Rigidbody' will use the 'Move Position' function.\n- Transform: The move change will be added to the transform's position.\n- Character Controller: A 'Character Controller' component will be moved.\n- Rigidbody: A 'Rigidbody' component will be moved.\n- Rigidbody 2D: A 'Rigidbody2D' component will be moved.\n- Nav Mesh Agent: A 'NavMeshAgent' component will be moved.", "")]
		public MoveComponentType type;
		[EditorHelp("Move Function", "Select how the rigidbody will move:\n- Set: Set rigidbody.position.\n- Move Position: Uses rigidbody.MovePosition function.\n- Velocity: Sets rigidbody.velocity", "")]
		[EditorLayout(new string[] { "type", "type" }, new object[] { MoveComponentType.Rigidbody, MoveComponentType.Rigidbody2D }, needed = Needed.One, endCheckGroup = true)]
		public RigidbodyMoveType rigidbodyType;
		[EditorHelp("Lock Movement", "Enable the axes the game object should not move on.", "")]
		public AxisBool lockAxis;

		/// <summary>
		/// Object the four component fields were last looked up for; passing a different object to
		/// any move call triggers a new lookup.
		/// </summary>
		private GameObject lastObject;
		private CharacterController characterController;
		private Rigidbody rigidbody;
		private Rigidbody2D rigidbody2D;
		private UnityEngine.AI.NavMeshAgent navMeshAgent;

		public MoveComponentSettings(MoveComponentType type)
		{
			this.type = type;
			this.rigidbodyType = RigidbodyMoveType.MovePosition;
			this.lockAxis = new AxisBool();
			this.lastObject = null;
			this.characterController = null;
			this.rigidbody = null;
			this.rigidbody2D = null;
			this.navMeshAgent = null;
		}

		public override string ToString()
		{
			return type.ToString();
		}

		/// <summary>
		/// True for the explicit Rigidbody or Rigidbody2D types without looking at the object; in
		/// Auto it looks components up and is true only if no character controller came first and a
		/// 3D or 2D rigidbody exists.
		/// </summary>
		public bool IsRigidbody(GameObject gameObject)
		{
			// is rigidbody?
			return MoveComponentType.Rigidbody == type || MoveComponentType.Rigidbody2D == type || (MoveComponentType.Auto == type && CheckAutoRigidbody(gameObject));
		}

		private bool CheckAutoRigidbody(GameObject gameObject)
		{
			// check auto rigidbody
			CheckGameObject(gameObject);

			// check if rigidbody
			return null != rigidbody || null != rigidbody2D;
		}

		/// <summary>
		/// Replaces each locked axis of the target with the user's current coordinate, so that axis
		/// stays put; e.g. with only y locked, target (5, 10, 3) and user at (1, 2, 3) give (5, 2,
		/// 3).
		/// </summary>
		public Vector3 GetLocked(Vector3 targetPosition, Transform user)
		{
			// lock position
			if (lockAxis.x)
			{
				targetPosition.x = user.position.x;
			}
			if (lockAxis.y)
			{
				targetPosition.y = user.position.y;
			}
			if (lockAxis.z)
			{
				targetPosition.z = user.position.z;
			}

			// return position
			return targetPosition;
		}

		/// <summary>
		/// Offset counterpart of GetLocked that zeroes the locked components in place, so (2, 4, 1)
		/// with x locked becomes (0, 4, 1).
		/// </summary>
		public void DoLock(ref Vector3 positionChange, Transform user)
		{
			// lock position change
			if (lockAxis.x)
			{
				positionChange.x = 0.0f;
			}
			if (lockAxis.y)
			{
				positionChange.y = 0.0f;
			}
			if (lockAxis.z)
			{
				positionChange.z = 0.0f;
			}
		}

		/// <summary>
		/// All four fields are cleared before the lookup, so components of the previous object
		/// never carry over; the Transform type finds nothing and leaves every field null.
		/// </summary>
		private void CheckGameObject(GameObject gameObject)
		{
			// check changes
			if (lastObject != gameObject)
			{
				// reset
				lastObject = gameObject;
				characterController = null;
				rigidbody = null;
				rigidbody2D = null;
				navMeshAgent = null;

				// get
				if (MoveComponentType.Auto == type)
				{
					// auto
					characterController = gameObject.GetComponent<CharacterController>();
					// Auto stops at the first component found, so an object with both a character
					// controller and a rigidbody is only ever moved through the controller.
					if (null == characterController)
					{
						rigidbody = gameObject.GetComponent<Rigidbody>();
						if (null == rigidbody)
						{
							rigidbody2D = gameObject.GetComponent<Rigidbody2D>();
							if (null == rigidbody2D)
							{
								navMeshAgent = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
							}
						}
					}
				}
				else if (MoveComponentType.CharacterController == type)
				{
					// specific get character controller
					characterController = gameObject.GetComponent<CharacterController>();
				}
				else if (MoveComponentType.Rigidbody == type)
				{
					// specifiv get rigidbody
					rigidbody = gameObject.GetComponent<Rigidbody>();
				}
				else if (MoveComponentType.Rigidbody2D == type)
				{
					// specific get rigidbody 2D
					rigidbody2D = gameObject.GetComponent<Rigidbody2D>();
				}
				else if (MoveComponentType.NavMeshAgent == type)
				{
					// specific get nav mesh
					navMeshAgent = gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
				}
			}
		}

		/// <summary>
		/// Moves by an offset. In Auto a disabled character controller still stops the rigidbody
		/// and agent lookups, so the object falls back to a plain transform change, and Auto
		/// rigidbodies always use MovePosition whatever rigidbodyType says.
		/// </summary>
		public void ChangePosition(GameObject gameObject, Vector3 positionChange)
		{
			if (null != gameObject)
			{
				// get component on change
				CheckGameObject(gameObject);

				// check move type
				if (MoveComponentType.Auto == type)
				{
					// auto
					if (null != characterController && characterController.enabled)
					{
						characterController.Move(positionChange);
					}
					else if (null != rigidbody)
					{
						// The target is the transform's current position plus the offset, so the
						// move is relative to where the object is now.
						rigidbody.MovePosition(gameObject.transform.position + positionChange);
					}
					else if (null != rigidbody2D)
					{
						// The cast drops z, so only x and y of the offset reach the 2D body.
						rigidbody2D.MovePosition((Vector2)(gameObject.transform.position + positionChange));
					}
					else if (null != navMeshAgent && navMeshAgent.enabled && navMeshAgent.isOnNavMesh)
					{
						// The agent must be enabled and on a nav mesh; otherwise the object is
						// moved through its transform below.
						navMeshAgent.Move(positionChange);
					}
					else
					{
						gameObject.transform.position += positionChange;
					}
				}
				else if (MoveComponentType.Transform == type)
				{
					// transform
					gameObject.transform.position += positionChange;
				}
				else if (MoveComponentType.CharacterController == type)
				{
					// character controller
					if (null != characterController && characterController.enabled)
					{
						// Explicit types never fall back to the transform: without a usable
						// component the call does nothing.
						characterController.Move(positionChange);
					}
				}
				else if (MoveComponentType.Rigidbody == type)
				{
					// rigidbody
					if (null != rigidbody)
					{
						if (RigidbodyMoveType.Set == rigidbodyType)
						{
							rigidbody.position = gameObject.transform.position + positionChange;
						}
						else if (RigidbodyMoveType.MovePosition == rigidbodyType)
						{
							rigidbody.MovePosition(gameObject.transform.position + positionChange);
						}
						else if (RigidbodyMoveType.Velocity == rigidbodyType)
						{
							// Velocity mode takes the offset as a velocity in units per second
							// rather than a distance, and the physics step moves the body from
							// there.
							rigidbody.velocity = positionChange;
						}
					}
				}
				else if (MoveComponentType.Rigidbody2D == type)
				{
					// rigidbody2d
					if (null != rigidbody2D)
					{
						if (RigidbodyMoveType.Set == rigidbodyType)
						{
							// Assigning the Vector3 to the 2D position drops z.
							rigidbody2D.position = gameObject.transform.position + positionChange;
						}
						else if (RigidbodyMoveType.MovePosition == rigidbodyType)
						{
							rigidbody2D.MovePosition(gameObject.transform.position + positionChange);
						}
						else if (RigidbodyMoveType.Velocity == rigidbodyType)
						{
							rigidbody2D.velocity = positionChange;
						}
					}
				}
				else if (MoveComponentType.NavMeshAgent == type)
				{
					// nav mesh agent
					if (null != navMeshAgent && navMeshAgent.enabled && navMeshAgent.isOnNavMesh)
					{
						navMeshAgent.Move(positionChange);
					}
				}
			}
		}

		/// <summary>
		/// Moves to an absolute position. Character controllers get the difference from the current
		/// position as a Move, so collisions can stop them short; agents are warped there instead
		/// of moved.
		/// </summary>
		public void SetPosition(GameObject gameObject, Vector3 position)
		{
			if (null != gameObject)
			{
				// get component on change
				CheckGameObject(gameObject);

				// check move type
				if (MoveComponentType.Auto == type)
				{
					// auto
					if (null != characterController && characterController.enabled)
					{
						characterController.Move(position - gameObject.transform.position);
					}
					else if (null != rigidbody)
					{
						rigidbody.MovePosition(position);
					}
					else if (null != rigidbody2D)
					{
						rigidbody2D.MovePosition((Vector2)position);
					}
					else if (null != navMeshAgent && navMeshAgent.enabled && navMeshAgent.isOnNavMesh)
					{
						navMeshAgent.Warp(position);
					}
					else
					{
						gameObject.transform.position = position;
					}
				}
				else if (MoveComponentType.Transform == type)
				{
					// transform
					gameObject.transform.position = position;
				}
				else if (MoveComponentType.CharacterController == type)
				{
					// character controller
					if (null != characterController && characterController.enabled)
					{
						characterController.Move(position - gameObject.transform.position);
					}
				}
				else if (MoveComponentType.Rigidbody == type)
				{
					// rigidbody
					if (null != rigidbody)
					{
						if (RigidbodyMoveType.Set == rigidbodyType)
						{
							rigidbody.position = position;
						}
						else if (RigidbodyMoveType.MovePosition == rigidbodyType || RigidbodyMoveType.Velocity == rigidbodyType)
						{
							// An absolute target has no velocity form, so Velocity shares the
							// MovePosition call here.
							rigidbody.MovePosition(position);
						}
					}
				}
				else if (MoveComponentType.Rigidbody2D == type)
				{
					// rigidbody2d
					if (null != rigidbody2D)
					{
						if (RigidbodyMoveType.Set == rigidbodyType)
						{
							rigidbody2D.position = position;
						}
						else if (RigidbodyMoveType.MovePosition == rigidbodyType || RigidbodyMoveType.Velocity == rigidbodyType)
						{
							rigidbody2D.MovePosition(position);
						}
					}
				}
				else if (MoveComponentType.NavMeshAgent == type)
				{
					// nav mesh agent
					if (null != navMeshAgent && navMeshAgent.enabled && navMeshAgent.isOnNavMesh)
					{
						navMeshAgent.Warp(position);
					}
				}
			}
		}

		/// <summary>
		/// Only a character controller, which gets a zero Move, and a velocity-driven rigidbody,
		/// whose velocity is zeroed, are affected; Auto never touches a rigidbody or agent, and
		/// other types do nothing.
		/// </summary>
		public void ZeroMove(GameObject gameObject)
		{
			if (null != gameObject)
			{
				// get component on change
				CheckGameObject(gameObject);

				// check move type
				if (MoveComponentType.Auto == type)
				{
					// auto
					if (null != characterController && characterController.enabled)
					{
						characterController.Move(Vector3.zero);
					}
				}
				else if (MoveComponentType.CharacterController == type)
				{
					// character controller
					if (null != characterController && characterController.enabled)
					{
						characterController.Move(Vector3.zero);
					}
				}
				else if (MoveComponentType.Rigidbody == type)
				{
					// rigidbody
					if (null != rigidbody)
					{
						if (RigidbodyMoveType.Velocity == rigidbodyType)
						{
							rigidbody.velocity = Vector3.zero;
						}
					}
				}
				else if (MoveComponentType.Rigidbody2D == type)
				{
					// rigidbody2d
					if (null != rigidbody2D)
					{
						if (RigidbodyMoveType.Velocity == rigidbodyType)
						{
							rigidbody2D.velocity = Vector2.zero;
						}
					}
				}
			}
		}

		/// <summary>
		/// lockAxis is stored as a nested data object under its own key, which SetData reads back.
		/// </summary>
		public DataObject GetData()
		{
			// create
			DataObject data = new DataObject();

			// get settings
			data.Set<MoveComponentType>("type", type);
			data.Set<RigidbodyMoveType>("rigidbodyType", rigidbodyType);
			data.Set<DataObject>("lockAxis", lockAxis.GetData());

			// return
			return data;
		}

		public void SetData(DataObject data)
		{
			// check
			if (null != data)
			{
				// set settings
				data.Get<MoveComponentType>("type", ref type);
				data.Get<RigidbodyMoveType>("rigidbodyType", ref rigidbodyType);
				// A fresh AxisBool makes axes missing from the data come out unlocked instead of
				// keeping earlier values.
				lockAxis = new AxisBool();
				DataObject axisData = data.GetFile("lockAxis");
				// Data without a nested lockAxis object is read from the separate per-axis bool
				// keys instead.
				if (null != axisData)
				{
					lockAxis.SetData(axisData);
				}
				else
				{
					// old settings: lockXAxis etc.
					data.Get<bool>("lockXAxis", ref lockAxis.x);
					data.Get<bool>("lockYAxis", ref lockAxis.y);
					data.Get<bool>("lockZAxis", ref lockAxis.z);
				}
			}
		}

		public void EditorAutoSetup(string fieldName)
		{

		}
	}
}
