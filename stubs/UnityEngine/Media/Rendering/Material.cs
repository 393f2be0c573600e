// Stand-in for Unity's Material (UnityEngine): a named material keeping colors, floats, textures and texture offsets/scales by property name (the main color and texture are "_Color" and "_MainTex"); a name in the data gives a blank one.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private const string MainColor = "_Color";
		private const string MainTexture = "_MainTex";

		private Shader m_Shader;
		private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

		// a blank material (what a name in the data resolves to)
		public Material()
		{
		}

		public Material(Shader shader)
		{
			this.m_Shader = shader;
		}

		// a copy of the source's shader and properties
		public Material(Material source)
		{
			if((object)source != null)
			{
				this.name = source.name;
				this.m_Shader = source.m_Shader;
				this.m_Colors = new Dictionary<string, Color>(source.m_Colors);
				this.m_Floats = new Dictionary<string, float>(source.m_Floats);
				this.m_Textures = new Dictionary<string, Texture>(source.m_Textures);
				this.m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
				this.m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
			}
		}

		public Shader shader
		{
			get { return this.m_Shader; }
			set { this.m_Shader = value; }
		}

		public Color color
		{
			get { return this.GetColor(MainColor); }
			set { this.SetColor(MainColor, value); }
		}

		public Texture mainTexture
		{
			get { return this.GetTexture(MainTexture); }
			set { this.SetTexture(MainTexture, value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return this.GetTextureOffset(MainTexture); }
			set { this.SetTextureOffset(MainTexture, value); }
		}

		public Vector2 mainTextureScale
		{
			get { return this.GetTextureScale(MainTexture); }
			set { this.SetTextureScale(MainTexture, value); }
		}

		// the main color and texture, and every property set on the material
		public bool HasProperty(string name)
		{
			return name == MainColor || name == MainTexture ||
				this.m_Colors.ContainsKey(name) || this.m_Floats.ContainsKey(name) || this.m_Textures.ContainsKey(name);
		}

		public void SetColor(string name, Color value)
		{
			this.m_Colors[name] = value;
		}

		// the main color is white until set
		public Color GetColor(string name)
		{
			Color value;
			if(this.m_Colors.TryGetValue(name, out value))
			{
				return value;
			}
			return name == MainColor ? Color.white : Color.clear;
		}

		public void SetFloat(string name, float value)
		{
			this.m_Floats[name] = value;
		}

		public float GetFloat(string name)
		{
			float value;
			return this.m_Floats.TryGetValue(name, out value) ? value : 0f;
		}

		public void SetTexture(string name, Texture value)
		{
			this.m_Textures[name] = value;
		}

		public Texture GetTexture(string name)
		{
			Texture value;
			return this.m_Textures.TryGetValue(name, out value) ? value : null;
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
			this.m_Offsets[name] = value;
		}

		public Vector2 GetTextureOffset(string name)
		{
			Vector2 value;
			return this.m_Offsets.TryGetValue(name, out value) ? value : Vector2.zero;
		}

		public void SetTextureScale(string name, Vector2 value)
		{
			this.m_Scales[name] = value;
		}

		public Vector2 GetTextureScale(string name)
		{
			Vector2 value;
			return this.m_Scales.TryGetValue(name, out value) ? value : Vector2.one;
		}
	}
}
