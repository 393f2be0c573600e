/*
 * Holds the state shared by every GUI layout: the available bounds, a list of content items that
 * never holds the same item twice, and a counter of pending changes. Add and Remove call
 * ContentChanged only when the list actually changes. Subclasses use ContentChanged to rebuild any
 * grouping and call MarkUpdate, and UpdatePlacement then repositions the content. The generic
 * subclass answers the move properties from its settings object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Makinom.UI
{
	public abstract class GUIBaseLayout<T> : GUIBaseLayout where T : GUIBaseLayoutSettings
	{
		protected T settings;

		public override bool UseMove	{ get { return settings.useMove; } }
		public override float MoveTime	{ get { return settings.moveTime; } }
		public override EaseType MoveInterpolation { get { return settings.moveInterpolation; } }
	}

	public abstract class GUIBaseLayout
	{
		protected Rect bounds;
		/// <summary>
		/// Pending-change counter. Each subclass's UpdatePlacement runs only while this is above
		/// zero, then resets it to 0, so several changes between placements cost one pass.
		/// </summary>
		protected int markUpdate = 0;
		protected List<IGUILayoutContent> content = new List<IGUILayoutContent>();

		public abstract void ContentChanged();
		public abstract void UpdatePlacement();

		public abstract bool UseMove { get; }
		public abstract float MoveTime { get; }
		public abstract EaseType MoveInterpolation { get; }

		public virtual Rect Bounds { get { return bounds; } set { bounds = value; } }

		public virtual void Clear()
		{
			content.Clear();
		}

		public virtual void MarkUpdate()
		{
			markUpdate++;
		}

		public virtual void Add(IGUILayoutContent content)
		{
			if (false == this.content.Contains(content))
			{
				this.content.Add(content);
				ContentChanged();
			}
		}

		public virtual void Remove(IGUILayoutContent content)
		{
			if (this.content.Contains(content))
			{
				this.content.Remove(content);
				ContentChanged();
			}
		}
	}
}
