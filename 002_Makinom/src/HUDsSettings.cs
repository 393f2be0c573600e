/*
 * Keeps the project's HUD list, guaranteeing one default entry after loading, and offers two
 * passes over all entries: Create asks the GUI to show every HUD flagged for automatic display,
 * and CheckToggleKeys lets each entry test its toggle key.
 */
using UnityEngine;
using Makinom.UI;


namespace Makinom
{
	public class HUDsSettings : BaseListSettings<HUDSetting>
	{
		public HUDsSettings(ProjectAsset project) {
			LoadProject(project);
			
			// create new element if needed
			if(data.Length == 0) data = new HUDSetting[] {new HUDSetting("Default HUD")};
			
			// set IDs
			SetRealIDs(data);
		}
		
		public override HUDSetting CreateNew(string name)
		{
			return new HUDSetting(name);
		}
		
		public override string Filename{
			get{return "huds";}
		}
		
		public override object Type{
			get{return DataType.HUDs;}
		}
		
		public void Create()
		{
			for(int i=0; i<data.Length; i++)
			{
				if(data[i].autoDisplay) Maki.GUI.CallHUD(i);
			}
		}
		
		public void CheckToggleKeys()
		{
			for(int i=0; i<data.Length; i++)
			{
				data[i].CheckToggleKey();
			}
		}
	}
}
