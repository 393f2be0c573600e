/*
 * Holds the items of one layout line and derives a shared cell size from them; subclasses turn
 * that into line bounds and item positions. UpdateSizes must run before UpdatePlacement, because
 * placement reads the cellSize it stores.
 */
using System.Collections.Generic;

namespace Makinom.UI
{
	using UnityEngine;
	
	public abstract class GUILayoutBaseAlignment
	{
		public List<IGUILayoutContent> content = new List<IGUILayoutContent>();
		
		public int Count { get{return content.Count;} }
		
		public void Add(IGUILayoutContent content){this.content.Add(content);}
		public void Remove(IGUILayoutContent content){this.content.Remove(content);}
		
		public Vector2 cellSize = Vector2.zero;
		public Rect bounds = new Rect();
		/// <summary>
		/// The cell size only grows from the value passed in: from 0x0, items of 30x10 and 20x25
		/// give a cell of 30x25.
		/// </summary>
		public virtual void UpdateSizes(Vector2 cellSize, ref Vector2 position, Vector2 spacing, bool align)
		{
			this.cellSize = cellSize;
			for(int i = 0; i < content.Count; ++i)
			{
				if(this.cellSize.x < content[i].Bounds.width)
					this.cellSize.x = content[i].Bounds.width;
				if(this.cellSize.y < content[i].Bounds.height)
					this.cellSize.y = content[i].Bounds.height;
			}
		}
		public abstract void UpdatePlacement(Vector2 position, Vector2 spacing, TextAnchor anchor, bool align);
	}
}
