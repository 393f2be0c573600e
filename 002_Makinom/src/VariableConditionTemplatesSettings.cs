/*
 * Supplies the variable condition template list read from the project asset, fills an empty list
 * with one template named None, and saves it as variableConditionTemplates.
 */
namespace Makinom{
public class VariableConditionTemplatesSettings : BaseListSettings<VariableConditionTemplate>
{
	public VariableConditionTemplatesSettings(ProjectAsset project)
	{
		LoadProject(project);
		
		if(data.Length == 0)
		{
			data = new VariableConditionTemplate[]{new VariableConditionTemplate("None")};
		}
		
		SetRealIDs(data);
	}
	
	public override VariableConditionTemplate CreateNew(string name)
	{
		return new VariableConditionTemplate(name);
	}
	
	public override string Filename
	{
		get
		{
			return "variableConditionTemplates";
		}
	}
	
	public override object Type
	{
		get
		{
			return DataType.Variable_Condition_Template;
		}
	}
}
}
