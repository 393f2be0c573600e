namespace Makinom
{
	using UnityEngine;
	
	using Makinom.UI;
	
	// content for tooltips
	public class TooltipHUDContent : BaseHUDContent
	{
		protected TooltipHUDSetting settings;
		protected MultiHUDContent[] content = null;
	
		public TooltipHUDContent(HUDSetting hudSetting, TooltipHUDSetting settings)
		{
			this.hudSetting = hudSetting;
			this.settings = settings;
			refreshCall = new NotifyChanged(Refresh);
			
			Register();			
			NewContent = true;
		}
		
		public override void Tick()
		{
			if(box != null)
			{
				if(isTimeUpdate)
				{
					timeTick += Maki.Core.GUIDeltaTime;
					if(timeTick >= 0.1f) // 100ms are kind a standard time for not-so-frequent updates
					{
						NewContent = true;
						timeTick = 0;
					}
				}
				IsInterfaceTick();
			}
		}
		
		public override void Closed()
		{
			Unregister();
			
			Maki.Pooling.VariableHandlerLists.Add(unregisterList);
			unregisterList = null;
			
			if(controlInterface != null)
				controlInterface.Closed(box);
		}
		
		public override BaseHUDSetting Settings { get { return settings; } }
		
		protected override BaseMultiHUDContent[] Content
		{
			get
			{
				BaseMultiHUDContent[] c = content;
				
				return c;
			}
		}
		
		public override bool IsTooltip
		{
			get { return true; }
		}
	
		public override void Init(GUIBox box)
		{
			if(NewContent)
			{
				this.box = box;
					
				// if a recalculate has already been scheduled to the next next frame, we do the recalculation, as we already need to do it and it prevents stacking
				if(this.box.uiComponent != null)
					this.box.uiComponent.ToPoolRecalculate(); // if we're already recalculating, nothing changes there
					
				NewContent = false;
				CalculateContent(this.box.bounds.width -(this.box.Settings.boxPadding.x + this.box.Settings.boxPadding.z),false);
			}
		}
	
		protected void CalculateContent(float baseWidth, bool recalced)
		{
			box.boxPadding = box.Settings.boxPadding;
			if(content == null)
				content = new MultiHUDContent[settings != null ? settings.element.Length : 0];
				
			float lowestYPos = 0;
			bool anyElements = false;
			if(settings != null)
			{
				if(!registered)
					Register();
				
				Rect contentBounds = new Rect(0,0,baseWidth,box.Settings.boxBounds.height - (box.boxPadding.y + box.boxPadding.w));
				Rect lastBounds = contentBounds;
				
				if(dataCall == null)
				    dataCall = new DataCall(user);
				for(int i=0;i<settings.element.Length;++i)
				{
					if(content[i] == null)
						content[i] = new MultiHUDContent(settings.element[i]);
					if(!settings.element[i].useVariableCondition || settings.element[i].variableCondition.CheckVariables(dataCall))
					{
						content[i].UpdateContent(box,dataCall, contentBounds, lastBounds);
						lastBounds = content[i].bounds;
						
						if(content[i].label != null || settings.emptyElements)
						{
							anyElements = true;
	                        if(lowestYPos < content[i].bounds.y + content[i].bounds.height)
						        lowestYPos = content[i].bounds.y + content[i].bounds.height;
						}
					}
					else // element not to be processed
						content[i].Clear();
				}
				
				contentBounds.height = lowestYPos; // this forces the elements to only position taking into account the space they actually take
				lastBounds = contentBounds;
				// with the width of each element available, we can adjust their position how they need it
				for(int i=0;i<content.Length;++i)
				{
					if(content[i].display)
					{
				        content[i].RecalculateSize(contentBounds,lastBounds);
				        lastBounds = content[i].bounds;
					}
				}
				if(settings.hideEmptyHUD)
					box.hidden = !anyElements;
			}
			
			// update own height as needed, must be after GUI content update, as adjustments of elements are first known after it
			if(BoxHeightAdjustment.Auto == box.Settings.heightAdjustment && !box.forceSize)
			{
			    box.bounds.height = lowestYPos + box.boxPadding.y + box.boxPadding.w;
				if(box.Settings.useAutoMinHeight && box.bounds.height < box.Settings.boxBounds.height) // at least maximum size of GUI adjustment height
					box.bounds.height = box.Settings.boxBounds.height;
			}
			else if(BoxHeightAdjustment.Scroll == box.Settings.heightAdjustment)
			{
				scrollRect = new Rect(box.boxPadding.x,box.boxPadding.y,baseWidth,lowestYPos);
			}
			
			// content bounds need to be updated to the new size of the box...
			contentBounds = new Rect(box.boxPadding.x,box.boxPadding.y,box.bounds.width - (box.boxPadding.x + box.boxPadding.z),box.bounds.height - (box.boxPadding.y + box.boxPadding.w));
			// if the content does not fit into our box and we can use scrolling, use scrolling
			if(!recalced && lowestYPos > contentBounds.height && BoxHeightAdjustment.Scroll == box.Settings.heightAdjustment)
			{
				float scrollbarWidth = 0;
				if(Maki.GUI.IsNewUI)
				{
					GameObject scrollbarPrefab = (GameObject)box.Skins.scrollbarPrefab;
					if(scrollbarPrefab != null)
					{
						RectTransform scrollbarRect = scrollbarPrefab.GetComponent<RectTransform>();
						if(scrollbarRect != null)
							scrollbarWidth = scrollbarRect.sizeDelta.x;
					}
				}
				else
				{
					if(box.lastSkin != null)
						scrollbarWidth = box.lastSkin.verticalScrollbar.fixedWidth;
				}
	    
			    // recalculate with modified baseWidth
			    CalculateContent(baseWidth - (scrollbarWidth + box.Settings.scrollPadding),true);
			}
			else
			{
				AdjustVerticalContentPosition(contentBounds.height - lowestYPos);
				box.ContentUpdated();
			}
		}
	}
}
