// Plain text metrics shared by the IMGUI and UI stand-ins: a character is half the font size wide, a line is 1.2 times the font size high, words wrap at a width.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	internal static class TextMetrics
	{
		// size used where neither the style nor its font names one
		public const int DefaultFontSize = 12;

		public static int EffectiveSize(int fontSize, Font font)
		{
			if(fontSize > 0)
			{
				return fontSize;
			}
			if((object)font != null && font.fontSize > 0)
			{
				return font.fontSize;
			}
			return DefaultFontSize;
		}

		public static float CharWidth(int size)
		{
			return size * 0.5f;
		}

		public static float LineHeight(int size)
		{
			return size * 1.2f;
		}

		// removes <b>, <i>, <color=…>, <size=…>, <material=…> and their closing tags
		public static string StripRichText(string text)
		{
			if(string.IsNullOrEmpty(text) || text.IndexOf('<') < 0)
			{
				return text ?? "";
			}
			StringBuilder builder = new StringBuilder(text.Length);
			int i = 0;
			while(i < text.Length)
			{
				if(text[i] == '<')
				{
					int end = text.IndexOf('>', i + 1);
					if(end > i && IsTag(text.Substring(i + 1, end - i - 1)))
					{
						i = end + 1;
						continue;
					}
				}
				builder.Append(text[i]);
				i++;
			}
			return builder.ToString();
		}

		private static bool IsTag(string inner)
		{
			string name = inner.StartsWith("/", StringComparison.Ordinal) ? inner.Substring(1) : inner;
			int eq = name.IndexOf('=');
			if(eq >= 0)
			{
				name = name.Substring(0, eq);
			}
			name = name.Trim().ToLowerInvariant();
			return name == "b" || name == "i" || name == "color" || name == "size" || name == "material" || name == "quad";
		}

		public static float LineWidth(string line, int size)
		{
			int count = 0;
			for(int i = 0; i < line.Length; i++)
			{
				if(line[i] != '\r')
				{
					count++;
				}
			}
			return count * CharWidth(size);
		}

		// the lines of the text: hard breaks at '\n', and, when wrapWidth > 0, word breaks so that no line is wider than wrapWidth
		public static List<string> Lines(string text, int size, float wrapWidth)
		{
			List<string> lines = new List<string>();
			string[] hard = (text ?? "").Split('\n');
			for(int i = 0; i < hard.Length; i++)
			{
				if(wrapWidth > 0)
				{
					Wrap(hard[i], size, wrapWidth, lines);
				}
				else
				{
					lines.Add(hard[i]);
				}
			}
			return lines;
		}

		private static void Wrap(string line, int size, float wrapWidth, List<string> lines)
		{
			int maxChars = Math.Max(1, (int)Math.Floor(wrapWidth / CharWidth(size) + 0.0001f));
			string[] words = line.Split(' ');
			StringBuilder current = new StringBuilder();
			for(int i = 0; i < words.Length; i++)
			{
				string word = words[i];
				int needed = current.Length == 0 ? word.Length : current.Length + 1 + word.Length;
				if(needed <= maxChars)
				{
					if(current.Length > 0)
					{
						current.Append(' ');
					}
					current.Append(word);
					continue;
				}
				if(current.Length > 0)
				{
					lines.Add(current.ToString());
					current.Clear();
				}
				// a word longer than the width is broken by characters
				while(word.Length > maxChars)
				{
					lines.Add(word.Substring(0, maxChars));
					word = word.Substring(maxChars);
				}
				current.Append(word);
			}
			lines.Add(current.ToString());
		}

		// width and height of the text block; wrapWidth <= 0 means no word wrap
		public static Vector2 Measure(string text, int size, bool richText, float wrapWidth, float lineSpacing)
		{
			string plain = richText ? StripRichText(text) : (text ?? "");
			List<string> lines = Lines(plain, size, wrapWidth);
			float width = 0f;
			for(int i = 0; i < lines.Count; i++)
			{
				width = Math.Max(width, LineWidth(lines[i], size));
			}
			float height = lines.Count * LineHeight(size) * (lineSpacing > 0 ? lineSpacing : 1f);
			return new Vector2(width, height);
		}

		// width of the longest word (the narrowest a wrapped text can get)
		public static float LongestWord(string text, int size, bool richText)
		{
			string plain = richText ? StripRichText(text) : (text ?? "");
			float width = 0f;
			string[] words = plain.Split(new char[] { ' ', '\n' });
			for(int i = 0; i < words.Length; i++)
			{
				width = Math.Max(width, LineWidth(words[i], size));
			}
			return width;
		}
	}
}
