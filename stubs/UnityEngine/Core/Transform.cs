// Stand-in for Unity's Transform and Space (UnityEngine): parent and children, local and world position, rotation and scale, written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		private bool m_HasChanged = true;

		protected internal Transform()
		{
		}


		/*
		============================================================================
		Local values
		============================================================================
		*/
		public Vector3 localPosition
		{
			get { return this.m_LocalPosition; }
			set
			{
				this.m_LocalPosition = value;
				this.m_HasChanged = true;
			}
		}

		public Quaternion localRotation
		{
			get { return this.m_LocalRotation; }
			set
			{
				this.m_LocalRotation = value;
				this.m_HasChanged = true;
			}
		}

		public Vector3 localEulerAngles
		{
			get { return this.m_LocalRotation.eulerAngles; }
			set { this.localRotation = Quaternion.Euler(value); }
		}

		public Vector3 localScale
		{
			get { return this.m_LocalScale; }
			set
			{
				this.m_LocalScale = value;
				this.m_HasChanged = true;
			}
		}

		public bool hasChanged
		{
			get { return this.m_HasChanged; }
			set { this.m_HasChanged = value; }
		}


		/*
		============================================================================
		World values
		============================================================================
		*/
		public Vector3 position
		{
			get
			{
				if((object)this.m_Parent == null)
				{
					return this.m_LocalPosition;
				}
				return this.m_Parent.localToWorldMatrix.MultiplyPoint3x4(this.m_LocalPosition);
			}
			set
			{
				if((object)this.m_Parent == null)
				{
					this.localPosition = value;
				}
				else
				{
					this.localPosition = this.m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value);
				}
			}
		}

		public Quaternion rotation
		{
			get
			{
				if((object)this.m_Parent == null)
				{
					return this.m_LocalRotation;
				}
				return this.m_Parent.rotation * this.m_LocalRotation;
			}
			set
			{
				if((object)this.m_Parent == null)
				{
					this.localRotation = value;
				}
				else
				{
					this.localRotation = Quaternion.Inverse(this.m_Parent.rotation) * value;
				}
			}
		}

		public Vector3 eulerAngles
		{
			get { return this.rotation.eulerAngles; }
			set { this.rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get
			{
				if((object)this.m_Parent == null)
				{
					return this.m_LocalScale;
				}
				// World scale here is the component-wise product of the local scales up the parent
				// chain, with rotation ignored. Under a rotated parent with unequal axis scales,
				// this can differ from Unity's lossyScale.
				return Vector3.Scale(this.m_Parent.lossyScale, this.m_LocalScale);
			}
		}

		public Vector3 forward
		{
			get { return this.rotation * Vector3.forward; }
			set { this.rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return this.rotation * Vector3.right; }
			set { this.rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return this.rotation * Vector3.up; }
			set { this.rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(this.m_LocalPosition, this.m_LocalRotation, this.m_LocalScale);
				if((object)this.m_Parent == null)
				{
					return local;
				}
				return this.m_Parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return this.localToWorldMatrix.inverse; }
		}

		public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}


		/*
		============================================================================
		Hierarchy
		============================================================================
		*/
		public Transform parent
		{
			get { return this.m_Parent; }
			set { this.SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform current = this;
				while((object)current.m_Parent != null)
				{
					current = current.m_Parent;
				}
				return current;
			}
		}

		public int childCount
		{
			get { return this.m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			if(index < 0 || index >= this.m_Children.Count)
			{
				throw new UnityException("Transform child out of bounds");
			}
			return this.m_Children[index];
		}

		public void SetParent(Transform parent)
		{
			this.SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if(this.m_Destroyed)
			{
				return;
			}
			if((object)parent != null && parent.m_Destroyed)
			{
				parent = null;
			}
			if(object.ReferenceEquals(parent, this.m_Parent))
			{
				return;
			}
			if((object)parent != null && parent.IsChildOf(this))
			{
				Debug.LogError("Cannot set the parent of " + this.name + " to one of its children.");
				return;
			}
			Vector3 worldPosition = this.position;
			Quaternion worldRotation = this.rotation;
			Vector3 worldScale = this.lossyScale;

			if((object)this.m_Parent != null)
			{
				this.m_Parent.m_Children.Remove(this);
			}
			this.m_Parent = parent;
			if((object)parent != null)
			{
				parent.m_Children.Add(this);
			}

			if(worldPositionStays)
			{
				this.position = worldPosition;
				this.rotation = worldRotation;
				if((object)parent == null)
				{
					this.localScale = worldScale;
				}
				else
				{
					// Local scale here is world scale divided axis by axis by the parent's
					// lossyScale, and an axis is left undivided where the parent's scale is 0.
					// This carries the same rotation caveat as lossyScale.
					Vector3 parentScale = parent.lossyScale;
					this.localScale = new Vector3(
						parentScale.x != 0f ? worldScale.x / parentScale.x : worldScale.x,
						parentScale.y != 0f ? worldScale.y / parentScale.y : worldScale.y,
						parentScale.z != 0f ? worldScale.z / parentScale.z : worldScale.z);
				}
			}
			this.m_HasChanged = true;
			CoreRuntime.OnParentChanged(this);
		}

		public void DetachChildren()
		{
			Transform[] children = this.m_Children.ToArray();
			for(int i = 0; i < children.Length; i++)
			{
				children[i].SetParent(null, true);
			}
		}

		public bool IsChildOf(Transform parent)
		{
			if((object)parent == null)
			{
				return false;
			}
			Transform current = this;
			while((object)current != null)
			{
				if(object.ReferenceEquals(current, parent))
				{
					return true;
				}
				current = current.m_Parent;
			}
			return false;
		}

		public Transform Find(string n)
		{
			if(n == null)
			{
				return null;
			}
			string[] parts = n.Split('/');
			Transform current = this;
			for(int i = 0; i < parts.Length && (object)current != null; i++)
			{
				if(parts[i].Length == 0)
				{
					continue;
				}
				Transform found = null;
				for(int j = 0; j < current.m_Children.Count; j++)
				{
					if(current.m_Children[j].m_GameObject.m_Name == parts[i])
					{
						found = current.m_Children[j];
						break;
					}
				}
				current = found;
			}
			return current;
		}

		public int GetSiblingIndex()
		{
			return (object)this.m_Parent != null ? this.m_Parent.m_Children.IndexOf(this) : CoreRuntime.GetRootIndex(this);
		}

		public void SetSiblingIndex(int index)
		{
			if((object)this.m_Parent == null)
			{
				CoreRuntime.SetRootIndex(this, index);
				return;
			}
			List<Transform> siblings = this.m_Parent.m_Children;
			siblings.Remove(this);
			if(index < 0)
			{
				index = 0;
			}
			if(index > siblings.Count)
			{
				index = siblings.Count;
			}
			siblings.Insert(index, this);
		}

		public void SetAsFirstSibling()
		{
			this.SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			this.SetSiblingIndex(int.MaxValue);
		}

		public IEnumerator GetEnumerator()
		{
			// The enumerator walks a copy of the children taken at this point, so reparenting
			// children during a foreach still visits each one. Unity's enumerator reads the live
			// children by index.
			return this.m_Children.ToArray().GetEnumerator();
		}


		/*
		============================================================================
		Moving
		============================================================================
		*/
		public void Translate(Vector3 translation)
		{
			this.Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if(relativeTo == Space.World)
			{
				this.position = this.position + translation;
			}
			else
			{
				this.position = this.position + this.TransformDirection(translation);
			}
		}

		public void Translate(float x, float y, float z)
		{
			this.Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Translate(float x, float y, float z, Space relativeTo)
		{
			this.Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Translate(Vector3 translation, Transform relativeTo)
		{
			if((object)relativeTo != null)
			{
				this.position = this.position + relativeTo.TransformDirection(translation);
			}
			else
			{
				this.position = this.position + translation;
			}
		}

		public void Rotate(Vector3 eulers)
		{
			this.Rotate(eulers, Space.Self);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion eulerRotation = Quaternion.Euler(eulers);
			if(relativeTo == Space.Self)
			{
				this.localRotation = this.m_LocalRotation * eulerRotation;
			}
			else
			{
				this.rotation = eulerRotation * this.rotation;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			this.Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			this.Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			this.Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if(relativeTo == Space.Self)
			{
				this.rotation = this.rotation * Quaternion.AngleAxis(angle, axis);
			}
			else
			{
				this.rotation = Quaternion.AngleAxis(angle, axis) * this.rotation;
			}
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			Vector3 offset = this.position - point;
			this.position = point + q * offset;
			this.rotation = q * this.rotation;
		}

		public void LookAt(Transform target)
		{
			if((object)target != null)
			{
				this.LookAt(target.position, Vector3.up);
			}
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			if((object)target != null)
			{
				this.LookAt(target.position, worldUp);
			}
		}

		public void LookAt(Vector3 worldPosition)
		{
			this.LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - this.position;
			if(direction.sqrMagnitude > 0f)
			{
				this.rotation = Quaternion.LookRotation(direction, worldUp);
			}
		}


		/*
		============================================================================
		Space conversion
		============================================================================
		*/
		public Vector3 TransformPoint(Vector3 position)
		{
			return this.localToWorldMatrix.MultiplyPoint3x4(position);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return this.TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return this.rotation * direction;
		}

		public Vector3 TransformDirection(float x, float y, float z)
		{
			return this.TransformDirection(new Vector3(x, y, z));
		}

		public Vector3 TransformVector(Vector3 vector)
		{
			return this.localToWorldMatrix.MultiplyVector(vector);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			return this.worldToLocalMatrix.MultiplyPoint3x4(position);
		}

		public Vector3 InverseTransformPoint(float x, float y, float z)
		{
			return this.InverseTransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(this.rotation) * direction;
		}

		public Vector3 InverseTransformDirection(float x, float y, float z)
		{
			return this.InverseTransformDirection(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformVector(Vector3 vector)
		{
			return this.worldToLocalMatrix.MultiplyVector(vector);
		}
	}
}
