/*
 * Defines named machine types and the settings list that holds them, loaded from the project asset
 * under "machineTypes".
 */
using System;

namespace Makinom {
	
	/// <summary>
	/// One named entry, reached through its Name property.
	/// </summary>
	public class MachineTypeSetting : BaseIndexData {
		[EditorHelp("Name", "The name of the machine type.", "")]
		[EditorInfo("Machine Type Settings", "Define the name of the machine type.", "", endFoldout = true, expandWidth = true)]
		public string name = "";
		public MachineTypeSetting ()
		{
		}
		public MachineTypeSetting (string name)
		{
			this.name = name;
		}
		public override string Name {
			get {
				return name;
			}
		}
	}
	
	/// <summary>
	/// If the project asset has no saved types, the list creates a single "Default" type.
	/// </summary>
	public class MachineTypesSettings : BaseListSettings<MachineTypeSetting>
	{
		public MachineTypesSettings (ProjectAsset project)
		{
			LoadProject(project);
			//No loaded data? Then create a default type.
			if(data.Length == 0){
				data = new MachineTypeSetting[]{new MachineTypeSetting("Default")};
			}
			// IDs are assigned after the default is added, so a newly created default also gets
			// one.
			SetRealIDs (data);
		}
		
		public override MachineTypeSetting CreateNew (string name)
		{
			return new MachineTypeSetting(name);
		}
		
		public override string Filename {
			get { return "machineTypes"; }
		}
		
		public override object Type {
			get {
				return DataType.MachineType;
			}
		}
	}
}
