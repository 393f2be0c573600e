/*
 * Lays out a string containing inline '<' codes and newlines as a list of positioned labels (text
 * runs, icons and wait markers), wrapped to a bounding rectangle. The constructors and Update
 * choose Create, which measures with a GUIStyle, or CreateNewUI, which measures with UIHelper, by
 * checking Maki.GUI.IsNewUI. Both builders walk the text segment by segment, pass each code to
 * ReplaceSpecialTexts, wrap at spaces and align each finished line. Text that overflows goes into
 * further columns or into remainingText. The label list, bounds, longestLine and aligned are the
 * shared result; Show, CreateObject and the typing methods only read or reveal those labels.
 * iconWidth and iconHeight persist across Update calls and feed CreateIcon.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Makinom.UI
{
	public class MultiContent
	{
		/// <summary>
		/// Layout result in reading order. The typing methods rely on that order to reveal
		/// characters, and they remove WaitLabel entries as they reach them, so the list shrinks
		/// while typing.
		/// </summary>
		public List<BaseLabel> label;

		/// <summary>
		/// x and y are the layout origin, but width and height hold the largest absolute right and
		/// bottom label edges. They are not sizes measured from x and y.
		/// </summary>
		public Rect bounds;

		/// <summary>
		/// Text left over after layout stopped, because of overflow or a next-page code. It is
		/// prefixed with codes that restore the format in force at that point, so it can be laid
		/// out again as a fresh page. It stays empty otherwise.
		/// </summary>
		public string remainingText = "";

		/// <summary>
		/// -1 means unset. CreateIcon uses these values when a tag gives no size of its own. An
		/// icon size code overwrites them, and Update does not reset them.
		/// </summary>
		public int iconWidth = -1;

		public int iconHeight = -1;

		/// <summary>
		/// Set when a line was shifted for center or right alignment. Only Update clears it again.
		/// </summary>
		public bool aligned = false;

		/// <summary>
		/// Largest x reached at the end of any line, as an absolute coordinate that includes
		/// textBounds.x.
		/// </summary>
		public float longestLine = 0f;

		/// <summary>
		/// Single-column layout with 10 units of column spacing, the same values used by Update and
		/// by the constructor that takes a list.
		/// </summary>
		public MultiContent(string text, MultiContentIcon startIcon, Texture contentIcon, Rect textBounds, BoxHeightAdjustment heightAdjustment, bool oneline, TextFormat textFormat, IconSizeSetting iconSize) : this(text, startIcon, contentIcon, textBounds, heightAdjustment, oneline, textFormat, iconSize, 1, 10f)
		{
			
		}
		public MultiContent(string text, MultiContentIcon startIcon, Texture contentIcon, Rect textBounds, BoxHeightAdjustment heightAdjustment, bool oneline, TextFormat textFormat, IconSizeSetting iconSize, int columns, float columnSpacing)
		{
			ArrayHelper.GetBlank<BaseLabel>(ref label);

			// Without iconSize both fields stay -1, so icons whose tag has no size fall back to
			// the GUI default icon size.
			if(iconSize != null)
			{
				iconWidth = iconSize.Width;
				iconHeight = iconSize.Height;
			}

			// Both builders produce the same kind of layout. They differ in how text is measured,
			// and CreateNewUI also fills in a missing font.
			if(Maki.GUI.IsNewUI)
			{
				CreateNewUI(text, startIcon, contentIcon, textBounds, heightAdjustment, oneline, textFormat, columns, columnSpacing);
			}
			else
			{
				Create(text, startIcon, contentIcon, textBounds, heightAdjustment, oneline, textFormat, columns, columnSpacing);
			}
		}
		/// <summary>
		/// Lets the caller supply the list. GetBlank may replace the list the ref points to, and
		/// this.label is then set to whatever the caller's variable now holds, so the caller and
		/// this instance share one list.
		/// </summary>
		public MultiContent(ref List<BaseLabel> label, string text, MultiContentIcon startIcon, Texture contentIcon, Rect textBounds, BoxHeightAdjustment heightAdjustment, bool oneline, TextFormat textFormat, IconSizeSetting iconSize)
		{
			ArrayHelper.GetBlank<BaseLabel>(ref label);
			this.label = label;
			if(iconSize != null)
			{
				iconWidth = iconSize.Width;
				iconHeight = iconSize.Height;
			}

			if(Maki.GUI.IsNewUI)
			{
				CreateNewUI(text, startIcon, contentIcon, textBounds, heightAdjustment, oneline, textFormat, 1, 10f);
			}
			else
			{
				Create(text, startIcon, contentIcon, textBounds, heightAdjustment, oneline, textFormat, 1, 10f);
			}
		}

		/// <summary>
		/// Re-lays out in place with one column. iconWidth and iconHeight keep the values from the
		/// constructor or from an earlier icon size code. The builder rebuilds bounds.
		/// </summary>
		public void Update(string text, MultiContentIcon startIcon, Texture contentIcon, Rect textBounds, BoxHeightAdjustment heightAdjustment, bool oneline, TextFormat textFormat)
		{
			ArrayHelper.GetBlank<BaseLabel>(ref label);
			remainingText = "";
			aligned = false;
			longestLine = 0f;

			if(Maki.GUI.IsNewUI)
			{
				CreateNewUI(text, startIcon, contentIcon, textBounds, heightAdjustment, oneline, textFormat, 1, 10f);
			}
			else
			{
				Create(text, startIcon, contentIcon, textBounds, heightAdjustment, oneline, textFormat, 1, 10f);
			}
		}
		/// <summary>
		/// Draws every label in list order for the immediate-mode path. A null content or a null
		/// list draws nothing.
		/// </summary>
		public static void Show(MultiContent content)
		{
			if(content != null)
			{
				if(content.label != null)
				{
					for(int count = 0; count < content.label.Count; count++)
					{
						content.label[count].Show();
					}
				}
			}
		}
		/// <summary>
		/// Forwards the same box, parent and flags to each label's CreateObject. Like Show, it does
		/// nothing for a null content or list.
		/// </summary>
		public static void CreateObject(MultiContent content, GUIBox box, GameObject parent, bool addNoFlash, bool poolUnregister)
		{
			if(content != null)
			{
				if(content.label != null)
				{
					for(int count = 0; count < content.label.Count; count++)
					{
						content.label[count].CreateObject(box, parent, addNoFlash, poolUnregister);
					}
				}
			}
		}
		/// <summary>
		/// After creating each object, calls NewUITyping(0, false) on it. That is the same call
		/// DoNewUITyping makes for labels the typing position has not reached yet, so every label
		/// starts in that state.
		/// </summary>
		public static void CreateObjectTyping(MultiContent content, GUIBox box, GameObject parent, bool addNoFlash, bool poolUnregister)
		{
			if(content != null)
			{
				if(content.label != null)
				{
					for(int count = 0; count < content.label.Count; count++)
					{
						content.label[count].CreateObject(box, parent, addNoFlash, poolUnregister);
						content.label[count].NewUITyping(0, false);
					}
				}
			}
		}
		/// <summary>
		/// Every label produced by layout passes through here with allowResize cleared. Adding to
		/// the list directly would skip that step.
		/// </summary>
		private void AddLabel(BaseLabel label)
		{
			label.allowResize = false;
			this.label.Add(label);
		}
		/// <summary>
		/// Shifts all labels so that the smallest label x and y sit at bounds.x and bounds.y, and
		/// adds the same shift to width and height. Example: bounds.x 10 with the leftmost label at
		/// 30 gives left = -20, so every label moves 20 to the left and width shrinks by 20. The
		/// two minima are found separately and may come from different labels.
		/// </summary>
		public void Trim()
		{
			float left = Mathf.Infinity;
			float top = Mathf.Infinity;
			for(int count = 0; count < label.Count; count++)
			{
				if(label[count].bounds.x < left)
				{
					left = label[count].bounds.x;
				}
				if(label[count].bounds.y < top)
				{
					top = label[count].bounds.y;
				}
			}
			left = bounds.x - left;
			top = bounds.y - top;
			// The count check keeps the infinite starting minima from being applied to an empty
			// list. A zero shift on both axes changes nothing.
			if(label.Count > 0 && (left != 0f || top != 0f))
			{
				for(int count = 0; count < label.Count; count++)
				{
					label[count].ChangeX(left);
					label[count].ChangeY(top);
				}
				bounds.width += left;
				bounds.height += top;
			}
		}
		/// <summary>
		/// Size precedence: first a size from the tag itself (when either dimension is
		/// non-negative), then this instance's iconWidth and iconHeight, then the default icon size
		/// in the GUI settings. A null texture yields null, which the callers treat as no icon.
		/// </summary>
		private MultiContentIcon CreateIcon(Texture icon, int width, int height)
		{
			if(icon != null)
			{
				if(width >= 0 || height >= 0) { return new MultiContentIcon(icon, width, height); }
				else if(iconWidth >= 0 || iconHeight >= 0) { return new MultiContentIcon(icon, iconWidth, iconHeight); }
				else { return Maki.GUI.Settings.defaultIconSize.GetIcon(icon); }
			}
			else { return null; }
		}
		/// <summary>
		/// Offsets every label by x and y. bounds is not moved along with them.
		/// </summary>
		public void ChangePosition(float x, float y)
		{
			for(int count = 0; count < label.Count; count++)
			{
				label[count].ChangeX(x);
				label[count].ChangeY(y);
			}
		}
		/// <summary>
		/// typingIndex counts the characters revealed across all labels in order. Labels lying
		/// entirely below the remaining count are shown whole, the label the count falls inside is
		/// shown up to that count, and the loop stops at the first label not reached. Example: with
		/// lengths 5 and 3 and typingIndex 7, the first label is shown whole and the second gets
		/// Show(2); with 9, both are whole and isTyping turns false.
		/// </summary>
		public void DoTyping(ref bool isTyping, ref int typingIndex, ref float typingInterval, ref float typingAudioInterval)
		{
			if(label.Count > 0)
			{
				int indexCount = typingIndex;
				for(int count = 0; count < label.Count; count++)
				{
					if(label[count].Length < indexCount)
					{
						// A reached WaitLabel is consumed. Its time becomes the next typing and
						// audio interval, typingIndex steps back by one, and the pass stops
						// because RemoveAt shifted the list under the loop index.
						if(label[count] is WaitLabel)
						{
							typingInterval = ((WaitLabel)label[count]).time;
							typingAudioInterval = typingInterval;
							typingIndex = typingIndex - 1;
							label.RemoveAt(count);
							break;
						}
						label[count].Show();
						// Typing ends only when the last label is shown whole, which requires the
						// count to exceed the total length. A count exactly equal to the total
						// leaves isTyping set.
						if(count == label.Count - 1)
						{
							isTyping = false;
						}
					}
					else if(indexCount > 0)
					{
						label[count].Show(indexCount);
					}
					else
					{
						break;
					}
					indexCount -= label[count].Length;
				}
			}
			else
			{
				isTyping = false;
			}
		}
		/// <summary>
		/// Handles the code whose '&lt;' sits at index i. Every test only asks whether a code
		/// starts exactly at i, so when one code begins with another, the longer one must be tested
		/// first. Results come back through the ref parameters: format requests go into
		/// format.newFormat, position and wait requests into their flag and value pairs, and an
		/// icon into icon. skip is set so that, after the caller's special-- and check = special +
		/// skip, scanning resumes just past the code; a fixed code of length n at i resumes at i +
		/// n.
		/// </summary>
		private void ReplaceSpecialTexts(ref int i, ref string text, ref MultiContentFormat format, ref int skip, ref float waitTime, ref MultiContentIcon icon, ref Texture contentIcon, ref bool finished, ref bool setNextX, ref float nextX, ref bool setNextY, ref float nextY, ref bool addNextX, ref bool addNextY)
		{
			if(text.Length - i >= 1)
			{
				//text Format
				if(text.IndexOf(TextCode.Text, i, System.StringComparison.Ordinal) == i)
				{
					// Codes that carry a value read it through TextHelper and then use SkipToText,
					// because the value makes their length vary. Fixed codes set skip from their
					// own length.
					if(text.IndexOf(TextCode.TextColor, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.color = TextHelper.GetColor(TextHelper.NextSpecialString(ref text, TextCode.TextColor, i));
						SkipToText(ref i, ref text, ref skip);
					}
					else if(text.IndexOf(TextCode.TextShadow, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.shadowColor = TextHelper.GetColor(TextHelper.NextSpecialString(ref text, TextCode.TextShadow, i));
						SkipToText(ref i, ref text, ref skip);
					}
					else if(text.IndexOf(TextCode.TextSize, i, System.StringComparison.Ordinal) == i)
					{
						int num = TextHelper.NextSpecial(ref text, TextCode.TextSize, i);
						// A negative result from NextSpecial leaves the requested font size
						// unchanged.
						if(num >= 0) { format.newFormat.fontSize = num; }
						SkipToText(ref i, ref text, ref skip);
					}
					else if(text.IndexOf(TextCode.TextStyle_Normal, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.fontStyle = FontStyle.Normal;
						skip = TextCode.TextStyle_Normal.Length + 1;
					}
					else if(text.IndexOf(TextCode.TextStyle_BoldItalic, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.fontStyle = FontStyle.BoldAndItalic;
						skip = TextCode.TextStyle_BoldItalic.Length + 1;
					}
					else if(text.IndexOf(TextCode.TextStyle_Bold, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.fontStyle = FontStyle.Bold;
						skip = TextCode.TextStyle_Bold.Length + 1;
					}
					else if(text.IndexOf(TextCode.TextStyle_Italic, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.fontStyle = FontStyle.Italic;
						skip = TextCode.TextStyle_Italic.Length + 1;
					}
					else if(text.IndexOf(TextCode.TextAlign_Left, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.alignment = TextAlignment.Left;
						skip = TextCode.TextAlign_Left.Length + 1;
					}
					else if(text.IndexOf(TextCode.TextAlign_Center, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.alignment = TextAlignment.Center;
						skip = TextCode.TextAlign_Center.Length + 1;
					}
					else if(text.IndexOf(TextCode.TextAlign_Right, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.alignment = TextAlignment.Right;
						skip = TextCode.TextAlign_Right.Length + 1;
					}
					else if(text.IndexOf(TextCode.TextAlign_Top, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.vAlignment = VerticalTextAlignment.Top;
						skip = TextCode.TextAlign_Top.Length + 1;
					}
					else if(text.IndexOf(TextCode.TextAlign_Middle, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.vAlignment = VerticalTextAlignment.Middle;
						skip = TextCode.TextAlign_Middle.Length + 1;
					}
					else if(text.IndexOf(TextCode.TextAlign_Bottom, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.vAlignment = VerticalTextAlignment.Bottom;
						skip = TextCode.TextAlign_Bottom.Length + 1;
					}
					else
					{
						// Unknown code in this group: only the group prefix is skipped, and the
						// rest stays in the text.
						skip = TextCode.Text.Length + 1;
					}
				}

				//Reset
				else if(text.IndexOf(TextCode.Reset, i, System.StringComparison.Ordinal) == i)
				{
					if(text.IndexOf(TextCode.ResetColor, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.color = format.defaultFormat.color;
						skip = TextCode.ResetColor.Length + 1;
					}
					else if(text.IndexOf(TextCode.ResetShadow, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.shadowColor = format.defaultFormat.shadowColor;
						skip = TextCode.ResetShadow.Length + 1;
					}
					else if(text.IndexOf(TextCode.ResetSize, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.fontSize = format.defaultFormat.fontSize;
						skip = TextCode.ResetSize.Length + 1;
					}
					else if(text.IndexOf(TextCode.ResetStyle, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.fontStyle = format.defaultFormat.fontStyle;
						skip = TextCode.ResetStyle.Length + 1;
					}
					else if(text.IndexOf(TextCode.ResetAlignment, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.alignment = format.defaultFormat.alignment;
						skip = TextCode.ResetAlignment.Length + 1;
					}
					else if(text.IndexOf(TextCode.ResetVAlignment, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.vAlignment = format.defaultFormat.vAlignment;
						skip = TextCode.ResetVAlignment.Length + 1;
					}
					else if(text.IndexOf(TextCode.ResetFormat, i, System.StringComparison.Ordinal) == i)
					{
						// Replaces the whole requested format with the default. The main loop then
						// applies each property that differs and records the replaced value in
						// oldFormat.
						format.newFormat = format.defaultFormat;
						format.newFormat.alignment = format.defaultFormat.alignment;
						format.newFormat.vAlignment = format.defaultFormat.vAlignment;
						skip = TextCode.ResetFormat.Length + 1;
					}
					else
					{
						skip = TextCode.Reset.Length + 1;
					}
				}

				//Last
				else if(text.IndexOf(TextCode.Last, i, System.StringComparison.Ordinal) == i)
				{
					if(text.IndexOf(TextCode.LastColor, i, System.StringComparison.Ordinal) == i)
					{
						// oldFormat holds the value each property had before its last change in
						// the main loop, so these codes undo one step. Repeating one toggles back,
						// because applying the old value stores the current value in oldFormat.
						format.newFormat.color = format.oldFormat.color;
						skip = TextCode.LastColor.Length + 1;
					}
					else if(text.IndexOf(TextCode.LastShadow, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.shadowColor = format.oldFormat.shadowColor;
						skip = TextCode.LastShadow.Length + 1;
					}
					else if(text.IndexOf(TextCode.LastSize, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.fontSize = format.oldFormat.fontSize;
						skip = TextCode.LastSize.Length + 1;
					}
					else if(text.IndexOf(TextCode.LastStyle, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.fontStyle = format.oldFormat.fontStyle;
						skip = TextCode.LastStyle.Length + 1;
					}
					else if(text.IndexOf(TextCode.LastAlignment, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.alignment = format.oldFormat.alignment;
						skip = TextCode.LastAlignment.Length + 1;
					}
					else if(text.IndexOf(TextCode.LastVAlignment, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat.vAlignment = format.oldFormat.vAlignment;
						skip = TextCode.LastVAlignment.Length + 1;
					}
					else if(text.IndexOf(TextCode.LastFormat, i, System.StringComparison.Ordinal) == i)
					{
						format.newFormat = format.oldFormat;
						format.newFormat.alignment = format.oldFormat.alignment;
						format.newFormat.vAlignment = format.oldFormat.vAlignment;
						skip = TextCode.LastFormat.Length + 1;
					}
					else
					{
						skip = TextCode.Last.Length + 1;
					}
				}

				//Position
				else if(text.IndexOf(TextCode.X, i, System.StringComparison.Ordinal) == i)
				{
					// Absolute X and Y replace the pen position, while the offset codes add to it.
					// Either one takes effect at the start of the next loop pass, before the text
					// after the code, and it disables alignment on that axis for the current line.
					// A value that does not parse sets no flag.
					if(float.TryParse(TextHelper.NextSpecialString(ref text, TextCode.X, i), out nextX))
					{
						setNextX = true;
					}
					SkipToText(ref i, ref text, ref skip);
				}
				else if(text.IndexOf(TextCode.Y, i, System.StringComparison.Ordinal) == i)
				{
					if(float.TryParse(TextHelper.NextSpecialString(ref text, TextCode.Y, i), out nextY))
					{
						setNextY = true;
					}
					SkipToText(ref i, ref text, ref skip);
				}
				else if(text.IndexOf(TextCode.OffsetX, i, System.StringComparison.Ordinal) == i)
				{
					if(float.TryParse(TextHelper.NextSpecialString(ref text, TextCode.OffsetX, i), out nextX))
					{
						addNextX = true;
					}
					SkipToText(ref i, ref text, ref skip);
				}
				else if(text.IndexOf(TextCode.OffsetY, i, System.StringComparison.Ordinal) == i)
				{
					if(float.TryParse(TextHelper.NextSpecialString(ref text, TextCode.OffsetY, i), out nextY))
					{
						addNextY = true;
					}
					SkipToText(ref i, ref text, ref skip);
				}

				//Wait
				else if(text.IndexOf(TextCode.Wait, i, System.StringComparison.Ordinal) == i)
				{
					// A value that does not parse becomes -1. The main loop adds a WaitLabel only
					// for a positive time, so zero or negative waits are dropped.
					if(!float.TryParse(TextHelper.NextSpecialString(ref text, TextCode.Wait, i), out waitTime))
					{
						waitTime = -1f;
					}
					SkipToText(ref i, ref text, ref skip);
				}

				//NextPage
				else if(text.IndexOf(TextCode.NextPage, i, System.StringComparison.Ordinal) == i)
				{
					// Skips the code plus one line-break character directly after it, then sets
					// finished. Layout stops here, and the text after the code is left for
					// remainingText.
					skip = TextCode.NextPage.Length + 1;
					if(text.Length - (i + skip-1) >= 1 && (text[i + skip - 1] == '\n' || text[i + skip - 1] == '\r'))
					{
						skip = skip + 1;
					}
					finished = true;
				}

				//Get Icon
				else
				{
					// left serves as the id slot that GetIconSize fills for indexed icons. It
					// stays -1 unless a value is stored, and only non-negative ids are looked up.
					// width and height stay -1 unless the tag gives a size.
					int left = -1;
					int width = -1;
					int height = -1;
					if(text.IndexOf(TextCode.IconSize, i, System.StringComparison.Ordinal) == i)
					{
						// Changes the size for every later icon that has no size of its own, in
						// this layout and in later Update calls.
						iconWidth = -1;
						iconHeight = -1;
						TextHelper.GetIconSize(ref text, TextCode.IconSize, i, ref left, ref iconWidth, ref iconHeight);
						SkipToText(ref i, ref text, ref skip);
					}
					else if(text.IndexOf(TextCode.ContentIcon, i, System.StringComparison.Ordinal) == i)
					{
						TextHelper.GetIconSize(ref text, TextCode.ContentIcon, i, ref left, ref width, ref height);
						icon = CreateIcon(contentIcon, width, height);
						// Uses the texture passed to the builder, so a null contentIcon gives no
						// icon. skip is fixed to the code length.
						skip = TextCode.ContentIcon.Length + 1;
					}
					else if(text.IndexOf(TextCode.ResourcesIcon, i, System.StringComparison.Ordinal) == i)
					{
						string path = TextHelper.NextSpecialString(ref text, TextCode.ResourcesIcon, i);
						if(path != "")
						{
							TextHelper.GetIconSize(ref text, TextCode.ResourcesIcon, i, ref left, ref width, ref height);
							// The path text can carry width and height attachments; splitting on
							// their markers keeps only the resource path. A texture that fails to
							// load gives a null icon.
							icon = CreateIcon((Texture)Resources.Load(path.Split(new string[] { TextCode.IconWidthAttach, TextCode.IconHeightAttach }, System.StringSplitOptions.None)[0], typeof(Texture)), width, height);
						}
						SkipToText(ref i, ref text, ref skip);
					}
					else if(text.IndexOf(TextCode.LanguageIcon, i, System.StringComparison.Ordinal) == i)
					{
						TextHelper.GetIconSize(ref text, TextCode.LanguageIcon, i, ref left, ref width, ref height);
						if(left >= 0) { icon = CreateIcon(Maki.Languages.GetIcon(left), width, height); }
						SkipToText(ref i, ref text, ref skip);
					}
					else if(text.IndexOf(TextCode.SceneObject_TypeIcon, i, System.StringComparison.Ordinal) == i)
					{
						TextHelper.GetIconSize(ref text, TextCode.SceneObject_TypeIcon, i, ref left, ref width, ref height);
						if(left >= 0) { icon = CreateIcon(Maki.SceneObjects.Get(left).TypeContent.Icon, width, height); }
						SkipToText(ref i, ref text, ref skip);
					}
					else if(text.IndexOf(TextCode.SceneObjectIcon, i, System.StringComparison.Ordinal) == i)
					{
						TextHelper.GetIconSize(ref text, TextCode.SceneObjectIcon, i, ref left, ref width, ref height);
						if(left >= 0) { icon = CreateIcon(Maki.SceneObjects.GetIcon(left), width, height); }
						SkipToText(ref i, ref text, ref skip);
					}
					else if(text.IndexOf(TextCode.SceneObjectTypeIcon, i, System.StringComparison.Ordinal) == i)
					{
						TextHelper.GetIconSize(ref text, TextCode.SceneObjectTypeIcon, i, ref left, ref width, ref height);
						if(left >= 0) { icon = CreateIcon(Maki.SceneObjectTypes.GetIcon(left), width, height); }
						SkipToText(ref i, ref text, ref skip);
					}
					else if(text.IndexOf(TextCode.InputKeyIcon, i, System.StringComparison.Ordinal) == i)
					{
						TextHelper.GetIconSize(ref text, TextCode.InputKeyIcon, i, ref left, ref width, ref height);
						if(left >= 0) { icon = CreateIcon(Maki.InputKeys.GetIcon(left), width, height); }
						SkipToText(ref i, ref text, ref skip);
					}
					else
					{
						// Unrecognized '<': a skip of 2 drops only the '<' character and leaves
						// what follows as ordinary text.
						icon = null;
						skip = 2;
					}
				}
			}
			else { skip = 1; }
		}
		/// <summary>
		/// Sets skip so that the caller's resume index (i - 1 + skip) lands right after the next
		/// '&gt;'. Example: with '&lt;' at 10 and '&gt;' at 17, skip is 9, special becomes 9 and
		/// check becomes 18. Without any '&gt;', skip is 2 and only the '&lt;' is dropped.
		/// </summary>
		private void SkipToText(ref int i, ref string text, ref int skip)
		{
			skip = text.IndexOf('>', i);
			if(skip < 0)
			{
				skip = 2;
			}
			else
			{
				skip = skip + (2 - i);
			}
		}
		/// <summary>
		/// Immediate-mode builder. Each loop pass takes the text from check up to the next '&lt;'
		/// or '\n', applies the pending format and position, and processes the delimiter. It then
		/// emits the text before it as one TextLabel, wrapped at spaces if it crosses the right
		/// edge, followed by any pending icon, and closes the line when needed. textBounds is a
		/// Rect copy, so moving it for columns does not affect the caller.
		/// </summary>
		private void Create(string text, MultiContentIcon startIcon, Texture contentIcon, Rect textBounds, BoxHeightAdjustment heightAdjustment, bool oneline, TextFormat textFormat, int columns, float columnSpacing)
		{
			int defaultColumns = 1;
			// A copy of the shared style, so setting font, size and wrapping here leaves
			// labelStyle untouched. Word wrap is off because this method does its own wrapping.
			GUIStyle style = new GUIStyle(labelStyle);
			style.wordWrap = false;
			// Codes write their requests into format.newFormat. The loop copies differing
			// properties into textFormat and keeps the replaced values in format.oldFormat for the
			// Last codes.
			MultiContentFormat format = new MultiContentFormat(textFormat);
			if(textFormat.font != null) { style.font = textFormat.font; }
			style.fontSize = textFormat.fontSize;
			style.fontStyle = textFormat.fontStyle;
			bounds = new Rect(textBounds.x, textBounds.y, 0f, 0f);
			remainingText = "";

			// check is the start of the unprocessed text and frontCheck is its value in the
			// previous pass. special ends the current segment (inclusive), and skip is how far
			// past special the next pass begins.
			int check = 0;
			int frontCheck = -1;
			float left = textBounds.x;
			float top = textBounds.y;
			int special = 0;
			int specialText = 0;
			int newline = 0;

			int skip = 0;

			bool setNextX = false;
			bool setNextY = false;
			bool addNextX = false;
			bool addNextY = false;
			float nextX = 0f;
			float nextY = 0f;

			// True right after an icon on the current line, which makes the next text segment
			// start with a space.
			bool isContentIcon = false;
			bool finished = false;

			Vector2 oldSize = Vector2.zero;
			Vector2 size = Vector2.zero;

			MultiContentIcon icon = null;
			GUIContent content = null;

			// Index of the first label on the current line. Alignment and line height only touch
			// labels from here on.
			bool newLine = false;
			int firstLabel = 0;

			bool hasNextX = false;
			bool hasNextY = false;

			float waitTime = -1f;

			// A start icon is placed first, and CreateLabel advances left through its ref. If that
			// leaves left past the right edge, the text starts on the line below the icon.
			if(startIcon != null)
			{
				size = startIcon.size;
				AddLabel(startIcon.CreateLabel(ref left, ref top));
				if(left <= textBounds.x + textBounds.width)
				{
					isContentIcon = true;
				}
				else
				{
					left = textBounds.x;
					top = top + startIcon.size.y + textFormat.lineSpacing;
					newLine = true;
				}
				oldSize = size;
			}

			while(true)
			{
				//Reset ExtraText
				skip = 0;
				newLine = false;
				icon = null;
				content = null;

				//Adjust fontSize etc...
				if(!ValueHelper.SameColor(textFormat.color, format.newFormat.color))
				{
					// Applies each property that a code changed, saving the replaced value so a
					// Last code can return to it. style then mirrors size and style so that
					// measuring matches.
					format.oldFormat.color = textFormat.color;
					textFormat.color = format.newFormat.color;
				}
				if(!ValueHelper.SameColor(textFormat.shadowColor, format.newFormat.shadowColor))
				{
					format.oldFormat.shadowColor = textFormat.shadowColor;
					textFormat.shadowColor = format.newFormat.shadowColor;
				}
				if(textFormat.fontSize != format.newFormat.fontSize)
				{
					format.oldFormat.fontSize = textFormat.fontSize;
					// A negative requested size means the default size.
					if(format.newFormat.fontSize < 0) { textFormat.fontSize = format.defaultFormat.fontSize; }
					else { textFormat.fontSize = format.newFormat.fontSize; }
				}
				if(textFormat.fontStyle != format.newFormat.fontStyle)
				{
					format.oldFormat.fontStyle = textFormat.fontStyle;
					textFormat.fontStyle = format.newFormat.fontStyle;
				}
				if(textFormat.alignment != format.newFormat.alignment)
				{
					format.oldFormat.alignment = textFormat.alignment;
					textFormat.alignment = format.newFormat.alignment;
				}
				if(textFormat.vAlignment != format.newFormat.vAlignment)
				{
					format.oldFormat.vAlignment = textFormat.vAlignment;
					textFormat.vAlignment = format.newFormat.vAlignment;
				}
				style.fontSize = textFormat.fontSize;
				style.fontStyle = textFormat.fontStyle;


				specialText = text.IndexOf('<', check);//Font Format
				newline = text.IndexOf('\n', check);
				// The nearer of '<' and '\n' ends the segment. With neither, or when check has not
				// moved since the last pass, the rest of the text becomes the final segment and
				// the loop ends. This also stops a pass that made no progress from repeating
				// forever.
				if(specialText != -1 && (newline == -1 || specialText < newline)) { special = specialText; }
				else { special = newline; }
				if(special == -1 || check == frontCheck) { special = text.Length - 1; finished = true; }

				//Position
				if(setNextX) { left = nextX; setNextX = false; hasNextX = true; }
				if(setNextY) { top = nextY; setNextY = false; hasNextY = true; }
				if(addNextX) { left = left + nextX; addNextX = false; hasNextX = true; }
				if(addNextY) { top = top + nextY; addNextY = false; hasNextY = true; }
				if(waitTime > 0) { AddLabel(new WaitLabel(waitTime)); waitTime = -1f; }

				if(finished == false)
				{
					//Replace Special Texts
					if(text[special] == '<')
					{
						ReplaceSpecialTexts(ref special, ref text, ref format, ref skip, ref waitTime, ref icon, ref contentIcon, ref finished, ref setNextX, ref nextX, ref setNextY, ref nextY, ref addNextX, ref addNextY);
					}
					else if(text.Length - special >= 1 && (text.Substring(special, 1) == "\n" || text.Substring(special, 1) == "\r"))
					{
						newLine = true;
						// A skip of 2, together with the special-- below, resumes right after the
						// '\n'.
						skip = 2;
					}
					// special now points at the last character before the delimiter, so a
					// delimiter directly at check gives an empty segment (special - check + 1 ==
					// 0).
					special--;
				}

				//Print Text
				if(special - check + 1 > 0)
				{
					// Example: "ab\ncd" with check 0 gives special 1 and the segment "ab". The
					// next pass starts at 1 + 2 = 3 with "cd".
					content = new GUIContent(isContentIcon ? (" " + text.Substring(check, special - check + 1)) : text.Substring(check, special - check + 1));
					size = style.CalcSize(content);
					bool add = true;
					// The segment crosses the right edge, so the line will break here. A pending
					// icon is dropped and the text is cut back until it fits.
					if(left + size.x > textBounds.x + textBounds.width)
					{
						newLine = true;
						icon = null;
						skip = 0;

						//Cut other Strings if OneLine is allowed. and get text size.
						int backup = special;
						int lastSpace = 0;
						while(left + size.x > textBounds.x + textBounds.width)
						{
							special--;
							if(special >= 0 && special < text.Length)
							{
								// Searches backwards from special over the segment only, so a
								// space before check is never used, and a space at index 0 does
								// not count. The cut keeps the space at the end of this line, and
								// backup marks where the next line would start.
								lastSpace = text.LastIndexOf(' ', special, (special - check + 1));
								if(lastSpace > 0)
								{
									special = lastSpace;
									backup = special + 1;
									if(special - check + 1 > 0)
									{
										content = new GUIContent(isContentIcon ? (" " + text.Substring(check, special - check + 1)) : text.Substring(check, special - check + 1));
										size = style.CalcSize(content);
									}
								}
								else { break; }
							}
							else
							{
								// special has left the string, so nothing can be cut and layout
								// ends.
								special = 0;
								finished = true;
								break;
							}
						}

						if(left + size.x > textBounds.x + textBounds.width && (left > textBounds.x + textBounds.x && hasNextX == false)) //Only oneLine. ( Leave for default text, not finished )
						{
							// The whole segment moves unprinted to the next line. special = check
							// with skip 0 makes the next pass resume at the same check, and check
							// = -1 becomes frontCheck so the no-progress test does not end the
							// loop.
							add = false;
							special = check;
							check = -1;
							size = oldSize;
						}
						else
						{
							//if still too long... Cut char by char
							while(left + size.x > textBounds.x + textBounds.width)
							{
								special--;
								backup = special + 1;
								if(special - check + 1 > 0)
								{
									content = new GUIContent(isContentIcon ? (" " + text.Substring(check, special - check + 1)) : text.Substring(check, special - check + 1));
									size = style.CalcSize(content);
								}
								else
								{
									content = new GUIContent("");
									size = Vector2.zero;
									break;
								}
							}
							// Then looks back for a space after check + 1 so the break still falls
							// between words where possible. Without one, special returns to backup
							// and the character-level cut stands.
							while(special > check + 1 && !(' ' == text[special]))
							{
								special--;
							}
							if(special - check + 1 > 0 && ' ' == text[special])
							{
								content = new GUIContent(isContentIcon ? (" " + text.Substring(check, special - check + 1)) : text.Substring(check, special - check + 1));
							}
							else
							{
								special = backup;
							}
							size = style.CalcSize(content);
						}
						// Records the format in force at the break so remainingText can restore
						// it.
						format.newFormat = textFormat;
						// Ends layout when nothing fits even on an empty line, since another pass
						// would stop at the same place.
						finished = left == textBounds.x && special == check;
					}

					if(add)
					{
						//Add Label
						AddLabel(new TextLabel(content.text, new Rect(left, top, size.x, size.y), textFormat));
						left = left + size.x;
						if(newLine == false) { isContentIcon = false; }
					}
				}
				//Icon
				if(icon != null)
				{
					size = icon.size;
					// An icon gets a gap one '.' wide before it. If it does not fit, it stays
					// pending and the newline block places it at the start of the next line.
					left = left + style.CalcSize(new GUIContent(".")).x;
					if(left + size.x <= textBounds.x + textBounds.width)
					{
						AddLabel(icon.CreateLabel(ref left, ref top));
						isContentIcon = true;
						icon = null;
					}
					else { newLine = true; }
				}

				//NewLine
				if(newLine)
				{
					float height;
					// Right or center alignment shifts the finished line by the space left over.
					// Example: textBounds x 0 and width 200, with the line ending at left 150,
					// moves it 50 to the right, or 25 when centered. A line with an explicit X
					// skips this.
					if(textFormat.alignment != TextAlignment.Left && hasNextX == false && firstLabel < label.Count)
					{
						aligned = true;
						float move = textBounds.width - (left - textBounds.x);
						if(TextAlignment.Center == textFormat.alignment) { move = move / 2f; }
						for(int count = firstLabel; count < label.Count; count++)
						{
							label[count].ChangeX(move);
						}
					}
					height = 0f;
					// Line height is the tallest label on the line. Middle and bottom alignment
					// move shorter labels down by half of, or all of, the difference.
					for(int count = firstLabel; count < label.Count; count++)
					{
						if(height < label[count].bounds.height) { height = label[count].bounds.height; }
					}
					if(textFormat.vAlignment != VerticalTextAlignment.Top && hasNextY == false && firstLabel < label.Count)
					{
						if(VerticalTextAlignment.Middle == textFormat.vAlignment)
						{
							for(int count = firstLabel; count < label.Count; count++)
							{
								label[count].ChangeY((height - label[count].bounds.height) / 2f);
							}
						}
						else
						{
							for(int count = firstLabel; count < label.Count; count++)
							{
								label[count].ChangeY(height - label[count].bounds.height);
							}
						}
					}

					hasNextX = false;
					hasNextY = false;

					firstLabel = label.Count;

					if(longestLine < left) { longestLine = left; }
					left = textBounds.x;
					top = top + height + textFormat.lineSpacing;
					isContentIcon = false;
					// A space right where the next line starts is skipped.
					if(special + skip < text.Length && ' ' == text[special + skip])
					{
						special++;
					}
					// With oneline set, or when the next line would cross textBounds.height with
					// no height adjustment, layout moves to a new column to the right at the
					// original top, or stops once all columns are used. Unread text then goes to
					// remainingText.
					if(oneline == true || (top + size.y > textBounds.height && heightAdjustment == BoxHeightAdjustment.None))
					{
						defaultColumns++;
						if(defaultColumns > columns)
						{
							finished = true;
						}
						else
						{
							if(longestLine < left) { longestLine = left; }
							textBounds.x = textBounds.x + textBounds.width + columnSpacing;
							left = textBounds.x;
							top = textBounds.y;
						}
					}
					else if(icon != null)
					{
						size = icon.size;
						left = left + style.CalcSize(new GUIContent(".")).x;
						AddLabel(icon.CreateLabel(ref left, ref top));
						isContentIcon = true;
						icon = null;
					}
				}
				else if(finished)
				{
					// The final line gets the same alignment and line-height handling, but no
					// column check.
					if(textFormat.alignment != TextAlignment.Left && hasNextX == false && firstLabel < label.Count)
					{
						aligned = true;
						float move = textBounds.width - (left - textBounds.x);
						if(TextAlignment.Center == textFormat.alignment) { move = move / 2f; }
						for(int count = firstLabel; count < label.Count; count++)
						{
							label[count].ChangeX(move);
						}
					}
					float height = 0f;
					for(int count = firstLabel; count < label.Count; count++)
					{
						if(height < label[count].bounds.height) { height = label[count].bounds.height; }
					}
					if(textFormat.vAlignment != VerticalTextAlignment.Top && hasNextY == false && firstLabel < label.Count)
					{
						if(VerticalTextAlignment.Middle == textFormat.vAlignment)
						{
							for(int count = firstLabel; count < label.Count; count++)
							{
								label[count].ChangeY((height - label[count].bounds.height) / 2f);
							}
						}
						else
						{
							for(int count = firstLabel; count < label.Count; count++)
							{
								label[count].ChangeY(height - label[count].bounds.height);
							}
						}
					}

					if(longestLine < left) { longestLine = left; }
					left = textBounds.x;
					top = top + height + textFormat.lineSpacing;
				}

				// The next pass starts past the delimiter. oldSize lets a segment that was moved
				// whole to the next line restore the previous size.
				frontCheck = check;
				check = special + skip;
				oldSize = size;

				if(finished) { break; }
			}

			// Leftover text is prefixed with format, alignment and vertical alignment codes built
			// from format.newFormat, so the next layout starts in the same style.
			if(check < text.Length - 1)
			{
				remainingText = TextHelper.GetTextFormatString(format.newFormat) + TextHelper.GetAlignmentString(format.newFormat.alignment) + TextHelper.GetVAlignmentString(format.newFormat.vAlignment) + text.Substring(check, text.Length - check);
			}

			//size
			for(int count = 0; count < label.Count; count++)
			{
				// Width and height become the largest absolute right and bottom edges over all
				// labels.
				if(bounds.width < label[count].bounds.x + label[count].bounds.width)
				{
					bounds.width = label[count].bounds.x + label[count].bounds.width;
				}
				if(bounds.height < label[count].bounds.y + label[count].bounds.height)
				{
					bounds.height = label[count].bounds.y + label[count].bounds.height;
				}
			}

			//columns
			if(columns > 1 && heightAdjustment != BoxHeightAdjustment.None)
			{
				// Spreads lines over columns when the box may grow. The column height is the total
				// height divided by columns, and at least textBounds.height for Scroll. Each pass
				// moves every label below that height one column to the right, and up by the y of
				// the first such label in list order. Example with textBounds.y 0: height 300 and
				// 3 columns give 100; labels at y 0, 50, 120, 180, 250 put 0, 60, 130 into the
				// second column in pass one, and the label at 130 moves to a third column at 0 in
				// pass two.
				float height = bounds.height / columns;
				if(BoxHeightAdjustment.Scroll == heightAdjustment && height < textBounds.height) { height = textBounds.height; }
				for(int cycle = 0; cycle < columns; cycle++)
				{
					bool get = false;
					float set = 0f;
					for(int count = 0; count < label.Count; count++)
					{
						if(height < label[count].bounds.y)
						{
							if(!get)
							{
								get = true;
								set = (0f - label[count].bounds.y);
							}
							label[count].ChangeX(textBounds.width + columnSpacing);
							label[count].ChangeY(set);
						}
					}
				}

				//columns size
				bounds.width = 0f;
				// Bounds are rebuilt from scratch because labels moved right and upward.
				bounds.height = 0f;
				for(int count = 0; count < label.Count; count++)
				{
					if(bounds.width < label[count].bounds.x + label[count].bounds.width)
					{
						bounds.width = label[count].bounds.x + label[count].bounds.width;
					}
					if(bounds.height < label[count].bounds.y + label[count].bounds.height)
					{
						bounds.height = label[count].bounds.y + label[count].bounds.height;
					}
				}
			}
		}

		/// <summary>
		/// Same layout as Create, but it measures with UIHelper.CalculateTextSize on textFormat
		/// instead of a GUIStyle and keeps each segment as a plain string in text2Jump. A missing
		/// font is filled from the new-UI default font before any measuring.
		/// </summary>
		private void CreateNewUI(string text, MultiContentIcon startIcon, Texture contentIcon, Rect textBounds, BoxHeightAdjustment heightAdjustment, bool oneline, TextFormat textFormat, int columns, float columnSpacing)
		{
			int defaultColumns = 1;

			MultiContentFormat format = new MultiContentFormat(textFormat);
			if(textFormat.font == null) { textFormat.font = Maki.GUI.Settings.newUI.defaultFont; }
			bounds = new Rect(textBounds.x, textBounds.y, 0f, 0f);
			remainingText = "";

			int check = 0;
			int frontCheck = -1;
			float left = textBounds.x;
			float top = textBounds.y;
			int special = 0;
			int specialText = 0;
			int newline = 0;

			int skip = 0;

			bool setNextX = false;
			bool setNextY = false;
			bool addNextX = false;
			bool addNextY = false;
			float nextX = 0f;
			float nextY = 0f;

			bool isContentIcon = false;
			bool finished = false;

			Vector2 oldSize = Vector2.zero;
			Vector2 size = Vector2.zero;

			MultiContentIcon icon = null;
			string text2Jump = "";

			bool newLine = false;
			int firstLabel = 0;

			bool hasNextX = false;
			bool hasNextY = false;

			float waitTime = -1f;

			if(startIcon != null)
			{
				size = startIcon.size;
				AddLabel(startIcon.CreateLabel(ref left, ref top));
				if(left <= textBounds.x + textBounds.width)
				{
					isContentIcon = true;
				}
				else
				{
					left = textBounds.x;
					top = top + startIcon.size.y + textFormat.lineSpacing;
					newLine = true;
				}
				oldSize = size;
			}

			while(true)
			{
				//Reset ExtraText
				skip = 0;
				newLine = false;
				icon = null;
				text2Jump = "";

				//Adjust fontSize etc...
				if(!ValueHelper.SameColor(textFormat.color, format.newFormat.color))
				{
					format.oldFormat.color = textFormat.color;
					textFormat.color = format.newFormat.color;
				}
				if(!ValueHelper.SameColor(textFormat.shadowColor, format.newFormat.shadowColor))
				{
					format.oldFormat.shadowColor = textFormat.shadowColor;
					textFormat.shadowColor = format.newFormat.shadowColor;
				}
				if(textFormat.fontSize != format.newFormat.fontSize)
				{
					format.oldFormat.fontSize = textFormat.fontSize;
					if(format.newFormat.fontSize < 0) { textFormat.fontSize = format.defaultFormat.fontSize; }
					else { textFormat.fontSize = format.newFormat.fontSize; }
				}
				if(textFormat.fontStyle != format.newFormat.fontStyle)
				{
					format.oldFormat.fontStyle = textFormat.fontStyle;
					textFormat.fontStyle = format.newFormat.fontStyle;
				}
				if(textFormat.alignment != format.newFormat.alignment)
				{
					format.oldFormat.alignment = textFormat.alignment;
					textFormat.alignment = format.newFormat.alignment;
				}
				if(textFormat.vAlignment != format.newFormat.vAlignment)
				{
					format.oldFormat.vAlignment = textFormat.vAlignment;
					textFormat.vAlignment = format.newFormat.vAlignment;
				}


				specialText = text.IndexOf('<', check);//Font Format
				newline = text.IndexOf('\n', check);
				if(specialText != -1 && (newline == -1 || specialText < newline)) { special = specialText; }
				else { special = newline; }
				// As in Create, the no-progress test ends the loop. Setting check to -1 further
				// down keeps this test from firing when a segment moves whole to the next line.
				if(special == -1 || check == frontCheck) { special = text.Length - 1; finished = true; }

				//Position
				if(setNextX) { left = nextX; setNextX = false; hasNextX = true; }
				if(setNextY) { top = nextY; setNextY = false; hasNextY = true; }
				if(addNextX) { left = left + nextX; addNextX = false; hasNextX = true; }
				if(addNextY) { top = top + nextY; addNextY = false; hasNextY = true; }
				if(waitTime > 0) { AddLabel(new WaitLabel(waitTime)); waitTime = -1f; }

				if(finished == false)
				{
					//Replace Special Texts
					if(text[special] == '<')
					{
						ReplaceSpecialTexts(ref special, ref text, ref format, ref skip, ref waitTime, ref icon, ref contentIcon, ref finished, ref setNextX, ref nextX, ref setNextY, ref nextY, ref addNextX, ref addNextY);
					}
					else if(text.Length - special >= 1 && (text.Substring(special, 1) == "\n" || text.Substring(special, 1) == "\r"))
					{
						newLine = true;
						skip = 2;
					}
					special--;
				}

				//Print Text
				if(special - check + 1 > 0)
				{
					text2Jump = isContentIcon ? (" " + text.Substring(check, special - check + 1)) : text.Substring(check, special - check + 1);
					// Size comes from the current textFormat, which the sync above has already
					// updated for this segment.
					size = UIHelper.CalculateTextSize(text2Jump, textFormat);
					bool add = true;
					if(left + size.x > textBounds.x + textBounds.width)
					{
						newLine = true;
						icon = null;
						skip = 0;

						//Cut other Strings if OneLine is allowed. and get text size.
						int backup = special;
						int lastSpace = 0;
						while(left + size.x > textBounds.x + textBounds.width)
						{
							special--;
							if(special >= 0 && special < text.Length)
							{
								lastSpace = text.LastIndexOf(' ', special, (special - check + 1));
								if(lastSpace > 0)
								{
									special = lastSpace;
									backup = special + 1;
									if(special - check + 1 > 0)
									{
										text2Jump = isContentIcon ? (" " + text.Substring(check, special - check + 1)) : text.Substring(check, special - check + 1);
										size = UIHelper.CalculateTextSize(text2Jump, textFormat);
									}
								}
								else { break; }
							}
							else
							{
								special = 0;
								finished = true;
								break;
							}
						}

						if(left + size.x > textBounds.x + textBounds.width && (left > textBounds.x + textBounds.x && hasNextX == false)) //Only oneLine. ( Leave for default text, not finished )
						{
							add = false;
							special = check;
							check = -1;
							size = oldSize;
						}
						else
						{
							//if still too long... Cut char by char
							while(left + size.x > textBounds.x + textBounds.width)
							{
								special--;
								backup = special + 1;
								if(special - check + 1 > 0)
								{
									text2Jump = isContentIcon ? (" " + text.Substring(check, special - check + 1)) : text.Substring(check, special - check + 1);
									size = UIHelper.CalculateTextSize(text2Jump, textFormat);
								}
								else
								{
									text2Jump = "";
									size = Vector2.zero;
									break;
								}
							}
							while(special > check + 1 && !(' ' == text[special]))
							{
								special--;
							}
							if(special - check + 1 > 0 && ' ' == text[special])
							{
								text2Jump = isContentIcon ? (" " + text.Substring(check, special - check + 1)) : text.Substring(check, special - check + 1);
							}
							else
							{
								special = backup;
							}
							size = UIHelper.CalculateTextSize(text2Jump, textFormat);
						}
						format.newFormat = textFormat;
						finished = left == textBounds.x && special == check;
					}

					if(add)
					{
						//Add Label
						AddLabel(new TextLabel(text2Jump, new Rect(left, top, size.x, size.y), textFormat));
						left = left + size.x;
						if(newLine == false) { isContentIcon = false; }
					}
				}
				//Icon
				if(icon != null)
				{
					size = icon.size;
					// The gap before an icon is the measured width of '.' in the current format.
					left = left + UIHelper.CalculateTextSize(".", textFormat).x;
					if(left + size.x <= textBounds.x + textBounds.width)
					{
						AddLabel(icon.CreateLabel(ref left, ref top));
						isContentIcon = true;
						icon = null;
					}
					else { newLine = true; }
				}

				//NewLine
				if(newLine)
				{
					float height;
					if(textFormat.alignment != TextAlignment.Left && hasNextX == false && firstLabel < label.Count)
					{
						aligned = true;
						float move = textBounds.width - (left - textBounds.x);
						if(TextAlignment.Center == textFormat.alignment) { move = move / 2f; }
						for(int count = firstLabel; count < label.Count; count++)
						{
							label[count].ChangeX(move);
						}
					}
					height = 0f;
					for(int count = firstLabel; count < label.Count; count++)
					{
						if(height < label[count].bounds.height) { height = label[count].bounds.height; }
					}
					if(textFormat.vAlignment != VerticalTextAlignment.Top && hasNextY == false && firstLabel < label.Count)
					{
						if(VerticalTextAlignment.Middle == textFormat.vAlignment)
						{
							for(int count = firstLabel; count < label.Count; count++)
							{
								label[count].ChangeY((height - label[count].bounds.height) / 2f);
							}
						}
						else
						{
							for(int count = firstLabel; count < label.Count; count++)
							{
								label[count].ChangeY(height - label[count].bounds.height);
							}
						}
					}

					hasNextX = false;
					hasNextY = false;

					firstLabel = label.Count;

					if(longestLine < left) { longestLine = left; }
					left = textBounds.x;
					top = top + height + textFormat.lineSpacing;
					isContentIcon = false;
					if(special + skip < text.Length && ' ' == text[special + skip])
					{
						special++;
					}
					// Column switching and stopping work as in Create; textBounds here is also a
					// local copy.
					if(oneline == true || (top + size.y > textBounds.height && heightAdjustment == BoxHeightAdjustment.None))
					{
						defaultColumns++;
						if(defaultColumns > columns)
						{
							finished = true;
						}
						else
						{
							if(longestLine < left) { longestLine = left; }
							textBounds.x = textBounds.x + textBounds.width + columnSpacing;
							left = textBounds.x;
							top = textBounds.y;
						}
					}
					else if(icon != null)
					{
						size = icon.size;
						left = left + UIHelper.CalculateTextSize(".", textFormat).x;
						AddLabel(icon.CreateLabel(ref left, ref top));
						isContentIcon = true;
						icon = null;
					}
				}
				else if(finished)
				{
					if(textFormat.alignment != TextAlignment.Left && hasNextX == false && firstLabel < label.Count)
					{
						aligned = true;
						float move = textBounds.width - (left - textBounds.x);
						if(TextAlignment.Center == textFormat.alignment) { move = move / 2f; }
						for(int count = firstLabel; count < label.Count; count++)
						{
							label[count].ChangeX(move);
						}
					}
					float height = 0f;
					for(int count = firstLabel; count < label.Count; count++)
					{
						if(height < label[count].bounds.height) { height = label[count].bounds.height; }
					}
					if(textFormat.vAlignment != VerticalTextAlignment.Top && hasNextY == false && firstLabel < label.Count)
					{
						if(VerticalTextAlignment.Middle == textFormat.vAlignment)
						{
							for(int count = firstLabel; count < label.Count; count++)
							{
								label[count].ChangeY((height - label[count].bounds.height) / 2f);
							}
						}
						else
						{
							for(int count = firstLabel; count < label.Count; count++)
							{
								label[count].ChangeY(height - label[count].bounds.height);
							}
						}
					}

					if(longestLine < left) { longestLine = left; }
					left = textBounds.x;
					top = top + height + textFormat.lineSpacing;
				}

				frontCheck = check;
				check = special + skip;
				oldSize = size;

				if(finished) { break; }
			}

			// Leftover text is prefixed with codes for the format in force, as in Create.
			if(check < text.Length - 1)
			{
				remainingText = TextHelper.GetTextFormatString(format.newFormat) + TextHelper.GetAlignmentString(format.newFormat.alignment) + TextHelper.GetVAlignmentString(format.newFormat.vAlignment) + text.Substring(check, text.Length - check);
			}

			//size
			for(int count = 0; count < label.Count; count++)
			{
				if(bounds.width < label[count].bounds.x + label[count].bounds.width)
				{
					bounds.width = label[count].bounds.x + label[count].bounds.width;
				}
				if(bounds.height < label[count].bounds.y + label[count].bounds.height)
				{
					bounds.height = label[count].bounds.y + label[count].bounds.height;
				}
			}

			//columns
			if(columns > 1 && heightAdjustment != BoxHeightAdjustment.None)
			{
				// Column redistribution and the bounds rebuild that follows work exactly as in
				// Create.
				float height = bounds.height / columns;
				if(BoxHeightAdjustment.Scroll == heightAdjustment && height < textBounds.height) { height = textBounds.height; }
				for(int cycle = 0; cycle < columns; cycle++)
				{
					bool get = false;
					float set = 0f;
					for(int count = 0; count < label.Count; count++)
					{
						if(height < label[count].bounds.y)
						{
							if(!get)
							{
								get = true;
								set = (0f - label[count].bounds.y);
							}
							label[count].ChangeX(textBounds.width + columnSpacing);
							label[count].ChangeY(set);
						}
					}
				}

				//columns size
				bounds.width = 0f;
				bounds.height = 0f;
				for(int count = 0; count < label.Count; count++)
				{
					if(bounds.width < label[count].bounds.x + label[count].bounds.width)
					{
						bounds.width = label[count].bounds.x + label[count].bounds.width;
					}
					if(bounds.height < label[count].bounds.y + label[count].bounds.height)
					{
						bounds.height = label[count].bounds.y + label[count].bounds.height;
					}
				}
			}
		}

		/// <summary>
		/// Same walk as DoTyping, but labels are driven through NewUITyping: -1 with true for
		/// labels fully typed, the remaining count with true for the label being typed, and 0 with
		/// false for every label not yet reached. The loop does not stop at the first unreached
		/// label, so every label gets a call on each pass.
		/// </summary>
		public void DoNewUITyping(ref bool isTyping, ref int typingIndex, ref float typingInterval, ref float typingAudioInterval)
		{
			if(label.Count > 0)
			{
				int indexCount = typingIndex;
				for(int count = 0; count < label.Count; count++)
				{
					if(label[count].Length < indexCount)
					{
						if(label[count] is WaitLabel)
						{
							typingInterval = ((WaitLabel)label[count]).time;
							typingAudioInterval = typingInterval;
							typingIndex = typingIndex - 1;
							// Removal shifts later labels down, so the pass ends here. The next
							// call resumes with the interval taken from this WaitLabel.
							label.RemoveAt(count);
							break;
						}
						label[count].NewUITyping(-1, true);
						if(count == label.Count - 1)
						{
							isTyping = false;
						}
					}
					else if(indexCount > 0)
					{
						label[count].NewUITyping(indexCount, true);
					}
					else
					{
						label[count].NewUITyping(0, false);
					}
					indexCount -= label[count].Length;
				}
			}
			else
			{
				isTyping = false;
			}
		}
		/// <summary>
		/// Puts every label into the state DoNewUITyping gives labels already passed. isTyping is
		/// not touched, and WaitLabels stay in the list.
		/// </summary>
		public void NewUIFullTyped()
		{
			for(int count = 0; count < label.Count; count++)
			{
				label[count].NewUITyping(-1, true);
			}
		}
		/// <summary>
		/// Shared base style built from the skin's "label" style through GUIStyle's string
		/// conversion. Create copies it rather than changing it.
		/// </summary>
		private static GUIStyle labelStyle = new GUIStyle((GUIStyle)"label");
	}
}
