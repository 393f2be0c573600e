/*
 * Supplies the project's animation template list: it is loaded from the project asset, gets one
 * default entry named None when empty, and is saved under the animationTemplates file name.
 */
namespace Makinom{
public class AnimationTemplatesSettings : BaseListSettings<AnimationTemplate>
{
	public AnimationTemplatesSettings(ProjectAsset project)
	{
		LoadProject(project);
		
		if(data.Length == 0)
		{
			data = new AnimationTemplate[]{new AnimationTemplate("None")};
		}
		
		SetRealIDs(data);
	}
	
	public override AnimationTemplate CreateNew(string name)
	{
		return new AnimationTemplate(name);
	}
	
	public override string Filename
	{
		get
		{
			return "animationTemplates";
		}
	}
	
	public override object Type
	{
		get
		{
			return DataType.Animation_Template;
		}
	}
}
}
