// Stand-ins for Unity's Terrain, TerrainData and SplatPrototype (UnityEngine): a terrain at its object's position whose data keeps the heightmap and the alphamaps (one layer per splat prototype) as set, with their resolutions and size.
using System;

namespace UnityEngine
{
	public sealed class Terrain : Behaviour
	{
		private TerrainData m_TerrainData;

		public TerrainData terrainData
		{
			get { return this.m_TerrainData; }
			set { this.m_TerrainData = value; }
		}

		public Vector3 GetPosition()
		{
			return this.transform.position;
		}
	}

	public sealed class SplatPrototype
	{
		public Texture2D texture { get; set; }
		public Vector2 tileSize { get; set; } = new Vector2(15f, 15f);
		public Vector2 tileOffset { get; set; } = Vector2.zero;
	}

	public sealed class TerrainData : Object
	{
		private int m_HeightmapResolution = 33;
		// [z, x], 0..1 of size.y
		private float[,] m_Heights = new float[33, 33];
		private Vector3 m_Size = new Vector3(1000f, 600f, 1000f);
		private int m_AlphamapResolution = 16;
		// [z, x, layer]
		private float[,,] m_Alphamaps = new float[16, 16, 0];
		private SplatPrototype[] m_Splats = new SplatPrototype[0];

		public TerrainData()
		{
		}

		// heightmap samples along each side (a power of two plus one)
		public int heightmapResolution
		{
			get { return this.m_HeightmapResolution; }
			set
			{
				int resolution = Mathf.Clamp(value, 33, 4097);
				resolution = Mathf.ClosestPowerOfTwo(resolution - 1) + 1;
				if(resolution != this.m_HeightmapResolution)
				{
					this.m_HeightmapResolution = resolution;
					this.m_Heights = new float[resolution, resolution];
				}
			}
		}

		public int heightmapWidth
		{
			get { return this.m_HeightmapResolution; }
		}

		public int heightmapHeight
		{
			get { return this.m_HeightmapResolution; }
		}

		public Vector3 size
		{
			get { return this.m_Size; }
			set { this.m_Size = value; }
		}

		// the heights of a block, [y, x], 0..1
		public float[,] GetHeights(int xBase, int yBase, int width, int height)
		{
			CheckBlock(xBase, yBase, width, height, this.m_HeightmapResolution, this.m_HeightmapResolution);
			float[,] result = new float[height, width];
			for(int y = 0; y < height; y++)
			{
				for(int x = 0; x < width; x++)
				{
					result[y, x] = this.m_Heights[yBase + y, xBase + x];
				}
			}
			return result;
		}

		public void SetHeights(int xBase, int yBase, float[,] heights)
		{
			if(heights == null)
			{
				throw new ArgumentNullException("heights");
			}
			int height = heights.GetLength(0);
			int width = heights.GetLength(1);
			CheckBlock(xBase, yBase, width, height, this.m_HeightmapResolution, this.m_HeightmapResolution);
			for(int y = 0; y < height; y++)
			{
				for(int x = 0; x < width; x++)
				{
					// Only the stored samples change here, each clamped to 0..1, whereas Unity's
					// SetHeights also updates the terrain's drawn surface and its collider from
					// the new heights.
					this.m_Heights[yBase + y, xBase + x] = Mathf.Clamp01(heights[y, x]);
				}
			}
		}

		// the height in world units at a heightmap sample
		public float GetHeight(int x, int y)
		{
			x = Mathf.Clamp(x, 0, this.m_HeightmapResolution - 1);
			y = Mathf.Clamp(y, 0, this.m_HeightmapResolution - 1);
			return this.m_Heights[y, x] * this.m_Size.y;
		}

		public int alphamapResolution
		{
			get { return this.m_AlphamapResolution; }
			set
			{
				int resolution = Mathf.Clamp(value, 16, 2048);
				if(resolution != this.m_AlphamapResolution)
				{
					this.m_AlphamapResolution = resolution;
					this.m_Alphamaps = NewAlphamaps(resolution, this.alphamapLayers);
				}
			}
		}

		public int alphamapWidth
		{
			get { return this.m_AlphamapResolution; }
		}

		public int alphamapHeight
		{
			get { return this.m_AlphamapResolution; }
		}

		public int alphamapLayers
		{
			get { return this.m_Alphamaps.GetLength(2); }
		}

		// the terrain textures; setting them makes one alphamap layer each (all on the first)
		public SplatPrototype[] splatPrototypes
		{
			get { return (SplatPrototype[])this.m_Splats.Clone(); }
			set
			{
				this.m_Splats = value != null ? (SplatPrototype[])value.Clone() : new SplatPrototype[0];
				if(this.m_Splats.Length != this.alphamapLayers)
				{
					this.m_Alphamaps = NewAlphamaps(this.m_AlphamapResolution, this.m_Splats.Length);
				}
			}
		}

		// the texture weights of a block, [y, x, layer]
		public float[,,] GetAlphamaps(int x, int y, int width, int height)
		{
			CheckBlock(x, y, width, height, this.m_AlphamapResolution, this.m_AlphamapResolution);
			int layers = this.alphamapLayers;
			float[,,] result = new float[height, width, layers];
			for(int row = 0; row < height; row++)
			{
				for(int column = 0; column < width; column++)
				{
					for(int layer = 0; layer < layers; layer++)
					{
						result[row, column, layer] = this.m_Alphamaps[y + row, x + column, layer];
					}
				}
			}
			return result;
		}

		public void SetAlphamaps(int x, int y, float[,,] map)
		{
			if(map == null)
			{
				throw new ArgumentNullException("map");
			}
			if(map.GetLength(2) != this.alphamapLayers)
			{
				throw new ArgumentException("Float array size wrong (layers should be " + this.alphamapLayers + ")");
			}
			int height = map.GetLength(0);
			int width = map.GetLength(1);
			CheckBlock(x, y, width, height, this.m_AlphamapResolution, this.m_AlphamapResolution);
			for(int row = 0; row < height; row++)
			{
				for(int column = 0; column < width; column++)
				{
					for(int layer = 0; layer < map.GetLength(2); layer++)
					{
						this.m_Alphamaps[y + row, x + column, layer] = map[row, column, layer];
					}
				}
			}
		}

		private static float[,,] NewAlphamaps(int resolution, int layers)
		{
			float[,,] maps = new float[resolution, resolution, layers];
			if(layers > 0)
			{
				for(int y = 0; y < resolution; y++)
				{
					for(int x = 0; x < resolution; x++)
					{
						maps[y, x, 0] = 1f;
					}
				}
			}
			return maps;
		}

		private static void CheckBlock(int x, int y, int width, int height, int maxWidth, int maxHeight)
		{
			if(x < 0 || y < 0 || width < 0 || height < 0 || x + width > maxWidth || y + height > maxHeight)
			{
				throw new ArgumentException("Trying to access out-of-bounds terrain data (" + x + ", " + y + ", " + width + ", " + height + ")");
			}
		}
	}
}
