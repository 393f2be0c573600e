using System.Collections.Generic;

namespace Makinom
{
	using UnityEngine;
	
	using Makinom.UI;
	
	// base class for containing content, used by HUDs its own content and others, e.g. combatant HUD multiple
	public abstract class BaseHUDContent : GUIBoxContent
	{
		protected bool doFlash = false;
		protected HUDSetting hudSetting;
		protected GameObject user;
		protected NotifyChanged refreshCall;
		protected DataCall dataCall;
		protected List<VariableHandler> unregisterList;
		protected GameObject[] bgObject;
		protected GameObject[] fgObject;
		protected bool registered = false;		
		protected bool isTimeUpdate = false;
		protected float timeTick = 0;
		public abstract BaseHUDSetting Settings
		{get;}
		protected abstract BaseMultiHUDContent[] Content
		{get;}
		
		public override void Clear()
		{
			base.Clear();
			// we re-use the settings from the HUD setting, so just clear our references here
			bgObject = null;
			fgObject = null;
		}
		
		public virtual GameObject User
		{
			get { return user; }
			set
			{
				if(user != value)
				{
					Unregister();
					user = value;
					if(dataCall != null)
					{
						dataCall.user = user;dataCall.target=user;
					}
					NewContent = true;
					timeTick = 0;
					Register();
				}
			}
		}
		
		public bool DoFlash
		{
			get { return doFlash; }
			set { doFlash = value; }
		}
		
		public virtual void Refresh(){NewContent = true;}
		
		public virtual void Register()
		{
			Unregister(); // make sure it's unregistered before registering
			if(Settings != null)
			{
				// create data call for variable handler registration
				if(dataCall == null)
				    dataCall = new DataCall(user);
					
				if(unregisterList == null)
					unregisterList = Maki.Pooling.VariableHandlerLists.Get();
				
				// process content
				for(int i=0;i<Settings.Elements.Length;++i)
				    Settings.Elements[i].RegisterChanges(refreshCall,dataCall,ref unregisterList,ref isTimeUpdate);
				
				// if hud setting specified an update when something else was changed
				if(hudSetting != null && hudSetting.updateBySelectedObject)
					Maki.Game.Interactions.SelectedObjectChanged += refreshCall;
				
				registered = true;
			}
		}
		
		public virtual void Unregister()
		{			
			if(registered)
			{
				isTimeUpdate = false;
				if(unregisterList != null && unregisterList.Count > 0)
				{
	                for(int j=0;j<unregisterList.Count;++j)
						unregisterList[j].Changed -= refreshCall;
					unregisterList.Clear();
				}
				// stop monitoring additional conditions
				if(hudSetting != null && hudSetting.updateBySelectedObject)
					Maki.Game.Interactions.SelectedObjectChanged -= refreshCall;
				
				registered = false;
			}
		}
		
		public override void CreateNewUI()
		{
			if(Maki.GUI.IsNewUI && box.gameObject != null)
			{
				GameObject contentPanel = UpdatePanel();
				for(int i = 0; i < Content.Length; ++i)
					Content[i].CreateObjects(box,contentPanel);
				
				// background and foreground images
				if(Settings != null && Settings.Image != null && bgObject == null && Settings.Image.backgroundImage.Length > 0) // if there is no background, they would still create a background
					bgObject = Settings.Image.CreateBackground(box);
				if(Settings != null && Settings.Image != null && fgObject == null && Settings.Image.foregroundImage.Length > 0) // if there is no foreground, they would still create a foreground
					fgObject = Settings.Image.CreateForeground(box);
				
				// update colors
				box.uiComponent.UpdateColors();
			}
		}
		
		public override void ShowBefore()
		{
			if(Settings != null && Settings.Image != null)
				Settings.Image.ShowBackground(box.windowRect);
		}
		
		public override void ShowAfter()
		{
			if(Settings != null && Settings.Image != null)
				Settings.Image.ShowForeground(box.windowRect);
		}
		
		public override void ShowWindow()
		{
			if(box.doFlash)
				GUI.color = box.flashColor;
			else
				GUI.color = box.color;
			
			if(BoxHeightAdjustment.Scroll == box.Settings.heightAdjustment)
			{
				scroll = GUI.BeginScrollView(contentBounds, scroll, scrollRect);
				GUI.BeginGroup(scrollRect);
			}
			else
				GUI.BeginGroup(contentBounds);
			
			for(int i=0;i<Content.Length;++i)
			{
				if(Content[i].display && (Settings.EmptyElements || (Content[i].label != null && Content[i].label.Count > 0)))
				{
					box.SetGUIColor(Content[i].Settings.noFlash);
					Content[i].Show();
					box.SetGUIColor(false);
				}
			}
			
			GUI.EndGroup();
			if(BoxHeightAdjustment.Scroll == box.Settings.heightAdjustment)
				GUI.EndScrollView();
		}
		
		public override bool CheckClick(Vector2 position, float releasedAfter, ref bool clickConsumed, ref bool toForeground)
		{
			if(hudSetting != null)
				toForeground = hudSetting.clickToForeground;
			
			if(base.CheckClick(position,releasedAfter,ref clickConsumed,ref toForeground))
			{
				GetInBoxPosition(ref position);
				
				if(Content != null)
				{
				    for(int i=Content.Length - 1;i>=0;--i) // elements with the highest index are in front, so check those first
				    {
					    if(Content[i].label != null && Content[i].display && Content[i].bounds.Contains(position) && Content[i].Settings.CheckClick(user,position,releasedAfter,ref clickConsumed))
					        return true;
					}
				}
				return true;
			}
			return false;
		}
	}
}
