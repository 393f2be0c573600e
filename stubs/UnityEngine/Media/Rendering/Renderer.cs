// Stand-ins for Unity's Renderer and MeshRenderer (UnityEngine): enabled flag, shared and instanced materials, sorting layer and order, world bounds (the object's unit box, or as set) and isVisible from the main camera's view frustum.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		// sorting layers by id: "Default" is 0, other names get the next id when first used
		private static readonly List<string> s_SortingLayers = new List<string> { "Default" };

		private bool m_Enabled = true;
		private Material[] m_Materials = new Material[0];
		// which of m_Materials are this renderer's own copies (made by material/materials)
		private bool[] m_Instanced = new bool[0];
		private int m_SortingLayerID;
		private int m_SortingOrder;
		private bool m_BoundsSet;
		private Bounds m_Bounds;

		public Renderer()
		{
		}

		public bool enabled
		{
			get { return this.m_Enabled; }
			set { this.m_Enabled = value; }
		}

		// drawn by the main camera: enabled, on an active object, its bounds inside the camera's view
		public bool isVisible
		{
			get
			{
				if(!this.m_Enabled || (object)this.gameObject == null || !this.gameObject.activeInHierarchy)
				{
					return false;
				}
				Camera camera = Camera.main;
				return (object)camera != null && camera.Sees(this.bounds, this.gameObject.layer);
			}
		}

		// world box: as set, else the object's unit box (or the sprite's box) through its transform
		public Bounds bounds
		{
			get
			{
				if(this.m_BoundsSet)
				{
					return this.m_Bounds;
				}
				Bounds local = this.LocalBox();
				Transform t = this.transform;
				Vector3 min = local.min;
				Vector3 max = local.max;
				Bounds world = new Bounds(t.TransformPoint(min), Vector3.zero);
				for(int i = 1; i < 8; i++)
				{
					world.Encapsulate(t.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
				}
				return world;
			}
			set
			{
				this.m_Bounds = value;
				this.m_BoundsSet = true;
			}
		}

		public void ResetBounds()
		{
			this.m_BoundsSet = false;
		}

		internal virtual Bounds LocalBox()
		{
			return new Bounds(Vector3.zero, Vector3.one);
		}


		/*
		============================================================================
		Materials
		============================================================================
		*/
		public Material sharedMaterial
		{
			get { return this.m_Materials.Length > 0 ? this.m_Materials[0] : null; }
			set
			{
				if(this.m_Materials.Length == 0)
				{
					this.SetMaterials(new Material[] { value }, false);
				}
				else
				{
					this.m_Materials[0] = value;
					this.m_Instanced[0] = false;
				}
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])this.m_Materials.Clone(); }
			set { this.SetMaterials(value, false); }
		}

		// the renderer's own copy of its first material (made at first use, named "... (Instance)")
		public Material material
		{
			get
			{
				if(this.m_Materials.Length == 0)
				{
					this.SetMaterials(new Material[] { null }, false);
				}
				return this.Instance(0);
			}
			set
			{
				if(this.m_Materials.Length == 0)
				{
					this.SetMaterials(new Material[] { value }, true);
				}
				else
				{
					this.m_Materials[0] = value;
					this.m_Instanced[0] = true;
				}
			}
		}

		// the renderer's own copies of all its materials
		public Material[] materials
		{
			get
			{
				Material[] result = new Material[this.m_Materials.Length];
				for(int i = 0; i < result.Length; i++)
				{
					result[i] = this.Instance(i);
				}
				return result;
			}
			set { this.SetMaterials(value, true); }
		}

		public int sortingLayerID
		{
			get { return this.m_SortingLayerID; }
			set { this.m_SortingLayerID = value; }
		}

		public string sortingLayerName
		{
			get { return this.m_SortingLayerID >= 0 && this.m_SortingLayerID < s_SortingLayers.Count ? s_SortingLayers[this.m_SortingLayerID] : ""; }
			set
			{
				string name = value ?? "";
				int id = s_SortingLayers.IndexOf(name);
				if(id < 0)
				{
					id = s_SortingLayers.Count;
					s_SortingLayers.Add(name);
				}
				this.m_SortingLayerID = id;
			}
		}

		public int sortingOrder
		{
			get { return this.m_SortingOrder; }
			set { this.m_SortingOrder = value; }
		}

		private void SetMaterials(Material[] value, bool instanced)
		{
			this.m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
			this.m_Instanced = new bool[this.m_Materials.Length];
			for(int i = 0; i < this.m_Instanced.Length; i++)
			{
				this.m_Instanced[i] = instanced;
			}
		}

		private Material Instance(int index)
		{
			if(!this.m_Instanced[index])
			{
				Material source = this.m_Materials[index];
				Material copy = (object)source != null ? new Material(source) : new Material();
				copy.name = ((object)source != null ? source.name : "Default-Material") + " (Instance)";
				this.m_Materials[index] = copy;
				this.m_Instanced[index] = true;
			}
			return this.m_Materials[index];
		}

		internal static void ResetSortingLayers()
		{
			s_SortingLayers.Clear();
			s_SortingLayers.Add("Default");
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
