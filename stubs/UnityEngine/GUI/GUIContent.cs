// Stand-in for Unity's GUIContent (UnityEngine): the text, image and tooltip an IMGUI control shows.
namespace UnityEngine
{
	public class GUIContent
	{
		private string m_Text = "";
		private Texture m_Image;
		private string m_Tooltip = "";

		public static GUIContent none = new GUIContent("");

		public GUIContent()
		{
		}

		public GUIContent(string text) : this(text, null, "")
		{
		}

		public GUIContent(Texture image) : this("", image, "")
		{
		}

		public GUIContent(string text, Texture image) : this(text, image, "")
		{
		}

		public GUIContent(string text, string tooltip) : this(text, null, tooltip)
		{
		}

		public GUIContent(Texture image, string tooltip) : this("", image, tooltip)
		{
		}

		public GUIContent(string text, Texture image, string tooltip)
		{
			this.text = text;
			this.image = image;
			this.tooltip = tooltip;
		}

		public GUIContent(GUIContent src)
		{
			if(src != null)
			{
				this.m_Text = src.m_Text;
				this.m_Image = src.m_Image;
				this.m_Tooltip = src.m_Tooltip;
			}
		}

		public string text
		{
			get { return this.m_Text; }
			set { this.m_Text = value ?? ""; }
		}

		public Texture image
		{
			get { return this.m_Image; }
			set { this.m_Image = value; }
		}

		public string tooltip
		{
			get { return this.m_Tooltip; }
			set { this.m_Tooltip = value ?? ""; }
		}

		/// <summary>
		/// Temp builds a new GUIContent on each call in this stub, unlike Unity, which reuses one
		/// shared instance.
		/// </summary>
		internal static GUIContent Temp(string text)
		{
			return new GUIContent(text);
		}

		internal static GUIContent Temp(Texture image)
		{
			return new GUIContent(image);
		}
	}
}
