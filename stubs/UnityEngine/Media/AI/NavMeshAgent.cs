// Stand-in for Unity's NavMeshAgent (UnityEngine.AI): an agent keeping its settings; with a destination the media frame moves it straight there at its speed (stopping at the stopping distance) and turns it to face the way it goes.
using System;

namespace UnityEngine.AI
{
	public sealed class NavMeshAgent : Behaviour
	{
		internal static readonly MediaList<NavMeshAgent> s_All = new MediaList<NavMeshAgent>();

		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public bool autoBraking { get; set; } = true;
		public bool autoRepath { get; set; } = true;
		public bool autoTraverseOffMeshLink { get; set; } = true;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float baseOffset { get; set; }
		public int avoidancePriority { get; set; } = 50;
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public int areaMask { get; set; } = NavMesh.AllAreas;
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;

		// the path: not copied by Instantiate
		[NonSerialized]
		private bool m_HasPath;
		[NonSerialized]
		private Vector3 m_Destination;
		[NonSerialized]
		private bool m_Stopped;
		[NonSerialized]
		private Vector3 m_Velocity;
		[NonSerialized]
		private Vector3? m_NextPosition;
		[NonSerialized]
		private float[] m_AreaCosts;

		public NavMeshAgent()
		{
			s_All.Add(this);
		}

		public Vector3 destination
		{
			get { return this.m_HasPath ? this.m_Destination : this.transform.position; }
			set { this.SetDestination(value); }
		}

		public bool SetDestination(Vector3 target)
		{
			if(!this.isActiveAndEnabled)
			{
				Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
				return false;
			}
			// The destination is kept exactly as given and the agent later heads straight at it;
			// Unity moves the destination onto the NavMesh and follows a computed path.
			this.m_Destination = target;
			this.m_HasPath = true;
			return true;
		}

		public bool hasPath
		{
			get { return this.m_HasPath; }
		}

		public bool pathPending
		{
			// This is always false because the path exists at once; in Unity the path is computed
			// over later frames, so this can be true right after SetDestination.
			get { return false; }
		}

		public bool isPathStale
		{
			get { return false; }
		}

		public NavMeshPathStatus pathStatus
		{
			// This is always complete here; Unity reports a partial or invalid path when the
			// destination can't be reached.
			get { return NavMeshPathStatus.PathComplete; }
		}

		public bool isOnNavMesh
		{
			// This only checks that the agent is active and enabled; Unity also requires the agent
			// to have been placed on a NavMesh.
			get { return this.isActiveAndEnabled; }
		}

		public bool isOnOffMeshLink
		{
			get { return false; }
		}

		// straight-line distance to the destination, 0 without a path
		public float remainingDistance
		{
			get { return this.m_HasPath ? Vector3.Distance(this.transform.position, this.m_Destination) : 0f; }
		}

		public Vector3 steeringTarget
		{
			get { return this.destination; }
		}

		public Vector3 pathEndPosition
		{
			get { return this.destination; }
		}

		public NavMeshPath path
		{
			get
			{
				NavMeshPath result = new NavMeshPath();
				if(this.m_HasPath)
				{
					result.SetStraight(this.transform.position, this.m_Destination);
				}
				return result;
			}
			set { this.SetPath(value); }
		}

		public Vector3 velocity
		{
			get { return this.m_Velocity; }
			set { this.m_Velocity = value; }
		}

		public Vector3 desiredVelocity
		{
			get
			{
				if(!this.m_HasPath || this.m_Stopped)
				{
					return Vector3.zero;
				}
				Vector3 way = this.m_Destination - this.transform.position;
				return way.magnitude > this.stoppingDistance ? way.normalized * this.speed : Vector3.zero;
			}
		}

		// where the simulation has the agent (differs from the transform while updatePosition is off)
		public Vector3 nextPosition
		{
			get { return this.m_NextPosition.HasValue ? this.m_NextPosition.Value : this.transform.position; }
			set
			{
				this.m_NextPosition = value;
				if(this.updatePosition)
				{
					this.transform.position = value;
				}
			}
		}

		public bool isStopped
		{
			get { return this.m_Stopped; }
			set
			{
				this.m_Stopped = value;
				if(value)
				{
					this.m_Velocity = Vector3.zero;
				}
			}
		}

		public void Stop()
		{
			this.isStopped = true;
		}

		public void Resume()
		{
			this.isStopped = false;
		}

		public void ResetPath()
		{
			this.m_HasPath = false;
			this.m_Velocity = Vector3.zero;
		}

		// moves the agent there at once; the path is dropped
		public bool Warp(Vector3 newPosition)
		{
			this.transform.position = newPosition;
			this.m_NextPosition = null;
			this.ResetPath();
			return true;
		}

		// a relative move, the path kept
		public void Move(Vector3 offset)
		{
			this.transform.position = this.transform.position + offset;
			this.m_NextPosition = null;
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			return NavMesh.CalculatePath(this.transform.position, targetPosition, this.areaMask, path);
		}

		// the destination becomes the path's last corner
		public bool SetPath(NavMeshPath path)
		{
			if(path == null || path.m_Corners.Length == 0 || path.m_Status == NavMeshPathStatus.PathInvalid)
			{
				this.ResetPath();
				return false;
			}
			return this.SetDestination(path.m_Corners[path.m_Corners.Length - 1]);
		}

		public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
		{
			return NavMesh.Raycast(this.transform.position, targetPosition, out hit, this.areaMask);
		}

		public bool FindClosestEdge(out NavMeshHit hit)
		{
			return NavMesh.FindClosestEdge(this.transform.position, out hit, this.areaMask);
		}

		public float GetAreaCost(int areaIndex)
		{
			NavMesh.CheckArea(areaIndex);
			return this.m_AreaCosts != null ? this.m_AreaCosts[areaIndex] : NavMesh.GetAreaCost(areaIndex);
		}

		public void SetAreaCost(int areaIndex, float areaCost)
		{
			NavMesh.CheckArea(areaIndex);
			if(this.m_AreaCosts == null)
			{
				this.m_AreaCosts = new float[32];
				for(int i = 0; i < 32; i++)
				{
					this.m_AreaCosts[i] = NavMesh.GetAreaCost(i);
				}
			}
			this.m_AreaCosts[areaIndex] = areaCost;
		}

		// there are no off-mesh links
		public void ActivateCurrentOffMeshLink(bool activated)
		{
		}

		public void CompleteOffMeshLink()
		{
		}

		private void OnDisable()
		{
			this.ResetPath();
		}

		// one media frame on scaled time: straight towards the destination at speed, until within the stopping distance
		internal void Advance(float deltaTime)
		{
			if(!this.m_HasPath || this.m_Stopped || deltaTime <= 0f)
			{
				this.m_Velocity = Vector3.zero;
				return;
			}
			Vector3 position = this.nextPosition;
			Vector3 way = this.m_Destination - position;
			float distance = way.magnitude;
			// Full speed is taken at once and acceleration and autoBraking are ignored; Unity
			// speeds the agent up and, with autoBraking, slows it down near the end.
			float travel = Math.Min(this.speed * deltaTime, Math.Max(0f, distance - this.stoppingDistance));
			if(travel <= 0f || distance <= 0.00001f)
			{
				this.m_Velocity = Vector3.zero;
				return;
			}
			Vector3 direction = way / distance;
			Vector3 next = position + direction * travel;
			this.m_Velocity = direction * (travel / deltaTime);
			this.m_NextPosition = next;
			if(this.updatePosition)
			{
				this.transform.position = next;
				this.m_NextPosition = null;
			}
			Vector3 flat = new Vector3(direction.x, 0f, direction.z);
			if(this.updateRotation && flat.sqrMagnitude > 0.000001f)
			{
				this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, Quaternion.LookRotation(flat), this.angularSpeed * deltaTime);
			}
		}
	}
}
