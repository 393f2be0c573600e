/*
 * Supplies the machine template list from the project asset, adds one default entry named None
 * when none are stored, and saves it as machineTemplates.
 */
namespace Makinom{
public class MachineTemplatesSettings : BaseListSettings<MachineTemplate>
{
	public MachineTemplatesSettings(ProjectAsset project)
	{
		LoadProject(project);
		
		if(data.Length == 0)
		{
			data = new MachineTemplate[]{new MachineTemplate("None")};
		}
		
		SetRealIDs(data);
	}
	
	public override MachineTemplate CreateNew(string name)
	{
		return new MachineTemplate(name);
	}
	
	public override string Filename
	{
		get
		{
			return "machineTemplates";
		}
	}
	
	public override object Type
	{
		get
		{
			return DataType.Machine_Template;
		}
	}
}
}
