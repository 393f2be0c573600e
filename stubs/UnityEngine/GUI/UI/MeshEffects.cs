// Stand-in for Unity's BaseMeshEffect, Shadow and Outline (UnityEngine.UI): effects on a graphic that keep their color and distance.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class BaseMeshEffect : UIBehaviour
	{
		protected BaseMeshEffect()
		{
		}

		protected Graphic graphic
		{
			get { return this.GetComponent<Graphic>(); }
		}
	}

	/// <summary>
	/// Only stores its settings, while Unity's Shadow draws an offset copy of the graphic's mesh
	/// and redraws it when the settings change.
	/// </summary>
	public class Shadow : BaseMeshEffect
	{
		private const float kMaxEffectDistance = 600f;

		private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		private Vector2 m_EffectDistance = new Vector2(1f, -1f);
		private bool m_UseGraphicAlpha = true;

		protected Shadow()
		{
		}

		public Color effectColor
		{
			get { return this.m_EffectColor; }
			set { this.m_EffectColor = value; }
		}

		// each axis kept within ±600
		public Vector2 effectDistance
		{
			get { return this.m_EffectDistance; }
			set
			{
				this.m_EffectDistance = new Vector2(
					Mathf.Clamp(value.x, -kMaxEffectDistance, kMaxEffectDistance),
					Mathf.Clamp(value.y, -kMaxEffectDistance, kMaxEffectDistance));
			}
		}

		public bool useGraphicAlpha
		{
			get { return this.m_UseGraphicAlpha; }
			set { this.m_UseGraphicAlpha = value; }
		}
	}

	public class Outline : Shadow
	{
		protected Outline()
		{
		}
	}
}
