// Stand-in for Unity's TextGenerator and TextGenerationSettings (UnityEngine): preferred text sizes by the stand-in's plain metrics.
using System;

namespace UnityEngine
{
	public struct TextGenerationSettings
	{
		public Font font;
		public Color color;
		public int fontSize;
		public float lineSpacing;
		public bool richText;
		public float scaleFactor;
		public FontStyle fontStyle;
		public TextAnchor textAnchor;
		public bool alignByGeometry;
		public bool resizeTextForBestFit;
		public int resizeTextMinSize;
		public int resizeTextMaxSize;
		public bool updateBounds;
		public VerticalWrapMode verticalOverflow;
		public HorizontalWrapMode horizontalOverflow;
		public Vector2 generationExtents;
		public Vector2 pivot;
		public bool generateOutOfBounds;
	}

	public sealed class TextGenerator
	{
		public TextGenerator()
		{
		}

		public TextGenerator(int initialCapacity)
		{
		}

		private static Vector2 Measure(string text, TextGenerationSettings settings)
		{
			float scale = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
			int size = TextMetrics.EffectiveSize(settings.fontSize, settings.font);
			float wrapWidth = settings.horizontalOverflow == HorizontalWrapMode.Wrap && settings.generationExtents.x > 0f ? settings.generationExtents.x : 0f;
			// the size in pixels: the font size grows with the scale factor, the wrap width is in pixels too
			int scaled = Math.Max(1, (int)Math.Round(size * scale));
			Vector2 pixels = TextMetrics.Measure(text, scaled, settings.richText, wrapWidth * scale, settings.lineSpacing);
			return pixels;
		}

		// width in pixels the text needs (unwrapped unless horizontalOverflow is Wrap and generationExtents.x is set)
		public float GetPreferredWidth(string str, TextGenerationSettings settings)
		{
			return Measure(str, settings).x;
		}

		public float GetPreferredHeight(string str, TextGenerationSettings settings)
		{
			return Measure(str, settings).y;
		}
	}
}
