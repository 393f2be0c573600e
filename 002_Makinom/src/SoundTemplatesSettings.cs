/*
 * Supplies the sound template list from the project asset, with one default entry named None when
 * it is empty, stored under soundTemplates.
 */
namespace Makinom{
public class SoundTemplatesSettings : BaseListSettings<SoundTemplate>
{
	public SoundTemplatesSettings(ProjectAsset project)
	{
		LoadProject(project);
		
		if(data.Length == 0)
		{
			data = new SoundTemplate[]{new SoundTemplate("None")};
		}
		
		SetRealIDs(data);
	}
	
	public override SoundTemplate CreateNew(string name)
	{
		return new SoundTemplate(name);
	}
	
	public override string Filename
	{
		get
		{
			return "soundTemplates";
		}
	}
	
	public override object Type
	{
		get
		{
			return DataType.Sound_Template;
		}
	}
}
}
